/*
 * Reply to AbilityLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class AbilityLogAck : Ack
	{
	}
}
