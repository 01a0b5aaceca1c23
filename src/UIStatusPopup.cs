/*
 * Fills a character status popup with power ratings and stat rates. Setup stores the actor and
 * stats and refreshes at once. The refresh pushes the stats onto the actor, then asks the client
 * Lua state for battle and survival power and per-stat rate percentages, and writes them into
 * weapon and armor label columns. Nothing changes if the actor or the Lua state is null. GetRate
 * and GetStat share one pattern: call a Lua function, parse its first return value, and fall back
 * to 0.
 */
using UnityEngine;
using NLua;		

public class UIStatusPopup : MonoBehaviour 
{
    public UILabel weaponTitle;
    public UILabel weaponStat;

    public UILabel armorTitle;
    public UILabel armorStat;

    public UILabel battlePower;
    public UILabel survivalPower;

    ClientActor actor;
    CharacterStats characterStats;

    public void Setup(ClientActor clientActor, CharacterStats characterStats)
    {
        actor = clientActor;
        this.characterStats = characterStats;
        UpdatePopup();
    }

    void UpdatePopup()
    {
        if(actor != null)
        {
            // The actor is updated first so the Lua calls below read the new stat values.
            actor.UpdateBaseStats(characterStats);
            actor.UpdateHp(characterStats.hp);

            // This array is reused, first holding the weapon rates and then overwritten with the
            // armor rates after weaponStat is formatted.
            float[] values = new float[3];
            
			NLua.Lua lua = LuaSystem.GetClientLua();
			if(lua != null)
			{
				LuaFunction bpFunc = lua.GetFunction("BattlePower");					
				LuaFunction survFunc = lua.GetFunction("SurvivalPower");	
				
				// The bracketed hex color and the closing [-] are label color markup that shows
				// the number in green.
				battlePower.text = string.Format("{0} : [{1}]{2}[-]", Localization.Get("combat_power"), ColorUtility.ToHtmlStringRGB(Color.green), GetStat(bpFunc, actor));
				survivalPower.text = string.Format("{0} : [{1}]{2}[-]", Localization.Get("survival_power"), ColorUtility.ToHtmlStringRGB(Color.green), GetStat(survFunc, actor));
								
				LuaFunction[] weaponFuncs = { lua.GetFunction("GetPenetrationRate"), lua.GetFunction("GetCriticalRate"), lua.GetFunction("GetAccuracyRate") };
				LuaFunction[] armorFuncs = { lua.GetFunction("GetDefenceRate"), lua.GetFunction("GetCriticalEvasionRate"), lua.GetFunction("GetEvasionRate") };

				values[0] = GetRate(weaponFuncs[0], actor.penetration);
				values[1] = GetRate(weaponFuncs[1], actor.critical);
				values[2] = GetRate(weaponFuncs[2], actor.accuracy);
				
				weaponTitle.text = string.Format("{0}\n{1}\n{2}\n{3}",
						Localization.Get("Attack_status"),
						Localization.Get("Penetration_status"),
						Localization.Get("CriticalHit_status"),
						Localization.Get("Accuracy_status"));
				
				// Format slots 4-6 append the rates to penetration, critical and accuracy, while
				// attack power has no rate.
				weaponStat.text = string.Format("{0}\n{1}({4:F}%)\n{2}({5:F}%)\n{3}({6:F}%)", 
						actor.attackPower, actor.penetration, actor.critical, actor.accuracy, values[0], values[1], values[2]);
				

				values[0] = GetRate(armorFuncs[0], actor.defence);
				values[1] = GetRate(armorFuncs[1], actor.criticalDefence);
				values[2] = GetRate(armorFuncs[2], actor.evasion);
				
				armorTitle.text = string.Format("{0}\n{1}\n{2}\n{3}",
						Localization.Get("HP_status"),
						Localization.Get("Defense_status"),
						Localization.Get("CriticalDef_status"),
						Localization.Get("Evasion_status"));
				
				armorStat.text = string.Format("{0}\n{1}({4:F}%)\n{2}({5:F}%)\n{3}({6:F}%)", 
						actor.hp, actor.defence, actor.criticalDefence, actor.evasion, values[0], values[1], values[2]);
			}
        }
    }
	
	float GetRate(LuaFunction function, float stat)
	{
		float result = 0.0f;
		if(function != null)
		{
			object[] value = function.Call(stat);
			if(value != null && value.Length > 0)
			{
				// The value is parsed from its string form, so any numeric type Lua returns works;
				// if parsing fails, TryParse leaves result at 0.
				float.TryParse(value[0].ToString(), out result);
			}
		}	
		
		return result;
	}
	
	/// <summary>
	/// Works like GetRate, but passes the whole actor to Lua instead of one stat value.
	/// </summary>
	float GetStat(LuaFunction function, ClientActor actor)
	{
		float result = 0.0f;
		if(function != null)
		{
			object[] value = function.Call(actor);
			if(value != null && value.Length > 0)
			{
				float.TryParse(value[0].ToString(), out result);
			}
		}	
		
		return result;
	}

    public void OnHelpMessage()
    {
        Utility.ShowMessageBox(Localization.Get("help_notice"), Localization.Get("help_notice_combat_power_message1"));
    }
}
