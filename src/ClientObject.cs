/*
 * Loads a Lua chunk from the Object/ resource folder, keeps the enter, exit and update functions
 * it returns, and forwards Enter, Exit and Update to them. Initialize must run first; until it
 * succeeds every hook is null and the forwarding methods do nothing. Setup errors are logged,
 * while errors raised inside the hooks are discarded.
 */
using UnityEngine;
using NLua;

public class ClientObject
{
    int _id;
    string name;
    LuaFunction enter;
    LuaFunction exit;
    LuaFunction update;

    public ClientObject()
    {
    }

    public int id
    {
        get { return _id; }
    }

    public void Initialize(ClientActor owner, string script, int objectId)
    {
        try
        {
            Lua lua = LuaSystem.GetClientLua();
            // The chunk must return at least four values; a shorter result throws and is
            // logged, leaving the hooks null and id zero.
            object[] result = lua.DoString(ResourceSystem.GetLua("Object/" + script), "chunk");
            // The first returned function is run once with the owner and this object and is not
            // kept.
            LuaFunction initialize = (LuaFunction)result[0];
            enter = (LuaFunction)result[1];
            exit = (LuaFunction)result[2];
            update = (LuaFunction)result[3];

            initialize.Call(owner, this);

            // Id and name are assigned only after the initializer returns, so a throw inside it
            // also leaves them unset.
            _id = objectId;
            name = script;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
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
                    // The array is passed as one argument followed by the number 0, not spread
                    // into separate Lua arguments.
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
}
