/*
 * Links googleID to the account userID through /Game/LinkGooglePlusID; the reply carries only Ack
 * fields.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class LinkGooglePlusIDReq : Req
	{
		public override Type ackType { get { return typeof(LinkGooglePlusIDAck); } }
		public override string webPage { get { return "/Game/LinkGooglePlusID"; } }

		public int userID;
		public string googleID = string.Empty;
	}
}
