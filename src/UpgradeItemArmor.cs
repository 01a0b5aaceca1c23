/*
 * Builds the upgrade preview for one armor item and one upgrade kind: level, grade or enhance.
 * Setup copies the armor's icon and its current level, enhance and grade. It then calls one
 * private method, chosen by upgrade type, which reads the current and next table rows, decides
 * isMaxium, and fills requirement, current and next stats and the notice text. UpdateAsset is
 * called only after those fields are set, and Resetup repeats the whole pass.
 */
using UnityEngine;

using System;

public class UpgradeItemArmor : UpgradeItem
{
	/////////////////////////////////////////////////////////////////////
	#region Properties
	
	private PartsType partsType;
	
	#endregion

	#region UIUpgradeItem methods

	public override void Setup( UpgradeType type, ItemInfo info, EquipmentTable.EquipmentTableInfo equipmentInfo )
	{
		base.Setup( type, info, equipmentInfo );

		isWeapon = false;
		
		// info must be an ArmorInfo; for any other type the cast yields null and the next line
		// throws.
		var armorInfo = info as ArmorInfo;
		iconName = Utility.GetArmorIcon( armorInfo.id );
		level = ( int )armorInfo.level;
		enhance = ( int )armorInfo.enhance;
		grade	= ( int )armorInfo.grade;
		
		partsType = ( PartsType )Enum.Parse( typeof( PartsType ), armorInfo.type.ToString() );

		// 成長させる強化結果をセットアップ
		switch( type )
		{
		case UpgradeType.Level:
			UpgradeLevel( armorInfo );
			break;
		
		case UpgradeType.Grade:
			UpgradeGrade( armorInfo );
			break;
		
		case UpgradeType.Enhance:
			UpgradeEnhance( armorInfo );
			break;
		}
		
		UpdateAsset();
	}
	
	public override void Resetup()
	{
		Setup( upgradeType, item, equipmentInfo );
	}
	
	public override void UpdateStatusInfo()
	{

	}
	
	#endregion

	#region Upgrade methods
	
	/// <summary>
	/// The level cap comes from the grade row's maxLevel, so the same level can be maxed at one
	/// grade and not at another. For example, maxLevel 20 with level 20 marks the item maxed even
	/// if a level-21 row exists.
	/// </summary>
	private void UpgradeLevel( ArmorInfo info )
	{
		var current = GameData.instance.GetArmorGradeData( info.type, ( int )info.grade );
		var curData = GameData.instance.GetArmorLevelData( info.type, ( int )info.level );
		var nextData = GameData.instance.GetArmorLevelData( info.type, ( int )( info.level + 1 ) );
		
		requirement = curData.upgradeRequirement;
		
		isMaxium = ( nextData == null || info.level >= current.maxLevel );

		// The lambda reads equipmentInfo when it is called, not when it is assigned, so it follows
		// later changes to that field.
		IsAbundanceCombinable = () => equipmentInfo.upgradeLevel;

		currentStats = Utility.GetArmorStat( info );
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_level" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_level_message", Utility.GetArmorName( info.id ), info.level, info.level + 1 );
			
			// Replaces the current level's share of the total with the next level's share. For
			// example, a total of 120 with 20 from this level and 30 from the next gives 130.
			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	private void UpgradeGrade( ArmorInfo info )
	{
		var curData = GameData.instance.GetArmorGradeData( info.type, ( int )info.grade );
		var nextData = GameData.instance.GetArmorGradeData( info.type, ( int )( info.grade + 1 ) );
		
		requirement = curData.upgradeRequirement;
		
		// Grade is capped both by a missing next row and by the fixed limit of 10.
		isMaxium = ( nextData == null || info.grade >= 10 );

		IsAbundanceCombinable = () => equipmentInfo.upgradeGrade;
		
		currentStats = Utility.GetArmorStat( info );
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_grade" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_grade_message", Utility.GetArmorName( info.id ), info.grade, info.grade + 1 );
			
			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	private void UpgradeEnhance( ArmorInfo info )
	{
		var current = GameData.instance.GetArmorGradeData( info.type, ( int )info.grade );
		var curData = GameData.instance.GetArmorEnhanceData( info.type, ( int )info.enhance );
		var nextData = GameData.instance.GetArmorEnhanceData( info.type, ( int )( info.enhance + 1 ) );
		
		requirement = curData.upgradeRequirement;
		
		isMaxium = ( nextData == null || info.enhance >= current.maxEnhance );

		IsAbundanceCombinable = () => equipmentInfo.upgradeEnhance;

		currentStats = Utility.GetArmorStat( info );
		nextStats = null;
		
		if ( isMaxium )
		{
			textNotice = Localization.Format( "character_popup_message_2", Localization.Get( "character_enhance" ) );
		}
		else
		{
			textNotice = Localization.Format( "character_enhance_message", Utility.GetArmorName( info.id ), info.enhance, info.enhance + 1 );
			
			nextStats = currentStats - curData.stats + nextData.stats;
		}
	}
	
	#endregion
}
