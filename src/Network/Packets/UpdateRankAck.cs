/*
 * Reply to UpdateRankReq carrying a season name and a score.
 */
using UnityEngine;

namespace Network.Packets
{
	public class UpdateRankAck : Ack
	{
		public string seasonName = string.Empty;
		public int score;
	}
}
