/*
 * Fills the normal dungeon entry panel with the field and dungeon names, best clear times and
 * entry cost, then enters the dungeon through the server before loading the scene.
 */
using System.Collections.Generic;

public class UIPanelNormalDungeonEnter : UIPanelDungeonEnter {
	public UILabel labelFieldName;
	public UILabel labelFieldBestScore;
	public UILabel labelDungeonName;
	public UILabel labelDungeonBestScore;
	public UILabel labelStamina;
	public UILabel labelTicket;

	public override void Setup (DungeonData dungeonData) {
		base.Setup(dungeonData);
		dungeonInfo.Setup(false);
		labelFieldName.text = Utility.GetFieldName(GameInfo.fieldId);
		float fieldBestScore = GameInfo.GetFieldBestScore(GameInfo.fieldId);
		float dungeonBestScore = GameInfo.GetDungeonBestScore(data.id);
		// A best score of 0 or less means no clear yet and shows as a dash.
		labelFieldBestScore.text = Localization.Format("difficulty_clear_time", (fieldBestScore > 0f ? fieldBestScore.ToString() : "-"));
		labelDungeonName.text = Localization.Get("dungeon_name_" + data.id);
		labelDungeonBestScore.text = Localization.Format("waypoint_clear_time", (dungeonBestScore > 0f ? dungeonBestScore.ToString() : "-"));
		labelStamina.text = data.enterCost.ToString();
		labelTicket.text = data.enterCost.ToString();
	}

	public override void Enter(bool isAdvanced, List<int> selectedConsumableList) {
		// isInfinite is cleared only after the enter request succeeds, just before the Dungeon
		// scene loads.
		ActionManager.instance.PVEGameEnter (data.id, isAdvanced, selectedConsumableList ,() => {
			GameInfo.isInfinite = false;
			Util.MonoSingleton<SceneLoad>.Instance.MoveScene("Dungeon", "Spawn Default");
		});
	}

	public override void OnBack () {
		// DONT_REQUIRE_LISTENER lets the broadcast go out even when no listener is registered.
		Messenger<int>.Broadcast("DungeonChoice", 0, MessengerMode.DONT_REQUIRE_LISTENER);
		UISystem.instance.HidePanel(cachedTransform);
	}


}
