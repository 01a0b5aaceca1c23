/*
 * Uploads userData as a single string for userID to /Game/SaveUserData.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class SaveUserDataReq : Req
	{
		public override Type ackType { get { return typeof(SaveUserDataAck); } }
		public override string webPage { get { return "/Game/SaveUserData"; } }

		public int userID;
		public string userData = string.Empty;
	}
}
