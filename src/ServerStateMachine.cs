/*
 * Keeps an actor's named states and switches between them. RegisterState creates each state once
 * per key. ChangeState queues a switch that takes effect at the end of the next Update, while
 * ChangeStateForce switches at once. Animation and damage events go to the current state only. On
 * each switch, player actors feed mission counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerStateMachine
{
  
    private ServerActor owner = null;
    private Dictionary<string, ServerState> stateList = new Dictionary<string, ServerState>();
    private ServerState nextState = null;
    private object[] nextParameters = null;

    public ServerState currentState = null;

    public ServerStateMachine(ServerActor actor)
    {
        owner = actor;
    }

    public bool hasNextState
    {
        get
		{
            return (nextState != null);
        }
    }

    public ServerState RegisterState(string key, string script)
    {
        ServerState state = null;

        if (!stateList.TryGetValue(key, out state))
        {
            state = new ServerState();
            state.Initialize(owner, key, script);
            stateList.Add(key, state);
        }
        return state;
    }

    public void UnregisterState(string key)
    {
        stateList.Remove(key);
    }

    public bool ContainsState(string key)
    {
        return stateList.ContainsKey(key);
    }

    /// <summary>
    /// Ignored while hp is 0. TryGetValue writes null on a miss, so an unknown key also cancels a
    /// switch already queued.
    /// </summary>
    public void ChangeState(string key, params object[] parameters)
    {
        if (owner.hp == 0)
        {
            return;
        }

        if (stateList.TryGetValue(key, out nextState))
        {
            nextParameters = parameters;
        }
    }

    /// <summary>
    /// Skips the hp check and drops any queued switch. An unknown key leaves currentState null, so
    /// later Update calls do nothing until another state is set.
    /// </summary>
    public void ChangeStateForce(string key, params object[] parameters)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        nextState = null;
        nextParameters = null;

        if (stateList.TryGetValue(key, out currentState))
        {
            currentState.Enter(parameters);
            IncreaseAchievementCount(currentState.name, nextParameters);
        }
    }

    public void Update(float deltaTime)
    {
        if (currentState != null)
        {
            currentState.Update(deltaTime);
        }

        // The switch happens after the current state's update, so the new state's update first
        // runs on the following tick.
        if (nextState != null)
        {
            if (currentState != null)
            {
                currentState.Exit();
               
            }

            currentState = nextState;
            nextState = null;
            currentState.Enter(nextParameters);
            IncreaseAchievementCount(currentState.name, nextParameters);
        }
     
    }

    public void OnAnimationEvent(int frame)
    {
        if (currentState != null)
        {
            currentState.OnAnimationEvent(frame);
        }
    }

    public void OnTakeDamage(DamageType damageType, int amount)
    {
        if (currentState != null)
        {
            currentState.OnTakeDamage(damageType, amount);
        }
    }

    /// <summary>
    /// For a player, entering a state whose name contains "counter" adds one counter attack. A
    /// state containing "block" but not "blocked", entered without parameters, adds one defence.
    /// </summary>
    void IncreaseAchievementCount(string stateName, object[] nextParameters)
    {
        if (owner != null && owner.isPlayer == true)
        {
            if (stateName.Contains("counter"))
            {
                Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.CounterAttackCount, 1);
            }
            else if (stateName.Contains("block") && 
                     stateName.Contains("blocked") == false)
            {
                if (nextParameters == null || nextParameters.Length <= 0)
                {
                    Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.DefenceCount, 1);
                }
            }
        }
    }
}
