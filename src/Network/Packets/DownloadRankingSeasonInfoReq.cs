/*
 * Requests season info from /Ranking/DownloadRankingSeasonInfo; it carries no fields of its own.
 */
using System;

namespace Network.Packets
{
	public class DownloadRankingSeasonInfoReq : Req
	{
		public override Type ackType { get { return typeof(DownloadRankingSeasonInfoAck); } }
		public override string webPage { get { return "/Ranking/DownloadRankingSeasonInfo"; } }
	}
}
