/*
 * Reply to DungeonPlayLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class DungeonPlayLogAck : Ack
	{
	}
}
