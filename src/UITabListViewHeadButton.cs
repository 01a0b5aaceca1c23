/*
 * A tab header button that reports its TabType to the owning container on click. The container
 * assigns itself through SetContainer in its Awake and sets TabType in InitSetting.
 */
using UnityEngine;

public class UITabListViewHeadButton : UIToggleBase
{
    protected UITabListViewContainer tabContainer;

    public int TabType { get; set; }
    public UITabListViewContainer SetContainer { set { tabContainer = value; } }


    void Awake()
    {
        // 버튼 업 체크 무효화
        if (sprtieUp != null)
            sprtieUp.gameObject.SetActive(false);
    }

    public void OnTabClick()
    {
        // This throws if the container never assigned itself, which happens when this button's
        // pair has no list view.
        tabContainer.OnTabClick(TabType);
    }
}
