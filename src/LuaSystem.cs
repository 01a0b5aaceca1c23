/*
 * Builds two NLua states on demand, one for the server and one for the client, each by running a
 * fixed sequence of Lua scripts taken from ResourceSystem and then setting the SERVER and CLIENT
 * globals. A separate static dictionary stores named chunk strings. Ability stats come from
 * calling a global Lua function named Ability_ plus the id and copying the table it returns into
 * an array. Consumables run a lowercased consumable_ function on the client state. GetAbilityStats
 * and ApplyConsumable read the static fields directly, so the matching Get...Lua call must have
 * built the state first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NLua;

public class LuaSystem
{
	#region value chunk method

	private static Dictionary<string, string> chunkTotalValue = new Dictionary<string, string>();

	public static void AddChunkValue(string a_name, string a_value)
	{
		// Dictionary.Add throws ArgumentException if the name is already present, so each name can
		// be added once.
		chunkTotalValue.Add(a_name, a_value);
	}

	public static string GetChunkValue(string a_name)
	{
		string chunkData = null;
		// TryGetValue leaves chunkData null when the name is missing, so callers get null instead
		// of an exception.
		chunkTotalValue.TryGetValue(a_name, out chunkData);
		return chunkData;
	}

	#endregion

	private static Lua clientLua;
	private static Lua serverLua;

	public LuaSystem()
	{

	}

	#region server lua
	public static Lua GetServerLua()
	{
		// Built lazily on first use; a later call returns the same state, or builds it again if it failed.
		if (serverLua == null)
		{
			try
			{
				serverLua = new Lua();
				// All scripts run in one shared state, in this order, so a later script can use
				// globals defined by an earlier one.
				serverLua.DoString(ResourceSystem.GetLua("InitializeUnity"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("InitializeServer"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Server"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Release"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Formula"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Function"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Skill"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Ability"), "chunk");
				serverLua.DoString(ResourceSystem.GetLua("Consumable"), "chunk");
				// The flags are assigned after every script has run, so code executing at load
				// time sees SERVER and CLIENT as nil.
				serverLua["SERVER"] = true;
				serverLua["CLIENT"] = false;
			}
			catch (Exception e) { Debug.LogException(e); serverLua = null; }
		}
		return serverLua;
	}

	public static void SetServerLua(object gameTarget)
	{
		Lua lua = GetServerLua();
		// Replaces the Game global on each call, so scripts see only the most recent target.
		lua["Game"] = gameTarget;
	}
	#endregion

	#region client lua
	public static Lua GetClientLua()
	{
		if (clientLua == null)
		{
			try
			{
				clientLua = new Lua();
				clientLua.DoString(ResourceSystem.GetLua("InitializeUnity"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("InitializeClient"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Client"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Release"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Formula"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Function"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Skill"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Consumable"), "chunk");
				clientLua.DoString(ResourceSystem.GetLua("Ability"), "chunk");
				clientLua["SERVER"] = false;
				clientLua["CLIENT"] = true;
			}
			catch (Exception e) { Debug.LogException(e); clientLua = null; }
		}
		return clientLua;
	}

	public static object[] GetAbilityStats(ClientActor actor, int id, int level, int grade)
	{
		// For id 12 this looks up Ability_12. If no such global function exists, lf is null and
		// the method returns null.
		LuaFunction lf = clientLua.GetFunction("Ability_" + id);

		if (lf != null)
		{
			object[] returnValues = lf.Call(actor, level, grade);
			if (returnValues != null && returnValues.Length > 0)
			{
				LuaTable table = (LuaTable)returnValues[0];

				if (table != null)
				{
					// Values are read at integer keys 0 through count minus one. A table with 3
					// values is read at keys 0, 1 and 2.
					object[] stats = new object[table.Values.Count];
					for (int i = 0; i < stats.Length; i++)
					{
						stats[i] = table[i];
					}
					return stats;
				}
			}
		}
		return null;
	}

	public static object[] GetAbilityStats(ServerActor actor, int id, int level, int grade)
	{
		// Same lookup and copy as the client overload, but on the server state.
		LuaFunction lf = serverLua.GetFunction("Ability_" + id);

		if (lf != null)
		{
			object[] returnValues = lf.Call(actor, level, grade);
			if (returnValues != null && returnValues.Length > 0)
			{
				LuaTable table = (LuaTable)returnValues[0];
				if (table != null)
				{
					object[] stats = new object[table.Values.Count];
					for (int i = 0; i < stats.Length; i++)
					{
						stats[i] = table[i];
					}
					return stats;
				}
			}
		}
		return null;
	}

	public static void ApplyConsumable(ConsumableType consumableType, ClientActor clientActor, ServerActor serverActor)
	{
		if (clientLua != null)
		{
			// The enum name is lowercased, so a member named Potion looks up consumable_potion.
			LuaFunction lf = clientLua.GetFunction("consumable_" + consumableType.ToString().ToLower());

			if (lf != null)
			{
				// Both calls share one try, so an exception in the client call also skips the
				// server call.
				try
				{
					// Either actor may be null; when both are given, the same function runs once
					// for each, client first.
					if (clientActor != null)
					{
						lf.Call(clientActor);
					}

					if (serverActor != null)
					{
						lf.Call(serverActor);
					}
				}
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
	#endregion

}
