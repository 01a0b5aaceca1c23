/*
 * Authenticates a guest by guestID and client version at /Auth/GuestAuth; answered by
 * GuestAuthAck.
 */
using System;

namespace Network.Packets
{
	public class GuestAuthReq : Req
	{
		public override Type ackType { get { return typeof(GuestAuthAck); } }
		public override string webPage { get { return "/Auth/GuestAuth"; } }

		public string version = string.Empty;
		public string guestID = string.Empty;
	}
}
