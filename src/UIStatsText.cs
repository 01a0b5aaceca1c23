/*
 * Builds three parallel newline-separated text columns for a stat panel: stat names, current
 * values and next values. Setup fills eight fixed StatsInfo rows from two CharacterStats and
 * orders them weapon-first or armor-first. It then sorts rows that have a positive next value to
 * the top and writes at most four visible rows into the StringBuilders. SetupLevelUp computes both
 * stat sets from the equipped gear and then calls Setup. The infos array, list and builders are
 * reused, so the Get methods only reflect the latest Setup call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIStatsText
{
    /// <summary>
    /// One display row, holding a localization key, a sort index set by AddList, and a current and
    /// next value.
    /// </summary>
    public class StatsInfo
    {
        public int index;
        public string localText;
        public int currentStat;
        public int nextStat;

        public StatsInfo(string local)
        {
            localText = local;
        }

        public void Setup(int cStat, int nStat)
        {
            currentStat = cStat;
            nextStat = nStat;
        }

        public void Reset()
        {
            currentStat = 0;
            nextStat = 0;
        }
    }

    /// <summary>
    /// The three builders are appended in step, so line n of each column describes the same stat.
    /// </summary>
    StringBuilder sbName = new StringBuilder();
    StringBuilder sbStatsCurrent = new StringBuilder();
    StringBuilder sbStatsNext = new StringBuilder();

    /// <summary>
    /// Rows with a positive next value sort ahead of the rest. Within each group rows go by the
    /// display index that AddList set.
    /// </summary>
    static Comparison<StatsInfo> compareRows = delegate (StatsInfo s1, StatsInfo s2)
    {
        if (s1.nextStat > 0 && s2.nextStat <= 0)
            return -1;
        if (s2.nextStat > 0 && s1.nextStat <= 0)
            return 1;

        return s1.index.CompareTo(s2.index);
    };

    /// <summary>
    /// Stands in when Setup receives no next stats, so the next-value reads below need no null
    /// checks.
    /// </summary>
    CharacterStats blankStat = new CharacterStats();
    List<StatsInfo> list = new List<StatsInfo>();
    /// <summary>
    /// Indexes 0-3 hold the attack-side stats and 4-7 the defense-side stats; both Setup's value
    /// mapping and its two orderings rely on this layout.
    /// </summary>
    StatsInfo[] infos = new StatsInfo[8]
    {
        new StatsInfo("Attack_status"),
        new StatsInfo("Penetration_status"),
        new StatsInfo("CriticalHit_status"),
        new StatsInfo("Accuracy_status"),
        new StatsInfo("HP_status"),
        new StatsInfo("Defense_status"),
        new StatsInfo("CriticalDef_status"),
        new StatsInfo("Evasion_status"),
    };

    public void SetupLevelUp(bool isWeapon, int currentLevel, int nextLevel)
    {
        var weapon = GameInfo.equipWeapon;
        var avatar = GameInfo.equipAvatar;
        // A new list is built from the equipped armors, so CalculateStats receives its own list
        // rather than the game-wide collection.
        var armors = new List<ArmorInfo>(GameInfo.equippedArmors);

        CharacterStats current = GameData.instance.CalculateStats(currentLevel, weapon, avatar, armors);
        CharacterStats next = null;
        // At max level no next stats are computed, and Setup then falls back to blankStat.
        if (currentLevel < GlobalValues.characterMaxLevel)
            next = GameData.instance.CalculateStats(nextLevel, weapon, avatar, armors);

        Setup(isWeapon, current, next);
    }

    public void Setup(bool isWeapon, CharacterStats current, CharacterStats next = null)
    {
        // Without this reset, text and rows from the previous call would accumulate.
        Reset();

        if (next == null)
            next = blankStat;

        infos[0].Setup(current.attackPower, next.attackPower);
        infos[1].Setup(current.penetration, next.penetration);
        infos[2].Setup(current.critical, next.critical);
        infos[3].Setup(current.accuracy, next.accuracy);
        infos[4].Setup(current.hp, next.hp);
        infos[5].Setup(current.defence, next.defence);
        infos[6].Setup(current.criticalDefence, next.criticalDefence);
        infos[7].Setup(current.evasion, next.evasion);

        // The weapon view gives attack stats indexes 0-3, and the other view gives HP, defense,
        // critical defense and evasion indexes 0-3. The index only decides order within the
        // positive-next and non-positive groups.
        if (isWeapon)
        {
            AddList(0, infos[0]);
            AddList(1, infos[1]);
            AddList(2, infos[2]);
            AddList(3, infos[3]);
            AddList(4, infos[4]);
            AddList(5, infos[5]);
            AddList(6, infos[6]);
            AddList(7, infos[7]);
        }
        else
        {
            AddList(0, infos[4]);
            AddList(1, infos[5]);
            AddList(2, infos[6]);
            AddList(3, infos[7]);
            AddList(4, infos[0]);
            AddList(5, infos[1]);
            AddList(6, infos[2]);
            AddList(7, infos[3]);
        }

        // Example: in the armor view with only attack's next value at 5, the attack row (index 4)
        // sorts first, followed by HP (index 0), defense (index 1) and so on.
        list.Sort(compareRows);

        // rowCount counts the rows actually written, and AddStatText stops after four.
        int rowCount = 0;
        for (int i = 0; i < list.Count; ++i)
            AddStatText(Localization.Get(list[i].localText), list[i].currentStat, list[i].nextStat, ref rowCount);
    }

    /// <summary>
    /// Rows are stored by reference, so setting the index after adding still updates the listed
    /// row.
    /// </summary>
    void AddList(int index, StatsInfo info)
    {
        list.Add(info);
        info.index = index;
    }

    void AddStatText(string localText, int currentStat, int nextStat, ref int rowCount)
    {
        // Rows past the fourth are dropped silently, even if they have values.
        if (rowCount < 4)
        {
            // A next value of 0 shows as an empty cell, while negative next values are still
            // shown.
            var sNextStat = nextStat == 0 ? string.Empty : string.Format("▶ {0}", nextStat);
            // A row with no next value and a current value of 0 or less is skipped and does not
            // count toward the four rows.
            if (string.IsNullOrEmpty(sNextStat) && currentStat <= 0)
                return;

            sbName.Append(localText);
            sbStatsCurrent.Append(string.Format("+{0}", currentStat));
            sbStatsNext.Append(sNextStat);

            ++rowCount;
            // Separators go only between rows, so a full panel has no trailing newline, but a
            // panel with fewer than four rows ends with one.
            if (rowCount < 4)
            {
                sbName.Append("\n");
                sbStatsCurrent.Append("\n");
                sbStatsNext.Append("\n");
            }
        }
    }

    /// <summary>
    /// Each row's values are zeroed before the list is cleared, because the same infos objects are
    /// reused on the next call.
    /// </summary>
    void Reset()
    {
        sbName.Remove(0, sbName.Length);
        sbStatsCurrent.Remove(0, sbStatsCurrent.Length);
        sbStatsNext.Remove(0, sbStatsNext.Length);

        for (int i = 0; i < list.Count; ++i)
            list[i].Reset();
        list.Clear();
    }

    public string GetStatsName()
    {
        return GetBuilderString(sbName);
    }

    public string GetStatsCurrent()
    {
        return GetBuilderString(sbStatsCurrent);
    }

    public string GetStatsNext()
    {
        return GetBuilderString(sbStatsNext);
    }

    string GetBuilderString(StringBuilder builder)
    {
        return builder.ToString();
    }
}
