/*
 * Shows one ability as an item button and opens the ability status panel when it is clicked. The
 * short Setup looks up the ability's data, upgrade status and owned info, then passes the results
 * to the full Setup, which creates the inner button on first use and fills it in.
 */
using UnityEngine;

public class UIButtonAbilityStats : MonoBehaviour 
{
    private int id;
    private UIButtonItemInfo button;
    public bool isClickable = true;

    //! 버튼 설정
    public void Setup(int id, int level, int grade, int count, bool isExist, bool upgradeable)
    {
        this.id = id;

        // The button and its click callback are created only once, so repeated Setup calls reuse
        // the button instead of adding more callbacks.
        if (button == null)
        {
            button = UIButtonItemBase.CreateButton<UIButtonItemInfo>(transform, 1f);
            button.callbackList.Add(new EventDelegate(OnClickCallback));
        }

        button.SetupAbilityItemStats(id, grade, level, count, isExist, upgradeable);
    }

    public void Setup(int id, int count = 0)
    {
        AbilityData data = GameData.instance.GetAbilityData(id);
        // If the ID has no ability data, nothing is set and the button keeps its previous ID.
        if (data != null)
        {
            this.id = id;

			// Level and grade stay 0 unless the ability exists and its owned info is found.
			int level = 0;
			int grade = 0;
            bool isExist = false, isUpgradeable = false;
            AbilityTable.AbilityUpgradeStatus status = AbilityTable.FindUpgradeStatus(id);
            if (status != null)
            {
                isExist = status.isExist;
                isUpgradeable = (status.isUpgradeLevel || status.isUpgradeGrade);

	            if(isExist == true)
	            {
		            AbilityInfo info = GameInfo.GetAbilityInfo(data.id);

		            if(info != null)
		            {
		                level = info.level;
		                grade = info.grade;
		            }
	            }
            }

            Setup(id, level, grade, count, isExist, isUpgradeable);           
        }
    }

    // 클릭 이벤트시 팝업
    private void OnClickCallback()
    {
        if (isClickable == false)
            return;

        AbilityData data = GameData.instance.GetAbilityData(id);
        if (data != null)
        {
            UIPanelAbilityStatus panel = UISystem.instance.ShowPanel<UIPanelAbilityStatus>("Panel AbilityStatus", false);
            if(panel != null)
            {
                panel.Setup(data);
            }
        }
    }
}
