/*
 * Reply to CouponRewardReq; rewardItemList starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Network.Packets
{
	public class CouponRewardAck : Ack
	{
		public List<ItemData> rewardItemList = new List<ItemData>();
	}
}
