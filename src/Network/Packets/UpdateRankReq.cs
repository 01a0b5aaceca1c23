/*
 * Submits score under rankKey and a RankType to /Ranking/UpdateRank; the reply is parsed as
 * UpdateRankAck.
 */
using System;

namespace Network.Packets
{
	public class UpdateRankReq : Req
	{
		public override Type ackType { get { return typeof(UpdateRankAck); } }
		public override string webPage { get { return "/Ranking/UpdateRank"; } }

		public RankRecordKeyData rankKey = new RankRecordKeyData();
		public int score;
		public RankType type;
	}
}
