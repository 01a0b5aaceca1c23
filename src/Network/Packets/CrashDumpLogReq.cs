/*
 * Sends one client log entry, with its type, message and stack trace plus platform and version, to
 * /Collect/CrashDumpLog for userID.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class CrashDumpLogReq : Req
	{
		public override Type ackType { get { return typeof(CrashDumpLogAck); } }
		public override string webPage { get { return "/Collect/CrashDumpLog"; } }

		public int userID;
		public string platform = string.Empty;
		public string version = string.Empty;
		public string logType = string.Empty;
		public string logString = string.Empty;
		public string stackTrace = string.Empty;
	}
}
