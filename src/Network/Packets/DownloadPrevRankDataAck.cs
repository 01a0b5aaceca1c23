/*
 * Reply to DownloadPrevRankDataReq; rankData stays null when the reply omits it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Network.Packets
{
	public class DownloadPrevRankDataAck : Ack
	{
		public List<RankData> rankData;
	}
}
