/*
 * Static helpers that read an actor's ability by id and pass its id, level and grade to
 * LuaSystem.GetAbilityStats, with overloads for client and server actors. The client versions call
 * GetClientLua first, and the server version calls GetServerLua.
 */
using UnityEngine;

public static class PassiveSkill
{
    public static object[] GetAbilityStats(ClientActor actor, int id, int increaseLevel, int increaseGrade)
    {
        // Level 1 and grade 1 are used when the actor lacks the ability, so this overload still
        // reaches the Lua call.
        int level = 1, grade = 1;
        
        AbilityStats stats = actor.GetAbility(id);
        if (stats != null)
        {
            // Increments are added and clamped between 0 and the global maxima; with a maximum of
            // 5, level 4 plus 3 gives 5, and level 1 minus 2 gives 0.
            level = Mathf.Clamp(stats.level + increaseLevel, 0, GlobalValues.maxAbilityValueLevel);
            grade = Mathf.Clamp(stats.grade + increaseGrade, 0, GlobalValues.maxAbilityValueGrade);
        }
        
        LuaSystem.GetClientLua();
        return LuaSystem.GetAbilityStats(actor, id, level, grade);
    }

    public static object[] GetAbilityStats(ClientActor actor, int id)
    {
        AbilityStats stats = actor.GetAbility(id);
        if(stats != null)
        {
            LuaSystem.GetClientLua();
            return LuaSystem.GetAbilityStats(actor, stats.id, stats.level, stats.grade);
        }

        // Without the ability this overload returns null instead of using defaults.
        return null;
    }

    public static object[] GetAbilityStats(ServerActor actor, int id)
    {
        AbilityStats stats = actor.GetAbility(id);
        if(stats != null)
        {
            LuaSystem.GetServerLua();
            return LuaSystem.GetAbilityStats(actor, stats.id, stats.level, stats.grade);
        }

        return null;
    }

    public static bool IsExist(ClientActor actor, int id)
    {
        return actor.GetAbility(id) != null;
    }

    public static bool IsExist(ServerActor actor, int id)
    {
        return actor.GetAbility(id) != null;
    }

    public static int GetLevel(ClientActor actor, int id)
    {
        return actor.GetAbilityLevel(id);
    }

    public static int GetLevel(ServerActor actor, int id)
    {
        return actor.GetAbilityLevel(id);
    }

    public static int GetGrade(ClientActor actor, int id)
    {
        return actor.GetAbilityGrade(id);
    }

    public static int GetGrade(ServerActor actor, int id)
    {
        return actor.GetAbilityGrade(id);
    }

    public static bool IsExist(int id)
    {
        return false;
    }

    public static int GetLevel(int id)
    {
        return -1;
    }

    public static int GetGrade(int id)
    {
        return -1;
    }
}
