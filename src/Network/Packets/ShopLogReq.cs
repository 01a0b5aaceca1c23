/*
 * Reports a purchase, identified by buyType, to /Collect/ShopLog with the user's level, gold and
 * cash.
 */
using System;

namespace Network.Packets
{
	public class ShopLogReq : Req
	{
		public override Type ackType { get { return typeof(ShopLogAck); } }
		public override string webPage { get { return "/Collect/ShopLog"; } }

		public int userID;
		public string buyType = string.Empty;
		public int userLevel;
		public int userGold;
		public int userCash;
	}
}
