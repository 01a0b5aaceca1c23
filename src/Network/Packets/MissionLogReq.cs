/*
 * Reports a mission by ID and type to /Collect/MissionLog together with the user's level, gold and
 * cash.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class MissionLogReq : Req
	{
		public override Type ackType { get { return typeof(MissionLogAck); } }
		public override string webPage { get { return "/Collect/MissionLog"; } }

		public int userID;
		public int missionID;
		public string missionType = string.Empty;
		public int userLevel;
		public int userGold;
		public int userCash;
	}
}
