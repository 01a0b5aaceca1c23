/*
 * Reply carrying seasonName and closeTime, the latter kept as a raw string.
 */
using UnityEngine;

namespace Network.Packets
{
	public class DownloadRankingSeasonInfoAck : Ack
	{
		public string seasonName = string.Empty;
		public string closeTime;
	}
}
