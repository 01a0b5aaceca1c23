/*
 * Queries /Game/ServerState on behalf of userID; answered by the field-less ServerStateAck.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class ServerStateReq : Req
	{
		public override Type ackType { get { return typeof(ServerStateAck); } }
		public override string webPage { get { return "/Game/ServerState"; } }

		public int userID;
	}
}
