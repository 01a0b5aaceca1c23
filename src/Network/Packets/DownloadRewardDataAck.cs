/*
 * Reply listing gift rewards; rewardList starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Network.Packets
{
	public class DownloadRewardDataAck : Ack
	{
		public List<GiftRewardData> rewardList = new List<GiftRewardData>();
	}
}
