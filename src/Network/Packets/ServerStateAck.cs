/*
 * Reply to ServerStateReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class ServerStateAck : Ack
	{
	}
}
