/*
 * Reply to SaveUserDataReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class SaveUserDataAck : Ack
	{
	}
}
