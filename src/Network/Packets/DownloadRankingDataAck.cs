/*
 * Reply with rank data and nested rank lists; both null if omitted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Network.Packets
{
	public class DownloadRankingDataAck : Ack
	{
		public List<RankData> rankData;
		public List<List<RankListData>> rankList;
	}
}
