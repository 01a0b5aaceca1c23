/*
 * Reply to EquipmentLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class EquipmentLogAck : Ack
	{
	}
}
