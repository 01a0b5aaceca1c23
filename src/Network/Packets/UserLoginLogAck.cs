/*
 * Reply to UserLoginLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class UserLoginLogAck : Ack
	{
	}
}
