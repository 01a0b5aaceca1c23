/*
 * Fetches ranking data for rankKey from /Ranking/DownloadRankingData, bounded by min and max,
 * which default to 0 and 99.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class DownloadRankingDataReq : Req
	{
		public override Type ackType { get { return typeof(DownloadRankingDataAck); } }
		public override string webPage { get { return "/Ranking/DownloadRankingData"; } }

		public int min;
		public RankRecordKeyData rankKey = new RankRecordKeyData();
		public int max = 99;
	}
}
