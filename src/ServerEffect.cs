/*
 * Runs one named effect on an actor through a Lua script loaded from "Effect/" plus the effect
 * name, which returns initialize, enter, exit, update and reapply functions.
 * ServerActor.AttachEffect creates it and calls Initialize then Enter, and calls Reapply when the
 * same name is attached again. The actor ticks Update and calls Exit on removal. A positive
 * durationTime makes the effect remove itself from its target once that time has passed.
 */
using System;
using NLua;

public class ServerEffect
{
    EffectData data;

    public ServerActor caster;
    public ServerActor target;

	LuaFunction enter;
	LuaFunction exit;
	LuaFunction update;
    LuaFunction reapply;

    /// <summary>
    /// elapsedTime grows only while durationTime is positive; a duration of 0 keeps the effect
    /// until something detaches it.
    /// </summary>
    public float elapsedTime;
    public float durationTime;

    public int count;

    public int id
    {
        get { return this.data.id; }
    }

    public string name
    {
        get { return this.data.name; }
    }

    public EffectType type
    {
        get { return this.data.type; }
    }

	public void Initialize(Lua lua, ServerActor caster, ServerActor target, EffectData effectData)
	{
        // Set first so that the effect is named even while its script initializes or if it fails.
        this.caster = caster;
        this.target = target;
        this.data = effectData;

        try
        {
		    // The chunk must return five functions in this order. A failure is logged and leaves
		    // the later hooks null, which Enter, Exit, Update and Reapply each check.
		    object[] results = lua.DoString(ResourceSystem.GetLua("Effect/" + effectData.name), "chunk");
		    LuaFunction initialize = (LuaFunction)results[0];
		    this.enter = (LuaFunction)results[1];
		    this.exit = (LuaFunction)results[2];
		    this.update = (LuaFunction)results[3];
            this.reapply = (LuaFunction)results[4];

		    initialize.Call(caster, target, this);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
	}

	public void Enter(params object[] parameters)
	{
		if (this.enter != null)
		{
            try
            {
                // With no parameters the hook is called without arguments; otherwise it receives
                // the parameters array followed by 0.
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

	public void Update(float deltaTime)
	{
        if (this.durationTime > float.Epsilon)
        {
            this.elapsedTime += deltaTime;

            // Example: with durationTime 3, the effect expires on the first tick where elapsedTime
            // passes 3. The target then runs Exit and drops it, and the script update is skipped
            // for that tick.
            if (this.elapsedTime > this.durationTime)
            {
                this.target.DetachEffect(this.data.name);
                return;
            }
        }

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

    /// <summary>
    /// Same argument handling as Enter; called instead of creating a second instance.
    /// </summary>
    public void Reapply(params object[] parameters)
    {
		if (this.reapply != null)
		{
            try
            {
                if (parameters == null || parameters.Length == 0)
                {
                    this.reapply.Call();
                }
                else
                {
                    this.reapply.Call(parameters, 0);
                }
            }
            catch (Exception e)
            {
            }
		}
    }
}
