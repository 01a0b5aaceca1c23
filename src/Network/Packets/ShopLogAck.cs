/*
 * Reply to ShopLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class ShopLogAck : Ack
	{
	}
}
