using UnityEngine;

/// <summary>
/// A toggle that reports each change of state by sending functionName(state) to eventReceiver.
/// </summary>
public class UIToggleNormal : UIToggleExtension
{
	public GameObject eventReceiver;
	public string functionName;

	public override void UpdateState(bool state)
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
