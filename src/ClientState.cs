/*
 * Wraps one Lua state script. Initialize runs the chunk and keeps the six functions that follow
 * its initializer, and each public method forwards to one of them. Calls made before a successful
 * Initialize, or for a hook the script left nil, do nothing, and any exception from a hook is
 * swallowed without logging.
 */
using UnityEngine;
using NLua;

public class ClientState
{
    public string name;

    LuaFunction initSkill;
    LuaFunction enter;
    LuaFunction exit;
    LuaFunction update;
    LuaFunction onAnimationEvent;
    LuaFunction onTakeDamage;

    public ClientState()
    {
    }

    public void Initialize(ClientActor owner, string key, string script)
    {
        try
        {
            Lua lua = LuaSystem.GetClientLua();
            // Unlike ClientObject, the script path is used as given, and the chunk must return
            // seven values.
            object[] result = lua.DoString(ResourceSystem.GetLua(script), "chunk");
            LuaFunction initialize = (LuaFunction)result[0];
            initSkill = (LuaFunction)result[1];
            enter = (LuaFunction)result[2];
            exit = (LuaFunction)result[3];
            update = (LuaFunction)result[4];
            onAnimationEvent = (LuaFunction)result[5];
            onTakeDamage = (LuaFunction)result[6];

            // The initializer receives only the owner, not this state.
            initialize.Call(owner);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        // The key is stored even when setup failed, so the state still carries its name but has
        // null hooks.
        name = key;
    }

    public void InitSkill(ClientSkill skill)
    {
        try
        {
            if(initSkill != null)
            {
                // The null check sits inside the try here; either way a missing hook is a no-op.
                initSkill.Call(skill);
            }
        }   
        catch (System.Exception)
        {
        }
    }

    public void Enter(params object[] parameters)
    {
        if(enter != null)
        {
            try
            {
                if(parameters == null || parameters.Length == 0)
                {
                    enter.Call();
                }
                else
                {
                    // The parameters array is passed as a single Lua argument, followed by the
                    // number 0.
                    enter.Call(parameters, 0);
                }
            }
            catch(System.Exception)
            {
            }
        }
    }

    public void Exit()
    {
        if(exit != null)
        {
            try
            {
                exit.Call();
            }
            catch(System.Exception)
            {
            }
        }
    }

    public void Update(float deltaTime)
    {
        if(update != null)
        {
            try
            {
                update.Call(deltaTime);
            }
            catch(System.Exception)
            {
            }
        }
    }

    public void OnAnimationEvent(int frame)
    {
        if(onAnimationEvent != null)
        {
            try
            {
                onAnimationEvent.Call(frame);
            }
            catch(System.Exception)
            {
            }
        }
    }

    public void OnTakeDamage(DamageType damageType, int amount)
    {
        if(onTakeDamage != null)
        {
            try
            {
                onTakeDamage.Call(damageType, amount);
            }
            catch(System.Exception)
            {
            }
        }
    }
}
