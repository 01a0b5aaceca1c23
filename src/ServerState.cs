/*
 * Wraps one state's Lua script. Initialize runs the script once and keeps the functions it
 * returns; the other methods forward to those functions. A missing function is skipped, and a
 * script error inside a call is swallowed, so the caller sees no failure.
 */
using System;

using NLua;
using Security;


public class ServerState
{
    public string name = null;

    private LuaFunction initSkill = null;
    private LuaFunction enter = null;
    private LuaFunction exit = null;
    private LuaFunction update = null;
    private LuaFunction onAnimationEvent = null;
    private LuaFunction onTakeDamage = null;

    public ServerState()
    {
    }

    /// <summary>
    /// The chunk must return seven functions in this order: init, initSkill, enter, exit, update,
    /// onAnimationEvent and onTakeDamage. init is called once with the owner.
    /// </summary>
    public void Initialize(ServerActor owner, string key, string script)
    {
        try
        {
            Lua lua = owner.GetLua();

            // A load or cast failure is logged. Handlers assigned before the failure stay set and
            // later ones stay null.
            object[] results = lua.DoString(ResourceSystem.GetLua(script), "chunk");

            LuaFunction init = (LuaFunction)results[0];
            this.initSkill = (LuaFunction)results[1];
            this.enter = (LuaFunction)results[2];
            this.exit = (LuaFunction)results[3];
            this.update = (LuaFunction)results[4];
            this.onAnimationEvent = (LuaFunction)results[5];
            this.onTakeDamage = (LuaFunction)results[6];

            init.Call(owner);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }

        // The name is set even when loading failed, so a broken state still carries its key.
        name = key;
    }

    public void InitSkill(ServerSkill skill)
    {
        if (initSkill != null)
        {
            try
            {
                initSkill.Call(skill);
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void Enter(params object[] parameters)
    {
        if (enter != null)
        {
            try
            {
                // With no parameters enter gets no arguments. Otherwise, by C# params rules, it
                // receives the array itself and 0 as two arguments.
                if (parameters == null || parameters.Length == 0)
                {
                    enter.Call();
                }
                else
                {
                    enter.Call(parameters, 0);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void Exit()
    {
        if (exit != null)
        {
            try
            {
                exit.Call();
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void Update(float deltaTime)
    {
        if (update != null)
        {
            try
            {
                update.Call(deltaTime);
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void OnAnimationEvent(int frame)
    {
        if (onAnimationEvent != null)
        {
            try
            {
                onAnimationEvent.Call(frame);
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void OnTakeDamage(DamageType damageType, int amount)
    {
        if (onTakeDamage != null)
        {
            try
            {
                onTakeDamage.Call(damageType, amount);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
