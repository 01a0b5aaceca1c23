/*
 * Authenticates with a Game Center ID and client version at /Auth/GameCenterAuth; the reply is
 * parsed as GameCenterAuthAck.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class GameCenterAuthReq : Req
	{
		public override Type ackType { get { return typeof(GameCenterAuthAck); } }
		public override string webPage { get { return "/Auth/GameCenterAuth"; } }

		public string version = string.Empty;
		public string gameCenterID = string.Empty;
	}
}
