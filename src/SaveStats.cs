/*
 * Keeps three stat snapshots (base, effect and ability) for each actor remoteId, copied from a
 * ServerActor. Later it writes them back to that ServerActor and to the ClientActor the local game
 * holds for the same id. Save and load do nothing until SetLocalGame has been given a game, and
 * setting a game clears every snapshot. Cleared CharacterStats objects go to a pool and are reused
 * by later saves instead of new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SaveStats
{
	static LocalGame localGame = null;
	/// <summary>
	/// Three slots per remoteId, indexed by the StatsType cast to int, so each type used must map
	/// into 0..2.
	/// </summary>
	static Dictionary<int, CharacterStats[]> actorStats = new Dictionary<int, CharacterStats[]>();
	/// <summary>
	/// Pool of released CharacterStats; entries keep stale values, but Save overwrites the seven
	/// fields it copies before a slot is read.
	/// </summary>
	static Queue<CharacterStats> statsQueue = new Queue<CharacterStats>();

	/// <summary>
	/// Passing null turns off save and load; the snapshots are cleared either way.
	/// </summary>
	public static void SetLocalGame(LocalGame game) {
		localGame = game;

		ActorStatsClear();
	}

	public static void ActorStatsClear() {
		// Only the objects are pooled; the arrays are dropped along with the dictionary entries.
		foreach (CharacterStats[] stats in actorStats.Values) {
			for (int i = 0; i < stats.Length; i++) {
				if (stats[i] != null) {
					statsQueue.Enqueue(stats[i]);
				}
			}
		}
		actorStats.Clear();
	}

	/// <summary>
	/// Copies all three snapshots; LoadAll restores them in the same order.
	/// </summary>
	public static void SaveAll(ServerActor serverActor) {
		SaveBase(serverActor);
		SaveEffect(serverActor);
		SaveAbility(serverActor);
	}

	public static void SaveBase(ServerActor serverActor) {
		if (localGame != null && serverActor != null) {
			Save(StatsType.Base, serverActor);
		}
	}

	public static void SaveEffect(ServerActor serverActor) {
		if (localGame !=null && serverActor != null) {
			Save(StatsType.Effect, serverActor);
		}
	}

	public static void SaveAbility(ServerActor serverActor) {
		if (localGame !=null && serverActor != null) {
			Save(StatsType.Ability, serverActor);
		}
	}

	static void Save(StatsType type, ServerActor serverActor) {
		CharacterStats[] stats = null;
		// The first save for a remoteId creates its array with all three slots empty.
		if (actorStats.TryGetValue(serverActor.remoteId, out stats) == false) {
			stats = new CharacterStats[3];
			actorStats.Add(serverActor.remoteId, stats);
		}

		int index = (int)type;
		// A filled slot is overwritten in place, so saving twice keeps one object holding the
		// latest values.
		if (stats[index] == null) {
			if (statsQueue.Count > 0) {
				stats[index] = statsQueue.Dequeue();
			}
			else {
				stats[index] = new CharacterStats();
			}
		}

		switch (type) {
		case StatsType.Base : {
				stats[index].attackPower = serverActor.attackPowerBase;
				stats[index].accuracy = serverActor.accuracyBase;
				stats[index].evasion = serverActor.evasionBase;
				stats[index].penetration = serverActor.penetrationBase;
				stats[index].defence = serverActor.defenceBase;
				stats[index].critical = serverActor.criticalBase;
				stats[index].criticalDefence = serverActor.criticalDefenceBase;
			}
			break;
		case StatsType.Effect : {
				stats[index].attackPower = serverActor.attackPowerEffect;
				stats[index].accuracy = serverActor.accuracyEffect;
				stats[index].evasion = serverActor.evasionEffect;
				stats[index].penetration = serverActor.penetrationEffect;
				stats[index].defence = serverActor.defenceEffect;
				stats[index].critical = serverActor.criticalEffect;
				stats[index].criticalDefence = serverActor.criticalDefenceEffect;
			}
			break;
		case StatsType.Ability : {
				stats[index].attackPower = serverActor.attackPowerAbility;
				stats[index].accuracy = serverActor.accuracyAbility;
				stats[index].evasion = serverActor.evasionAbility;
				stats[index].penetration = serverActor.penetrationAbility;
				stats[index].defence = serverActor.defenceAbility;
				stats[index].critical = serverActor.criticalAbility;
				stats[index].criticalDefence = serverActor.criticalDefenceAbility;
			}
			break;
		}
	}

	public static void LoadAll(ServerActor serverActor) {
		LoadBase(serverActor);
		LoadEffect(serverActor);
		LoadAbility(serverActor);
	}

	public static void LoadBase(ServerActor serverActor) {
		if (localGame !=null && serverActor != null) {
			Load(StatsType.Base, serverActor);
		}
	}

	public static void LoadEffect(ServerActor serverActor) {
		if (localGame !=null && serverActor != null) {
			Load(StatsType.Effect, serverActor);
		}
	}

	public static void LoadAbility(ServerActor serverActor) {
		if (localGame !=null && serverActor != null) {
			Load(StatsType.Ability, serverActor);
		}
	}

	/// <summary>
	/// Example: after only SaveBase for remoteId 7, LoadBase updates actor 7, while LoadEffect
	/// finds an empty slot and does nothing. Snapshots are not removed by loading, so the same one
	/// can be loaded again.
	/// </summary>
	static void Load(StatsType type, ServerActor serverActor) {
		CharacterStats[] stats = null;
		if (actorStats.TryGetValue(serverActor.remoteId, out stats)) {
			int index = (int)type;
			if (stats[index] != null) {
				// The client actor may be missing; the server actor is always updated once the
				// slot is filled.
				ClientActor clientActor = localGame.GetClientActor(serverActor.remoteId);
				switch (type) {
				case StatsType.Base : {
						if (clientActor != null) {
							clientActor.UpdateBaseStats(stats[index]);
						}
						serverActor.UpdateBaseStats(stats[index]);
					}
					break;
				case StatsType.Effect : {
						if (clientActor != null) {
							clientActor.UpdateEffectStats(stats[index]);
						}
						serverActor.UpdateEffectStats(stats[index]);
					}
					break;
				case StatsType.Ability : {
						if (clientActor != null) {
							clientActor.UpdateAbilityStats(stats[index]);
						}
						serverActor.UpdateAbilityStats(stats[index]);
					}
					break;
				}
			}
		}
	}
}
