/*
 * Asks /Ranking/DownloadPrevRankData for rank data keyed by rankKey for the seasons named in
 * lastSeasonNameList; answered by DownloadPrevRankDataAck.
 */
using System;
using System.Collections.Generic;

namespace Network.Packets
{
	public class DownloadPrevRankDataReq : Req
	{
		public override Type ackType { get { return typeof(DownloadPrevRankDataAck); } }
		public override string webPage { get { return "/Ranking/DownloadPrevRankData"; } }

		public RankRecordKeyData rankKey = new RankRecordKeyData();
		public List<string> lastSeasonNameList = new List<string>();
	}
}
