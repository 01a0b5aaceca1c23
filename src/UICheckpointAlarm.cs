/*
 * Shows the current dungeon's name in its label once, when the component starts.
 */
using UnityEngine;

public class UICheckpointAlarm : MonoBehaviour
{
	[SerializeField]
	private GameObject alarm_ = null;

	[SerializeField]
	private UILabel label_ = null;

	void Start() {
		label_.text = Utility.GetDungeonName(GameInfo.dungeonId);
	}

}
