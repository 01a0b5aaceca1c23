namespace Network
{
	/// <summary>
	/// Follows NetworkAgent's login chain: each step is announced, may be held while IsStayState is
	/// true, and the chain ends in OnSuccess or OnFailed.
	/// </summary>
	public interface EventListener
	{
		void OnChangedState(NetworkAgent.StateType type);
		bool IsStayState(NetworkAgent.StateType type);
		void OnSuccess();
		void OnFailed(NetworkAgent.StateType type, ServerErrorType error_type);
	}
}
