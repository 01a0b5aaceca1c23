/*
 * Logs a login to /Collect/UserLoginLog with the user's level, gold and cash and lists of
 * equipment and ability entries; both lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Packets
{
	public class UserLoginLogReq : Req
	{
		public override Type ackType { get { return typeof(UserLoginLogAck); } }
		public override string webPage { get { return "/Collect/UserLoginLog"; } }

		public int userID;
		public bool firstLogin;
		public int userLevel;
		public int userGold;
		public int userCash;
		public List<EquipmentLogData> equipmentList = new List<EquipmentLogData>();
		public List<AbilityLogData> abilityList = new List<AbilityLogData>();
	}
}
