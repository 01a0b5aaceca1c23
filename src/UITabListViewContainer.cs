using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 탭 레이어(head)-리스트 레이어(body) 모음
/// </summary>
public class UITabListViewContainer : MonoBehaviour
{
    /// <summary>
    /// Pairs one tab head with its list view. OnCallbackSelect runs when this tab becomes selected.
    /// </summary>
    [System.Serializable]
    public class TabPariInfo
    {
        public UITabListViewHeadButton tabButton;
        public UIListView listView;
        public Callback<int> OnCallbackSelect;
    }

    [SerializeField]
    protected UITabListViewContainer.TabPariInfo[] tabPairInfos;
    /// <summary>
    /// Holds a tab type, not an array index. -1 means no tab is selected.
    /// </summary>
    protected int curTab = -1;

    void Awake()
    {
        if (tabPairInfos == null) return;

        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            // Incomplete entries are skipped only here. Every other method assumes each entry has
            // both a button and a list view.
            if (tabPairInfos[i] == null || tabPairInfos[i].tabButton == null || tabPairInfos[i].listView == null) continue;

            tabPairInfos[i].tabButton.SetContainer = this;
        }
    }

    /// <summary>
    /// 선택된 탭 타입을 반환한다.
    /// (선택된 탭이 없으면 음수 반환)
    /// </summary>
    public int GetCurrentTabIndex()
    {
        return curTab;
    }

    public void Invisible()
    {
        curTab = -1;
    }

    /// <summary>
    /// _index is the array position and _tabType the identifier stored on both the button and the
    /// list. An _index outside the array changes nothing.
    /// </summary>
    public void InitSetting(
        int _index,
        int _tabType,
        CallbackResult<bool> _callBackUpCheck,
        Callback<int> _callBackSelect,
        CallbackResult<int, int> _callBackItemCount,
        Callback<int, int, GameObject> _callBackItemUpdate)
    {
        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            if (i != _index) continue;

            tabPairInfos[i].OnCallbackSelect = _callBackSelect;
            tabPairInfos[i].tabButton.onUpCheck = _callBackUpCheck;
            tabPairInfos[i].tabButton.TabType = _tabType;
            tabPairInfos[i].listView.itemType = _tabType;
            tabPairInfos[i].listView.OnGetItemCount = _callBackItemCount;
            tabPairInfos[i].listView.OnUpdateItem = _callBackItemUpdate;
            break;
        }
    }

    #region Find List View

    public UIListView GetListViewFromIndex(int _index)
    {
        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            if (i != _index) continue;

            return tabPairInfos[i].listView;
        }

        return null;
    }

    /// <summary>
    /// Returns the first pair whose list item type matches, or null.
    /// </summary>
    public UIListView GetListViewFromTabType(int _tabType)
    {
        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            if (tabPairInfos[i].listView.itemType != _tabType) continue;

            return tabPairInfos[i].listView;
        }

        return null;
    }

    #endregion


    #region 상속

    /// <summary>
    /// 모든 탭헤드를 체크한다
    /// </summary>
    public void TabUpCheck()
    {
        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            tabPairInfos[i].tabButton.UpCheck();
        }
    }

    /// <summary>
    /// 탭헤드 클릭시 실행
    /// </summary>
    /// <param name="_tabChecking">탭체크 여부</param>
    public virtual void OnTabClick(int _tabType, bool _tabChecking = true)
    {
        // 왠만하면 중복방지. 
        // 그런데 꼭 필요할 수 있으니 _tabChecking 인자 추가
        if (_tabChecking && curTab == _tabType) return;

        // This is set before the loop, so a type that matches no pair still becomes current while
        // every tab is cleared and hidden.
        curTab = _tabType;

        // 원하는 탭타입의 버튼/리스트 뷰어 세팅
        for (int i = 0; i < tabPairInfos.Length; ++i)
        {
            if (tabPairInfos[i].tabButton.TabType != _tabType)
            {
                tabPairInfos[i].tabButton.SelectClear();
                tabPairInfos[i].listView.SetActive(false);
            }
            else
            {
                tabPairInfos[i].tabButton.Select();
                tabPairInfos[i].OnCallbackSelect(_tabType);
                // The mark refresh is deferred through a coroutine on this component rather than
                // run immediately.
                StartCoroutine(UpdateUpCheck(i));
                tabPairInfos[i].listView.SetActive(true);
                tabPairInfos[i].listView.Reset();
            }
        }
    }

    /// <summary>
    /// 업 체크 갱신 딜레이
    /// (버튼이 들어가는 것에 따라 다양한 이유로 클릭시 바로 호출이 되지 않을 수 있다. 꼭 다음 프레임 클릭 효과 코루틴 완료 이후 body 세팅)
    /// </summary>
    IEnumerator UpdateUpCheck(int _index)
    {
        // Waits one second of scaled game time before refreshing only this tab's mark.
        yield return new WaitForSeconds(1f);
        tabPairInfos[_index].tabButton.UpCheck();
    }

    #endregion
}
