/*
 * Store panel with one tab per product type. SetupTab maps a type to its toggle and starts a
 * coroutine that waits until the toggle has started, then switches it on. The Show methods fill
 * the grid with pooled UIButtonStore buttons, one per product of the chosen type from GameData.
 * ShowFreeGem calls AdvertisementView's ShowTapjoy instead of listing products.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPanelItemStore : UIPanelBase
{
    [SerializeField]
    private UIToggleDefault[] toggles = null;

    [SerializeField]
    private UIScrollView scrollView = null;

    [SerializeField]
    private UIGrid grid = null;

    private ProductType currentType;
    private Coroutine coroutine = null;

    private List<UIButtonStore> buttonList = new List<UIButtonStore>();

    private void Start()
    {        
        // The Package tab is chosen on Start only if no tab coroutine is pending. This way a
        // SetupTab call made before Start keeps its tab.
        if( coroutine == null)
        {
            SetupTab(ProductType.Package);
        }
    }

    public void SetupTab(ProductType type)
    {
        UIToggleDefault defaultToggle = null;

        // Toggles are indexed 0 to 4 as package, stamina, cube, gold and ad. A type outside these
        // cases leaves the toggle null and starts nothing.
        switch (type)
        {
            case ProductType.Package:
                defaultToggle = toggles[0]; // package
                break;
            case ProductType.Stamina:
                defaultToggle = toggles[1]; // stamina
                break;
            case ProductType.Cube:
                defaultToggle = toggles[2]; // cube
                break;
            case ProductType.Gold:
                defaultToggle = toggles[3]; // gold
                break;
            case ProductType.AD:
                defaultToggle = toggles[4]; // ad
                break;
        }

        if (defaultToggle != null)
        {
            coroutine = StartCoroutine(OnTabClick(defaultToggle));
        }
    }

    IEnumerator OnTabClick( UIToggleDefault toggle )
    {
        // Waits one frame at a time, so Set(true) runs only once the toggle reports that it has
        // started.
        while (!toggle.GetIsStarted())
        {
            yield return null;
        }

        toggle.Set(true);
        // Clearing the handle marks that no tab selection is pending.
        coroutine = null;
    }

    public void ShowChest()
    {
        ShowProduct(ProductType.Package);
    }

    public void ShowGem()
    {
        ShowProduct(ProductType.Cube);
    }

    public void ShowGold()
    {
        ShowProduct(ProductType.Gold);
    }

    public void ShowFreeGem()
    {
        Util.MonoSingleton<AdvertisementView>.Instance.ShowTapjoy();
    }

    public void ShowStamina()
    {
        ShowProduct(ProductType.Stamina);
    }

    void ShowProduct(ProductType type)
    {
        // Selecting the type already shown skips the rebuild, but the grid is still repositioned
        // and the scroll reset.
        if (this.currentType != type)
        {
            HideItems();
            this.currentType = type;
            List<ProductData> productList = GameData.instance.GetProductDataList(this.currentType);

            // A null product list leaves the grid empty, because the buttons were already hidden.
            if (productList != null)
            {
                for (int i = 0; i < productList.Count; i++)
                {
                    UIButtonStore item = GetButton(i);

                    if (item != null)
                    {
                        item.Setup(productList[i]);
                    }
                }
            }
        }
        this.grid.Reposition();
        this.scrollView.ResetPosition();
    }

    /// <summary>
    /// Returns the pooled button at index and reactivates it, or instantiates, activates and
    /// appends a new one. It returns null if instantiation fails.
    /// </summary>
    UIButtonStore GetButton(int index)
    {
        UIButtonStore store = null;
        
        if( index < buttonList.Count)
        {
            store = buttonList[index];
            store.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = GameHelper.Instantiate("UI/Button Store") as GameObject;

            if (go != null)
            {
                store = go.GetComponent<UIButtonStore>();
                go.SetActive(true);
                buttonList.Add(store);
                Utility.SetParent(grid.transform, go.transform, true);
            }
        }

        return store;
    }

    /// <summary>
    /// Unlike the inventory panel, no index is reset here, because GetButton takes its index
    /// straight from the caller.
    /// </summary>
    private void HideItems()
    {
        for(int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].gameObject.SetActive(false);
        }
    }
}
