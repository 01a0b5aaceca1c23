/*
 * Holds eight integer combat stats, a set of which each MonsterData carries; Clear zeroes a set in
 * place, while + and - combine two sets field by field into a new object.
 */
using System;

[Serializable]
public class CharacterStats
{
	public int attackPower;
	public int penetration;
	public int critical;
	public int accuracy;
	public int hp;
	public int defence;
	public int criticalDefence;
	public int evasion;

	/// <summary>
	/// Resets this same object, so every holder of the reference sees the zeroed stats, unlike the
	/// operators.
	/// </summary>
	public void Clear()
	{
		attackPower = 0;
		penetration = 0;
		critical = 0;
		accuracy = 0;
		hp = 0;
		defence = 0;
		criticalDefence = 0;
		evasion = 0;
	}

	/// <summary>
	/// + and - give a new object; neither operand changes.
	/// </summary>
	public static CharacterStats operator +(CharacterStats x, CharacterStats y)
	{
		// Each field adds on its own, e.g. hp 100 plus hp 20 gives hp 120.
		CharacterStats result = new CharacterStats();
		result.attackPower = x.attackPower + y.attackPower;
		result.penetration = x.penetration + y.penetration;
		result.critical = x.critical + y.critical;
		result.accuracy = x.accuracy + y.accuracy;
		result.hp = x.hp + y.hp;
		result.defence = x.defence + y.defence;
		result.criticalDefence = x.criticalDefence + y.criticalDefence;
		result.evasion = x.evasion + y.evasion;
		return result;
	}

	public static CharacterStats operator -(CharacterStats x, CharacterStats y)
	{
		// Nothing clamps the result: hp 100 minus hp 120 gives -20.
		CharacterStats result = new CharacterStats();
		result.attackPower = x.attackPower - y.attackPower;
		result.penetration = x.penetration - y.penetration;
		result.critical = x.critical - y.critical;
		result.accuracy = x.accuracy - y.accuracy;
		result.hp = x.hp - y.hp;
		result.defence = x.defence - y.defence;
		result.criticalDefence = x.criticalDefence - y.criticalDefence;
		result.evasion = x.evasion - y.evasion;
		return result;
	}
}
