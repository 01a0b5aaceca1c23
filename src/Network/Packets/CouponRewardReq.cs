/*
 * Redeems couponID for userID at /Game/CouponReward; the granted items come back in
 * CouponRewardAck.
 */
using System;

namespace Network.Packets
{
	public class CouponRewardReq : Req
	{
		public override Type ackType { get { return typeof(CouponRewardAck); } }
		public override string webPage { get { return "/Game/CouponReward"; } }

		public int userID;
		public string couponID = string.Empty;
	}
}
