/*
 * Builds the upgrade preview for a weapon item. Setup marks the item as a weapon and copies its
 * icon, level, enhance and grade. It then calls one of three private methods, chosen by upgrade
 * type. Each one sets requirement, isMaxium, current and next stats and the notice text, and
 * UpdateAsset is called after that.
 */
using UnityEngine;


public class UpgradeItemWeapon : UpgradeItem
{
	#region UIUpgradeItem methods

	public override void Setup( UpgradeType type, ItemInfo info, EquipmentTable.EquipmentTableInfo equipmentInfo )
	{
		base.Setup( type, info, equipmentInfo );

		isWeapon = true;

		// Expects a WeaponInfo; otherwise weaponInfo is null and reading its id throws.
		var weaponInfo = info as WeaponInfo;
		iconName = Utility.GetWeaponIcon( weaponInfo.id );
		level = ( int )weaponInfo.level;
		enhance = ( int )weaponInfo.enhance;
		grade = ( int )weaponInfo.grade;

		// 成長させる強化結果をセットアップ
		switch( type )
		{
		case UpgradeType.Level:
			UpgradeLevel( weaponInfo );
			break;
		
		case UpgradeType.Grade:
			UpgradeGrade( weaponInfo );
			break;
		
		case UpgradeType.Enhance:
			UpgradeEnhance( weaponInfo );
			break;
		}

		UpdateAsset();
	}

	/// <summary>
	/// Recomputes everything from the stored upgradeType, item and equipmentInfo, so the preview
	/// matches the item's current level, grade and enhance.
	/// </summary>
	public override void Resetup()
	{
		Setup( upgradeType, item, equipmentInfo );
	}

	public override void UpdateStatusInfo()
	{

	}

	#endregion

	#region Upgrade methods
	
	private void UpgradeLevel( WeaponInfo info )
	{
		var current = GameData.instance.GetWeaponGradeData( info.type, ( int )info.grade );
		var curData = GameData.instance.GetWeaponLevelData( info.type, ( int )info.level );
		var nextData = GameData.instance.GetWeaponLevelData( info.type, ( int )( info.level + 1 ) );
		
		// requirement is read from the current row even when the item is maxed, so a row must
		// exist for the item's current level.
		requirement = curData.upgradeRequirement;
		
		isMaxium = ( nextData == null || info.level >= current.maxLevel );

		IsAbundanceCombinable = () => equipmentInfo.upgradeLevel;

		currentStats = Utility.GetWeaponStat( info );
		// Reset to null so that a maxed item shows no next stats; only the else branch fills it.
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_level" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_level_message", Utility.GetWeaponName( info.id ), info.level, info.level + 1 );

			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	private void UpgradeGrade( WeaponInfo info )
	{
		var curData = GameData.instance.GetWeaponGradeData( info.type, ( int )info.grade );
		var nextData = GameData.instance.GetWeaponGradeData( info.type, ( int )( info.grade + 1 ) );
		
		requirement = curData.upgradeRequirement;
		
		isMaxium = ( nextData == null || info.grade >= 10 );

		IsAbundanceCombinable = () => equipmentInfo.upgradeGrade;
		
		currentStats = Utility.GetWeaponStat( info );
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_grade" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_grade_message", Utility.GetWeaponName( info.id ), info.grade, info.grade + 1 );
			
			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	private void UpgradeEnhance( WeaponInfo info )
	{
		// The enhance cap comes from the grade row's maxEnhance. For example, maxEnhance 5 with
		// enhance 5 is maxed even if an enhance-6 row exists.
		var current = GameData.instance.GetWeaponGradeData( info.type, ( int )info.grade );
		var curData = GameData.instance.GetWeaponEnhanceData( info.type, ( int )info.enhance );
		var nextData = GameData.instance.GetWeaponEnhanceData( info.type, ( int )( info.enhance + 1 ) );
		
		requirement = curData.upgradeRequirement;
		
		isMaxium = ( nextData == null || info.enhance >= current.maxEnhance );

		IsAbundanceCombinable = () => equipmentInfo.upgradeEnhance;

		currentStats = Utility.GetWeaponStat( info );
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_enhance" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_enhance_message", Utility.GetWeaponName( info.id ), info.enhance, info.enhance + 1 );

			// For example, a total of 200 with 15 from enhance row 3 and 25 from row 4 gives 210.
			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	#endregion
}
