/*
 * Reports one dungeon run to /Collect/DungeonPlayLog: which dungeon, separate clear, fail and
 * restore flags, four item-use flags, and the user's level, gold and cash.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class DungeonPlayLogReq : Req
	{
		public override Type ackType { get { return typeof(DungeonPlayLogAck); } }
		public override string webPage { get { return "/Collect/DungeonPlayLog"; } }

		public int userID;
		public string dungeonType = string.Empty;
		public string dungeonID = string.Empty;
		public bool dungeonClear;
		public bool dungeonFail;
		public bool dungeonRestore;
		public bool useItem_1;
		public bool useItem_2;
		public bool useItem_3;
		public bool useItem_4;
		public int userLevel;
		public int userGold;
		public int userCash;
	}
}
