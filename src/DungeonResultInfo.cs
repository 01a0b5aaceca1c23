/*
 * Holds a damage total, an HP score, a time and a monster kill count, and Clear resets all four to
 * zero.
 */
using UnityEngine;

public class DungeonResultInfo
{
    public int totalDamage;
    public float hpScore;
    public float time;
    public int monsterKill;
    
    public DungeonResultInfo()
    {
    }

    public void Clear()
    {
        totalDamage = 0;
        time = 0;
        monsterKill = 0;
        hpScore = 0;
    }
}
