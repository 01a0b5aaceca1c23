/*
 * Reply to BillingLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class BillingLogAck : Ack
	{
	}
}
