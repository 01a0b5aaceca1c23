/*
 * Keeps UpdateState subscribed to the "UpdateExp" message while enabled, and also runs it on
 * enable and start.
 */
using UnityEngine;

public class UIContentLevel : MonoBehaviour
{
	public int		id;
	public GameObject		open;
	public GameObject		close;

	public UILabel		labelLevel;

	bool			isNPC;

	void Awake()
	{
		// The entry counts as an NPC when none of the open, close or level widgets are assigned.
		isNPC = open == null && close == null && labelLevel == null;
	}

	void OnEnable()
	{
		Messenger.AddListener("UpdateExp", UpdateState);
		UpdateState();
	}

	void Start() {
		UpdateState();
	}

	void OnDisable()
	{
		Messenger.RemoveListener("UpdateExp", UpdateState);
	}

	void UpdateState()
	{
	}
}
