/*
 * Keeps named ClientState objects for one actor and switches between them. ChangeState only
 * records a pending state and its parameters; the next Update first runs the current state's
 * update, then exits it and enters the pending one. ChangeStateForce and Clear act at once and
 * exit the current state immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClientStateMachine
{
    ClientActor owner;

    Dictionary<string, ClientState> stateList = new Dictionary<string, ClientState>();

    ClientState nextState = null;
    object[] nextParameters;

    public ClientState currentState = null;

    public ClientStateMachine(ClientActor actor)
    {
        owner = actor;
    }

    public bool hasNextState
    {
        get { return nextState != null; }
    }

    public ClientState RegisterState(string key, string script)
    {
        ClientState state;
        
        // Registering an existing key returns the stored state and ignores the new script.
        if(!stateList.TryGetValue(key, out state))
        {
            state = new ClientState();
            state.Initialize(owner, key, script);
            stateList.Add(key, state);
        }

        return state;
    }

    public void UnregisterState(string key)
    {
        // Removing a key does not touch the current or pending state, which keep running.
        stateList.Remove(key);
    }

    public bool ContainsState(string key)
    {
        return stateList.ContainsKey(key);
    }

    public void ChangeState(string key, params object[] parameters)
    {
        // Requests are dropped while hp is 0, but ChangeStateForce has no such check. Repeated
        // requests before Update overwrite each other, so the last one wins.
        if (owner.hp == 0)
            return;

        if(stateList.ContainsKey(key))
        {
            nextState = stateList[key];
            nextParameters = parameters;
        }
    }

    public void ChangeStateForce(string key, params object[] parameters)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        nextState = null;
        nextParameters = null;

        // On an unknown key TryGetValue writes null, leaving no current state and nothing entered.
        if(stateList.TryGetValue(key, out currentState))
        {
            currentState.Enter(parameters);
        }
    }

    public void Update(float deltaTime)
    {
        if (currentState != null)
        {
            // The outgoing state updates once more in the frame in which it is replaced.
            currentState.Update(deltaTime);
        }

        if (nextState != null)
        {
            if (currentState != null)
            {
                currentState.Exit();
            }

            currentState = nextState;
            nextState = null;

            currentState.Enter(nextParameters);
        }
    }

    public void OnAnimationEvent(int frame)
    {
        if(currentState != null)
        {
            currentState.OnAnimationEvent(frame);
        }
    }

    public void OnTakeDamage(DamageType damageType, int amount)
    {
        if(currentState != null)
        {
            currentState.OnTakeDamage(damageType, amount);
        }
    }

    public void Clear()
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        stateList.Clear();
        nextState = null;
        nextParameters = null;
        currentState = null;
    }
}
