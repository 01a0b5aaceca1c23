/*
 * Reports an equipment action and whether it succeeded to /Collect/EquipmentLog, with the item's
 * type, subtype and level and the user's level, gold and cash.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class EquipmentLogReq : Req
	{
		public override Type ackType { get { return typeof(EquipmentLogAck); } }
		public override string webPage { get { return "/Collect/EquipmentLog"; } }

		public int userID;
		public string equipmentType = string.Empty;
		public string equipmentSubType = string.Empty;
		public int equipmentLevel;
		public bool success;
		public int userLevel;
		public int userGold;
		public int userCash;
	}
}
