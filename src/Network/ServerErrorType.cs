namespace Network
{
	/// <summary>
	/// Result of a server request. Success and None are one value (0): code tests success either way.
	/// FailedCommunication and FailedNotReceived are raised by the client itself.
	/// </summary>
	public enum ServerErrorType
	{
		Success = 0,
		None = Success,
		FailedUnkown = 1,
		FailedCommunication = 2,
		FailedNotReceived = 3,
		FailedSaveInvalidUserID = 4,
		FailedCloseServer = 5,
		FailedBlockUser = 6,
		FailedInvalidVersion = 7,
		FailedGoogleLogin = 8,
		FailedGoogleAccess = 9,
		FailedDifferentGoogleAccount = 10,
		FailedOtherGoogleAccountLinked = 11,
		FailedInvalidCoupon = 12,
		FailedUsedCoupon = 13,
	}
}

namespace Network.Packets
{
	/// <summary>
	/// Other names for ServerErrorType.Success, so that an Ack's errorType compares with them.
	/// </summary>
	public static class ErrorType
	{
		public const ServerErrorType None = ServerErrorType.Success;
		public const ServerErrorType NoError = ServerErrorType.Success;
	}
}
