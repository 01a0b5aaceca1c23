/*
 * Asks /Game/AccountLogin for one user's data by userID; the reply is parsed as AccountLoginAck.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class AccountLoginReq : Req
	{
		public override Type ackType { get { return typeof(AccountLoginAck); } }
		public override string webPage { get { return "/Game/AccountLogin"; } }

		public int userID;
	}
}
