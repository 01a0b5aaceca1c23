using System;
using NLua;

/// <summary>
/// Client twin of ServerEffect: runs the same Effect/&lt;name&gt; script in the client Lua state.
/// </summary>
public class ClientEffect
{
	EffectData data;

	public ClientActor caster;
	public ClientActor target;

	LuaFunction enter;
	LuaFunction exit;
	LuaFunction update;
	LuaFunction reapply;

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

	public bool isVisible
	{
		get { return this.data.isVisible; }
	}

	/// <summary>
	/// The share of the duration still left, 1 for an effect that never expires.
	/// </summary>
	public float progress
	{
		get
		{
			if (this.durationTime > float.Epsilon)
				return Math.Max(0f, 1f - this.elapsedTime / this.durationTime);

			return 1f;
		}
	}

	public void Initialize(ClientActor caster, ClientActor target, EffectData effectData)
	{
		// Set first so that the effect is named even if its script fails.
		this.caster = caster;
		this.target = target;
		this.data = effectData;

		try
		{
			// The effect script must return initialize, enter, exit, update and reapply in this
			// order.
			object[] results = LuaSystem.GetClientLua().DoString(ResourceSystem.GetLua("Effect/" + effectData.name), "chunk");
			LuaFunction initialize = (LuaFunction)results[0];
			this.enter = (LuaFunction)results[1];
			this.exit = (LuaFunction)results[2];
			this.update = (LuaFunction)results[3];
			this.reapply = (LuaFunction)results[4];

			initialize.Call(caster, target, this);
		}
		catch (Exception)
		{
		}
	}

	public void Enter(params object[] parameters)
	{
		Call(this.enter, parameters);
	}

	public void Exit()
	{
		if (this.exit != null)
		{
			try
			{
				this.exit.Call();
			}
			catch (Exception)
			{
			}
		}
	}

	public void Update(float deltaTime)
	{
		// A duration of 0 or less means the effect never expires on its own.
		if (this.durationTime > float.Epsilon)
		{
			this.elapsedTime += deltaTime;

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
			catch (Exception)
			{
			}
		}
	}

	public void Reapply(params object[] parameters)
	{
		Call(this.reapply, parameters);
	}

	/// <summary>
	/// With no parameters the hook is called with no arguments, otherwise with (parameters, 0).
	/// </summary>
	private void Call(LuaFunction function, object[] parameters)
	{
		if (function == null)
			return;

		try
		{
			if (parameters == null || parameters.Length == 0)
				function.Call();
			else
				function.Call(parameters, 0);
		}
		catch (Exception)
		{
		}
	}
}
