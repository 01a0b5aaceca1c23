/*
 * Requests the gift rewards of userID from /Game/DownloadRewardData; answered by
 * DownloadRewardDataAck.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public class DownloadRewardDataReq : Req
	{
		public override Type ackType { get { return typeof(DownloadRewardDataAck); } }
		public override string webPage { get { return "/Game/DownloadRewardData"; } }

		public int userID;
	}
}
