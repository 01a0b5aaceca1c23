/*
 * Describes an ability-log entry posted to /Collect/AbilityLog; ServerRequest serializes these
 * public fields to JSON and parses the reply as AbilityLogAck.
 */
using System;

namespace Network.Packets
{
	public class AbilityLogReq : Req
	{
		public override Type ackType { get { return typeof(AbilityLogAck); } }
		public override string webPage { get { return "/Collect/AbilityLog"; } }

		public int userID;
		public string abilityType = string.Empty;
		public string abilitySubType = string.Empty;
		public int abilityLevel;
		public int userLevel;
		public int userGold;
		public int userCash;
	}
}
