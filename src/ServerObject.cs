/*
 * Runs a script-driven object owned by an actor, loaded from "Object/" plus the script name, whose
 * chunk returns initialize, enter, exit and update functions. Initialize receives the owner and
 * this object. The id and name are set before the script runs, and a load failure is logged,
 * leaving the later hooks null, which each hook method checks.
 */
using System;
using NLua;

public class ServerObject 
{
    int _id;
    public string name;

	LuaFunction enter;
	LuaFunction exit;
	LuaFunction update;

    public int id
    {
        get { return this._id; }
    }

	public void Initialize(Lua lua, ServerActor owner, string script, int objectId)
	{
        this._id = objectId;
        this.name = script;

        try
        {
		    object[] results = lua.DoString(ResourceSystem.GetLua("Object/" + script), "chunk");
		    LuaFunction initialize = (LuaFunction)results[0];
		    this.enter = (LuaFunction)results[1];
		    this.exit = (LuaFunction)results[2];
		    this.update = (LuaFunction)results[3];

		    initialize.Call(owner, this);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
	}

	/// <summary>
	/// Passes no arguments when none are given; otherwise passes the parameters array followed by
	/// 0, as ServerEffect.Enter does.
	/// </summary>
	public void Enter(params object[] parameters)
	{
		if (this.enter != null)
		{
            try
            {
                if (parameters == null || parameters.Length == 0)
                {
                    this.enter.Call();
                }
                else
                {
                    this.enter.Call(parameters, 0);
                }
            }
            catch (Exception e)
            {
            }
		}
	}

	public void Exit()
	{
		if (this.exit != null)
		{
            try
            {
			    this.exit.Call();
            }
            catch (Exception e)
            {
            }
		}
	}

	/// <summary>
	/// Unlike ServerEffect, no duration is tracked; each tick only forwards deltaTime to the
	/// script.
	/// </summary>
	public void Update(float deltaTime)
	{
		if (this.update != null)
		{
            try
            {
			    this.update.Call(deltaTime);
            }
            catch (Exception e)
            {
            }
		}
	}
}
