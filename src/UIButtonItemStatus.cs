/*
 * Shows the item currently equipped in one slot, rebuilding the display each time the object is
 * enabled. It reads the equipped weapon, avatar or armor from GameInfo and the upgrade flags from
 * EquipmentTable. The type field selects the slot: weapon and avatar have their own paths, and
 * every other value is treated as an armor slot. Clicking a filled slot opens the item status
 * panel for that item and broadcasts a camera change to the character detail view.
 */
using UnityEngine;

public class UIButtonItemStatus : MonoBehaviour 
{
	public PartsType type;
	public GameObject equip;
	public UITexture icon;
	public UISprite grade;

	public UISprite up;

	public UILabel level;
	public UILabel enhance;

	private ItemInfo item = null;

	/// <summary>
	/// Because this runs on every enable, equipment changes made while the object was hidden show
	/// up when it is enabled again.
	/// </summary>
	void OnEnable()
	{
		switch(type)
		{
		case PartsType.Weapon :		SettingWeapon();	break;
		case PartsType.Avatar :		SettingAvatar();	break;
		// Any other PartsType value is handled as armor.
		default: SettingArmor(); break;
		}
	}

	private void SettingWeapon()
	{
		WeaponInfo weapon = GameInfo.equipWeapon;

		item = weapon;

		equip.SetActive(false);
		icon.gameObject.SetActive(true);
		level.gameObject.SetActive(true);
		grade.gameObject.SetActive(true);
		grade.spriteName = Utility.GetGradeIcon(weapon.grade);
		enhance.gameObject.SetActive(weapon.enhance > 0);
		// The up arrow shows when level, grade or enhance can be upgraded.
		up.gameObject.SetActive(EquipmentTable.weapon.upgradeLevel || EquipmentTable.weapon.upgradeGrade || EquipmentTable.weapon.upgradeEnhance);
		icon.mainTexture = Utility.GetIconTexture(Utility.GetWeaponIcon(weapon.id));
		level.text = Utility.GetLevelText(weapon.level);
		enhance.text = Utility.GetEnhanceText(weapon.enhance);
	}

	private void SettingArmor()
	{
		// The PartsType name is parsed as an ArmorType name, and its integer value indexes both
		// equippedArmors and EquipmentTable.armors. Enum.Parse throws if no ArmorType has that
		// name.
		ArmorType armorType = (ArmorType)System.Enum.Parse(typeof(ArmorType), type.ToString());
		ArmorInfo armor = GameInfo.equippedArmors[(int)armorType];

		// Assigned even when null, so clicking an empty armor slot does nothing.
		item = armor;

		if(armor != null)
		{
			equip.SetActive(false);
			icon.gameObject.SetActive(true);
			level.gameObject.SetActive(true);
			enhance.gameObject.SetActive(armor.enhance > 0);
			grade.gameObject.SetActive(true);
			grade.spriteName = Utility.GetGradeIcon(armor.grade);
			up.gameObject.SetActive(EquipmentTable.armors[(int)armorType].upgradeLevel || EquipmentTable.armors[(int)armorType].upgradeGrade || EquipmentTable.armors[(int)armorType].upgradeEnhance);
			icon.mainTexture = Utility.GetIconTexture(Utility.GetArmorIcon(armor.id));
			level.text = Utility.GetLevelText(armor.level);
			enhance.text = Utility.GetEnhanceText(armor.enhance);
		}
		else
		{
			up.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			level.gameObject.SetActive(false);
			enhance.gameObject.SetActive(false);
			grade.gameObject.SetActive(false);
			// For an empty slot every item widget is hidden, and the equip object follows the
			// table's isEmpty flag.
			equip.SetActive(EquipmentTable.armors[(int)armorType].isEmpty);
		}
	}

	private void SettingAvatar()
	{
		AvatarInfo avatar = GameInfo.equipAvatar;

		item = avatar;

		equip.SetActive(false);
		icon.gameObject.SetActive(true);
		// Avatars show only the icon; the level and enhance text below is still written but stays
		// hidden.
		level.gameObject.SetActive(false);
		enhance.gameObject.SetActive(false);
		grade.gameObject.SetActive(false);
		up.gameObject.SetActive(false);
		icon.mainTexture = Utility.GetIconTexture(Utility.GetAvatarIcon(avatar.id));
		level.text = Utility.GetLevelText(avatar.level);
		enhance.text = Utility.GetEnhanceText(avatar.enhance);
	}

	private void OnClick()
	{
		if(item != null)
		{
			Transform transform = UISystem.instance.ShowPanel("Panel ItemStatus", false);
			// The shown panel must carry UIPanelItemStatus, which receives the clicked item.
			transform.GetComponent<UIPanelItemStatus>().Setup(item);

            // DONT_REQUIRE_LISTENER lets the broadcast go out even when nothing is listening.
            Messenger<LobbyCamera.CameraViewType>.Broadcast("ChangeLobbyCamera", LobbyCamera.CameraViewType.CharacterDetail, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
