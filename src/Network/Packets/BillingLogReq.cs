/*
 * Reports a purchase to /Collect/BillingLog with market, price, count and the user's level, gold
 * and cash; ServerRequest serializes it as JSON.
 */
using System;

namespace Network.Packets
{
	public class BillingLogReq : Req
	{
		public override Type ackType { get { return typeof(BillingLogAck); } }
		public override string webPage { get { return "/Collect/BillingLog"; } }

		public int userID;
		public string billingType = string.Empty;
		public int billingPay;
		public string billingMarket = string.Empty;
		public int billingCount;
		public bool firstLogin;
		public int userLevel;
		public int userGold;
		public int userCash;
		/// <summary>
		/// Starts empty, so an unset receipt is sent as an empty string rather than null.
		/// </summary>
		public string receipt = string.Empty;
	}
}
