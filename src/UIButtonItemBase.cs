/*
 * Base for item slot buttons. CreateButton instantiates a prefab and adds the button component.
 * For UIButtonItemBase types it then runs Initialize, which finds child widgets by name, and
 * parents the button, so the widget fields are filled before any Setup call. Setup(ItemType, ...)
 * picks a per-type helper that resolves an icon name and calls one of the Setup overloads; each
 * overload shows the widgets that kind of item uses and hides the rest. A click runs callbackList.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonItemBase : MonoBehaviour
{
	/// <summary>
	/// Filled by Initialize at runtime, so it is hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public Transform cachedTransform;

	protected UISprite abilityBackground_1;
	protected UISprite abilityBackground_2;
	protected UISprite spriteUp;
    protected UITexture spriteIcon;
	protected UISprite spriteGrade;
	protected UISprite spriteEquip;
	protected UISprite spriteLock = null;
	protected UILabel labelCount;
	protected UILabel labelLevel;
	protected UILabel labelEnhance;

	/// <summary>
	/// Runs on every click, before any subclass click handling.
	/// </summary>
	public List<EventDelegate> callbackList = new List<EventDelegate>();

	/// <summary>
	/// Must run before any Setup. A widget whose child is not found stays null, and the SetActive
	/// helpers skip it.
	/// </summary>
	public virtual void Initialize()
	{
		cachedTransform = transform;
		abilityBackground_1 = GetComponent<UISprite>("Ability Background1");
		abilityBackground_2 = GetComponent<UISprite>("Ability Background2");
		spriteUp = GetComponent<UISprite>("Sprite Up");
		spriteIcon = GetComponent<UITexture>("Sprite Icon");
		spriteGrade = GetComponent<UISprite>("Sprite Grade");
		spriteEquip = GetComponent<UISprite>("Sprite Equip");
		spriteLock = GetComponent<UISprite>("Sprite Lock");
		labelCount = GetComponent<UILabel>("Label Count");
		labelLevel = GetComponent<UILabel>("Label Level");
		labelEnhance = GetComponent<UILabel>("Label Enhance");
	}

	public static T CreateButton<T>(Transform parent, float scale = 1.0f) where T : Component
	{
		// Uses the default item button prefab path.
		return CreateButton<T>(parent, "UI/Button Item", scale);
	}

	public static T CreateButton<T>(Transform parent, string resourcePath, float scale = 1.0f) where T : Component
	{
		// A result that is not a GameObject leaves resource null, and the method then returns
		// null.
		GameObject resource = GameHelper.Instantiate(resourcePath) as GameObject;

		if(resource != null)
		{
			// The component is added at runtime instead of being placed on the prefab, so the
			// default prefab can serve different button subclasses.
			T button = resource.AddComponent<T>();
			
			if(button != null)
			{
				// Components that are not UIButtonItemBase are returned without Initialize and
				// without parenting.
				UIButtonItemBase baseButton = button as UIButtonItemBase;

				if(baseButton != null)
				{
					baseButton.Initialize();
					// Parenting comes after Initialize because Initialize caches the transform
					// used here.
					Utility.SetParent(parent, baseButton.cachedTransform, scale);
				}

				return button;
			}
		}

		return null;
	}

	public static List<T> CreateButtonList<T>(Transform parent, int count, float scale = 1.0f) where T : Component
	{
		return CreateButtonList<T>(parent, "UI/Button Item", count, scale);
	}

	public static List<T> CreateButtonList<T>(Transform parent, string resourcePath, int count, float scale = 1.0f) where T : Component
	{
		// The list has room for count buttons, but failed creations are skipped. For example,
		// count 3 with one failure gives 2 buttons.
		List<T> buttonList = new List<T>(count);

		for(int i=0; i<count; ++i)
		{
			T button = CreateButton<T>(parent, resourcePath, scale);
			
			if(button != null)
				buttonList.Add(button);
		}

		return buttonList;
	}

	/// <summary>
	/// Shows the button and returns true when id is above zero and type has a case. Grade, level,
	/// enhance and isEquipped reach only the equipment and avatar helpers, and count reaches only
	/// the count-based helpers.
	/// </summary>
	public virtual bool Setup(ItemType type, int id, int grade, int level, int enhance, int count, bool isEquipped)
	{
		if(id > 0)
		{
			gameObject.SetActive(true);

			switch(type)
			{
				case ItemType.Weapon :		SetupWeapon(id, grade, level, enhance, isEquipped);		return true;
				case ItemType.Armor :		SetupArmor(id, grade, level, enhance, isEquipped);		return true;
				case ItemType.Avatar :		SetupAvatar(id, level, enhance, isEquipped);			return true;
                case ItemType.Combinable:   SetupCombinable(id, count);                             return true;
                case ItemType.Consumable:   SetupConsumable(id, count);                             return true;
                case ItemType.Currency:     SetupCurrency(id, count);                               return true;
				// Exp items take no id and share one icon.
				case ItemType.Exp:			SetupExpItem(count);									return true;
                case ItemType.Ability:      SetupAbilityItem(id, count);                            return true;
			}
		}

		// Reached for an id of zero or less, or for an ItemType with no case.
		gameObject.SetActive(false);
		return false;
	}

	public void SetupWeapon(int id, int grade, int level, int enhance, bool isEquipped)
	{
		Setup(Utility.GetWeaponIcon(id), grade, level, enhance, isEquipped);
	}

	public void SetupArmor(int id, int grade, int level, int enhance, bool isEquipped)
	{
		Setup(Utility.GetArmorIcon(id), grade, level, enhance, isEquipped);
	}

	public void SetupAvatar(int id, int level, int enhance, bool isEquipped)
	{
		// Avatars always pass grade 1, so the grade sprite shows the grade-1 icon.
		Setup(Utility.GetAvatarIcon(id), 1, level, enhance, isEquipped);
	}

    public void SetupCombinable(int id, int count)
    {
        Setup(Utility.GetCombinableIcon(id), count);
    }

    public void SetupConsumable(int id, int count)
    {
        Setup(Utility.GetConsumableIcon(id), count);
    }

    public void SetupCurrency(int id, int count)
    {
        Setup(Utility.GetCurrencyIcon(id), count);
    }

	public void SetupExpItem(int count)
	{
		Setup(Utility.GetExpItemIcon(), count);
	}

    public void SetupAbilityItem(int id, int count)
    {
        Setup(Utility.GetAbilityItemIcon(id), count);
    }

    /// <summary>
    /// Fills the ability layout: both ability backgrounds, a lock when isExist is false, and the up
    /// arrow when upgradeable is true.
    /// </summary>
    public void SetupAbilityItemStats(int id, int grade, int level, int count, bool isExist, bool upgradeable)
    {
        Setup(Utility.GetAbilityItemIcon(id), grade, level, count, isExist, upgradeable);
    }

	/// <summary>
	/// Shows the icon only and hides every other widget, except spriteLock, which keeps its current
	/// state in this overload.
	/// </summary>
	public virtual void Setup(string iconName)
	{
		if(spriteIcon != null)
		{
            spriteIcon.mainTexture = Utility.GetIconTexture(iconName);
		}

		SetActive(spriteIcon, true);
		SetActive(spriteGrade, false);
		SetActive(spriteEquip, false);
		SetActive(labelCount, false);
		SetActive(labelLevel, false);
		SetActive(labelEnhance, false);
        SetActive(abilityBackground_1, false);
        SetActive(abilityBackground_2, false);
        SetActive(spriteUp, false);
	}

	/// <summary>
	/// Resolves the icon name from id and type, then shows that icon alone.
	/// </summary>
	public virtual void Setup(int id, ItemType type)
	{
		Setup(Utility.GetItemIcon(id, type));
	}

	/// <summary>
	/// The count label is shown only for counts above zero. For example, 0 hides it and 5 shows
	/// "5".
	/// </summary>
	public virtual void Setup(string iconName, int count)
	{
		if(spriteIcon != null)
		{
            spriteIcon.mainTexture = Utility.GetIconTexture(iconName);
		}

		if(labelCount != null)
		{
			labelCount.text = count.ToString();
		}

		SetActive(spriteIcon, true);
		SetActive(spriteGrade, false);
		SetActive(spriteEquip, false);
		SetActive(labelCount, (count > 0));
		SetActive(labelLevel, false);
		SetActive(labelEnhance, false);
        SetActive(abilityBackground_1, false);
        SetActive(abilityBackground_2, false);
        SetActive(spriteUp, false);
        SetActive(spriteLock, false);
	}

    /// <summary>
    /// Combinable progress: the label reads "current/max" and uses the abundance colour once
    /// current reaches max, otherwise the lack colour. For example, 3/5 uses the lack colour and
    /// 5/5 the abundance colour. An itemId of zero or less hides the icon and label, although the
    /// texture and text are still written.
    /// </summary>
    public virtual void Setup(int itemId, int currenctCount, int maxCount)
    {
        if(spriteIcon != null)
        {
            spriteIcon.mainTexture = Utility.GetIconTexture(Utility.GetCombinableIcon(itemId));
        }

        if(labelCount != null)
        {
            labelCount.text = string.Format("{0}/{1}", currenctCount, maxCount);
            labelCount.color = (currenctCount >= maxCount) ? UISystem.instance.GetColorSetting().abundanceDefault : UISystem.instance.GetColorSetting().lackDefault;
        }

        SetActive(spriteIcon, (itemId > 0));
        SetActive(spriteGrade, false);
        SetActive(spriteEquip, false);
        SetActive(labelCount, (itemId > 0));
        SetActive(labelLevel, false);
        SetActive(labelEnhance, false);
        SetActive(abilityBackground_1, false);
        SetActive(abilityBackground_2, false);
        SetActive(spriteUp, false);
        SetActive(spriteLock, false);
    }

	/// <summary>
	/// Equipment layout: grade and level are always shown, enhance only above zero, and the equip
	/// mark is hidden.
	/// </summary>
	public virtual void Setup(string iconName, int grade, int level, int enhance)
	{
		if(spriteIcon != null)
		{
            spriteIcon.mainTexture = Utility.GetIconTexture(iconName);
		}

		if(spriteGrade != null)
		{
			spriteGrade.spriteName = Utility.GetGradeIcon(grade);
		}

		if(labelLevel != null)
		{
			labelLevel.text = Utility.GetLevelText(level);
		}

		if(labelEnhance != null)
		{
			labelEnhance.text = Utility.GetEnhanceText(enhance);
		}

		SetActive(spriteIcon, true);
		SetActive(spriteGrade, true);
		SetActive(spriteEquip, false);
		SetActive(labelCount, false);
		SetActive(labelLevel, true);
		SetActive(labelEnhance, (enhance > 0));
        SetActive(abilityBackground_1, false);
        SetActive(abilityBackground_2, false);
        SetActive(spriteUp, false);
        SetActive(spriteLock, false);
	}

	/// <summary>
	/// Runs the four-argument layout first and then sets the equip mark, so this order decides the
	/// mark's final state.
	/// </summary>
	public virtual void Setup(string iconName, int grade, int level, int enhance, bool isEquipped)
	{
		Setup(iconName, grade, level, enhance);
		SetActive(spriteEquip, isEquipped);
	}

    /// <summary>
    /// Here count fills labelCount. The grade, count and level widgets each show only when their
    /// value is above zero.
    /// </summary>
    public virtual void Setup(string iconName, int grade, int level, int count, bool isExist, bool upgradeable)
    {
		if(spriteIcon != null)
		{
            spriteIcon.mainTexture = Utility.GetIconTexture(iconName);
		}

		if(spriteGrade != null)
		{
			spriteGrade.spriteName = Utility.GetGradeIcon(grade);
		}

		if(labelLevel != null)
		{
            labelLevel.text = Utility.GetLevelText(level);
		}

		if(labelCount != null)
		{
			labelCount.text = count.ToString();
		}

		SetActive(spriteIcon, true);
		SetActive(spriteGrade, (grade > 0));
		SetActive(labelCount, (count > 0));
		SetActive(labelLevel, (level > 0));
        SetActive(abilityBackground_2, true);
        SetActive(abilityBackground_1, true);
        SetActive(spriteUp, upgradeable);
        SetActive(spriteLock, !isExist);
		SetActive(spriteEquip, false);
		SetActive(labelEnhance, false);
    }

	/// <summary>
	/// Null checks let prefabs that lack some child widgets use the same Setup code.
	/// </summary>
	protected void SetActive(MonoBehaviour mono, bool active)
	{
		if(mono != null)
		{
			SetActive(mono.gameObject, active);
		}
	}

	protected void SetActive(GameObject go, bool active)
	{
		if(go != null)
		{
			go.SetActive(active);
		}
	}

	/// <summary>
	/// Name-based overload: finds a descendant by name through Utility.Search and returns its T.
	/// Returns null if no child matches or the child has no T.
	/// </summary>
	protected T GetComponent<T>(string name) where T : Component
	{
		// The local variable shadows the inherited transform property, so this.transform is used
		// as the search root.
		Transform transform = Utility.Search(this.transform, name);

		if(transform != null)
		{
			return transform.GetComponent<T>();
		}

		return null;
	}

	/// <summary>
	/// Subclasses call this first, so callbacks run before their own popups.
	/// </summary>
	protected virtual void OnClick()
	{
		EventDelegate.Execute(callbackList);
	}
}
