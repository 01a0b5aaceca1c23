/*
 * Plain data classes for acknowledgement replies. Ack holds a ServerErrorType, and AuthAck adds a
 * host and port for the game, ranking and log servers plus a blockTime string. Four auth variants
 * each add the same userID and guestID pair. There are no methods; every field is public and
 * starts as an empty string or zero.
 */
using UnityEngine;
using Security;

namespace Network.Packets
{
    public abstract class Ack	{ public ServerErrorType errorType; }

    public class AuthAck : Ack
    {
        public string gameServerHost = string.Empty;
        public int gameServerPort = 0;
        public string rankingServerHost = string.Empty;
        public int rankingServerPort = 0;
        public string logServerHost = string.Empty;
        public int logServerPort = 0;
		public string blockTime = string.Empty;
    }
	
	public class GuestAuthDevAck : AuthAck
	{
		public int userID = 0;        
		public string guestID = string.Empty;
	}

    public class GuestAuthAck : AuthAck
    {
        public int userID = 0;        
        public string guestID = string.Empty;
    }

    public class GooglePlayAuthAck : AuthAck
    {
        public int userID = 0;        
        public string guestID = string.Empty;
    }

    public class GameCenterAuthAck : AuthAck
    {
        public int userID = 0;        
        public string guestID = string.Empty;
    }
}
