/*
 * Reply to AccountLoginReq; userData holds the account data as one string.
 */
using UnityEngine;

namespace Network.Packets
{
	public class AccountLoginAck : Ack
	{
		public string userData = string.Empty;
	}
}
