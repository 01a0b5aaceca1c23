/*
 * Authenticates with a Google Play ID and client version at /Auth/GooglePlayAuth; answered by
 * GooglePlayAuthAck.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class GooglePlayAuthReq : Req
	{
		public override Type ackType { get { return typeof(GooglePlayAuthAck); } }
		public override string webPage { get { return "/Auth/GooglePlayAuth"; } }

		public string version = string.Empty;
		public string googleID = string.Empty;
	}
}
