using System;

/// <summary>
/// The localization key of the message shown for a server error.
/// </summary>
[Serializable]
public class ErrorCodeData
{
	public Network.ServerErrorType errorType;
	public string textKey;
}
