/*
 * Shows one consumable item with a buy or use button, a check mark, and its price, count and
 * texts. Initialize binds the item's data by type and must run before Setup, which reads the owned
 * count and decides which button shows. Buy spends gold through ActionManager and switches the row
 * to the use button when the purchase completes.
 */
using UnityEngine;

public class UIButtonConsumeItem : MonoBehaviour
{
    public UISprite spriteCheck;
    public UITexture spriteIcon;
    public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelCount;
    public UILabel labelPrice;

    // 0.구매 1.사용
    public GameObject[] buttons;

    private ConsumableData data;

    public int id
    {
        get
        {
            if (data != null)
                return data.id;

            return 0;
        }
    }
    public bool isChecked
    {
        get
        {
            // The check state is stored only as whether the check sprite is enabled.
            return spriteCheck.enabled;
        }
        set
        {
            spriteCheck.enabled = value;
        }
    }

    //! 초기화
    public void Initialize(ConsumableType type)
    {
        data = GameData.instance.GetConsumableData(type);
    }

    //! Setup
    public void Setup(bool isInfinite)
    {
        isChecked = false;
        
        if (data != null)
        {
            bool isOwned = false;
            ConsumableInfo info = GameInfo.consumableList.Find(delegate(ConsumableInfo c)
            {
                return c.id == data.id;
            });

            if (info != null && info.count > 0)
            {
                isOwned = true;
                this.labelCount.text = string.Format(Localization.Get("count"), info.count);
            }
            else
            {
                isOwned = false;
                this.labelCount.text = string.Format(Localization.Get("count"), 0);
                // The price label is written only when none are owned, and Buy later reads the
                // price back from this label.
                this.labelPrice.text = (data.price).ToString();
                // The price colour shows whether the current gold covers the price.
                this.labelPrice.color = (GameInfo.GetCurrencyCount(CurrencyType.Gold) < data.price ?
                    UISystem.instance.GetColorSetting().GetLackColorCurrency(CurrencyType.Gold)
                    : UISystem.instance.GetColorSetting().GetAbundanceColorCurrency(CurrencyType.Gold));
            }

            // The buy button shows only when the item is neither infinite nor owned; otherwise the
            // use button shows.
            this.buttons[0].SetActive(!isInfinite && !isOwned);
            this.buttons[1].SetActive(isInfinite || isOwned);

            this.spriteIcon.mainTexture = Utility.GetIconTexture(Utility.GetConsumableIcon(data.id));
            this.labelName.text = Utility.GetConsumableName(data.id);
            this.labelDesc.text = Utility.GetConsumableDesc(data.id);
        }
    }

    //! 구매
    public void Buy()
    {
        // The price is parsed from the label text, so Buy relies on Setup having written a number
        // there.
        if (GameInfo.GetCurrencyCount(CurrencyType.Gold) < int.Parse(labelPrice.text))
        {
            Utility.ShowMessageBox(Localization.Get("not_enough_gold_title"),
                Localization.Get("not_enough_gold_message"),
                MessageBoxType.YESNO,
                delegate
                {
                    ShowGoldStore();
                });
        }
        else
        {
            // The shared purchase list is cleared first so that only this item is bought.
            GameInfo.buyConsumableList.Clear();
            GameInfo.buyConsumableList.Add(data.id);

            ActionManager.instance.BuyConsumable(GameInfo.buyConsumableList,
                int.Parse(this.labelPrice.text), delegate
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                    this.labelCount.text = Localization.Format("count", GameInfo.GetConsumableCount(data.type));
                });
        }
    }

    //! 선택
    public void Choice()
    {
        isChecked = !isChecked;
    }

	private void ShowGoldStore()
	{
		Utility.ShowCashStore(ProductType.Gold);
	}
}
