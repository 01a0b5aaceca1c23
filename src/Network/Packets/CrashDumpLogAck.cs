/*
 * Reply to CrashDumpLogReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class CrashDumpLogAck : Ack
	{
	}
}
