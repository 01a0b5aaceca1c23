/*
 * Defeat screen: Setup shows damage, battle time and revive cost. It enables the revive options
 * only while revives remain, and the cube option also needs enough cubes. Revive hides the panel
 * in ActionManager's callback; Exit calls the optional onExit.
 */
using UnityEngine;

public class UIPanelDungeonDefeat : UIPanelBase
{
    public UILabel labelDamage;
    public UILabel labelBattleTime;
    public UILabel labelReviveCost;
	public GameObject explantion;
	public GameObject buttonReviveCube;
	public GameObject buttonReviveAD;
    public Callback onExit = null;

	void OnEnable()
    {
		// Both buttons start hidden on enable so they stay off until Setup decides.
		buttonReviveAD.SetActive(false);
		buttonReviveCube.SetActive(false);
    }

    public void Setup(int damage, float battleTime)
    {
        explantion.SetActive(GameInfo.reviveCount > 0);
        buttonReviveAD.SetActive(GameInfo.reviveCount > 0);
		buttonReviveCube.SetActive(GameInfo.reviveCount > 0 && Utility.IsSatisfyCurrency(CurrencyType.Cube, GlobalValues.revivalCost, false));

        labelBattleTime.text = Utility.ConvertTimeString((int)battleTime);
        // Example: 1234567 becomes "1,234,567", with the separator taken from the current culture.
        labelDamage.text = damage.ToString("#,##0");
        labelReviveCost.text = GlobalValues.revivalCost.ToString();
    }

    public void ReviveCube()
    {
        // ReviveCube passes false and ReviveAD passes true; the panel hides only once the callback
        // runs.
        ActionManager.instance.OnRevive(false, () =>
        {
            UISystem.instance.HidePanel(cachedTransform);
        });
    }
    public void ReviveAD()
    {
        ActionManager.instance.OnRevive(true, () =>
        {
            UISystem.instance.HidePanel(cachedTransform);
        });
    }

    public void Exit()
    {
        // Nothing happens when onExit is unset.
        if (null != onExit)
        {
            onExit();
        }
    }
}
