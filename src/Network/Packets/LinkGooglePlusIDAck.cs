/*
 * Reply to LinkGooglePlusIDReq; declares no fields beyond the Ack base.
 */
using UnityEngine;

namespace Network.Packets
{
	public class LinkGooglePlusIDAck : Ack
	{
	}
}
