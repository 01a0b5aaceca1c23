/*
 * Shows a dungeon's name and best score, and when clicked asks for confirmation before moving to
 * that dungeon's checkpoint.
 */
using UnityEngine;

public class UIButtonDungeon : MonoBehaviour
{
    public GameObject close;

    public UILabel labelDungeonName;
    public UILabel labelScore;

    // 던전번호
    private int id;

    //! 세팅
    public void Setup(int id)
    {
        this.id = id;
        close.SetActive(false);
        // The score stays "-" unless clear info exists for this dungeon.
        this.labelScore.text = "-";

        labelDungeonName.text = Utility.GetDungeonName(id);

        DungeonClearInfo info = GameInfo.GetDungeonClearInfo(id);
        if (info != null)
        {
            this.labelScore.text = (info.score).ToString();
        }
    }

    //! 클릭 시
    private void OnClick()
    {
        // A visible close marker blocks entry and shows a notice instead.
        if (close.activeSelf == true)
        {
            Utility.ShowMessageBox(Localization.Get("popup_title_1"),
                    Localization.Get("popup_message_2"),
                    MessageBoxType.OK);
        }
        else
        {
            Utility.ShowMessageBox(Localization.Get("move_checkpoint"),
            Localization.Get("move_checkpoint_msg"),
            MessageBoxType.YESNO,
            delegate
            {
                // dungeonId is set before MoveCheckpoint, and only after the player confirms.
                GameInfo.dungeonId = id;
                Util.MonoSingleton<SceneLoad>.Instance.MoveCheckpoint();
            });
        }
    }
}
