/*
 * Holds one match's statistics: play time, winning team and a per-actor list of damage and healing
 * totals, each found by its remote id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorResult
{
	public int remoteId;

	public int damageDealt = 0; // 딜량
	public int damageTaken = 0; // 받은 피해량
	public int healingDone = 0; // 받은힐량

	public ActorResult() {}
	public ActorResult(int remoteId)
	{
		this.remoteId = remoteId;
	}
}

public class BattleResult
{
	public float playTime;
	public TeamType winningTeam;

	public List<ActorResult> actorResultList = new List<ActorResult>();

	public BattleResult() {}

	/// <summary>
	/// Linear scan that returns the first entry with a matching remoteId, or null when none
	/// matches; later duplicates are never reached.
	/// </summary>
	public ActorResult GetActorResult(int remoteId)
	{
		for (int i = 0; i < actorResultList.Count; ++i)
		{
			if (actorResultList[i].remoteId == remoteId)
			{
				return actorResultList[i];
			}
		}

		return null;
	}
}
