/*
 * Shows progress through the current level as a fill bar and a percentage, refreshed on enable and
 * on each "UpdateExp" message.
 */
using UnityEngine;

public class UIPlayerExp : MonoBehaviour
{
	public UISprite progress;
	public UILabel labelExp;
	
	private void OnEnable()
	{
		Messenger.AddListener("UpdateExp", Setup);	
		Setup();
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("UpdateExp", Setup);
	}
	
	private void Setup()
	{
		if(GameInfo.level >= GlobalValues.characterMaxLevel)
		{
			progress.fillAmount = 1;
			labelExp.text = "MAX";
		}
		else
		{
			// Example: if level 3 starts at 100 exp, level 4 at 300, and the player has 150, the
			// fill is 50 / 200 = 0.25 and the text is "25.00 %".
			int				startExp = GameData.instance.GetExp(GameInfo.level);
			int				maxExp = GameData.instance.GetExp(GameInfo.level + 1);
			int				diffExp = maxExp - startExp;
			int				currentExp = GameInfo.exp - startExp;
		
			progress.fillAmount = (float)currentExp / (float)diffExp;
			labelExp.text = string.Format("{0:F} %",(progress.fillAmount * 100));
		}
	}
}
