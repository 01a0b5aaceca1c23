/*
 * Same fields as GuestAuthReq, but posted to /Auth/GuestAuth_Dev and answered by GuestAuthDevAck.
 */
using System;

namespace Network.Packets
{
	public class GuestAuthDevReq : Req
	{
		public override Type ackType { get { return typeof(GuestAuthDevAck); } }
		public override string webPage { get { return "/Auth/GuestAuth_Dev"; } }

		public string version = string.Empty;
		public string guestID = string.Empty;
	}
}
