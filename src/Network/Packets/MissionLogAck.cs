/*
 * Reply to MissionLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class MissionLogAck : Ack
	{
	}
}
