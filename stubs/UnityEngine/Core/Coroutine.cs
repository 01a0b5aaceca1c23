// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, CustomYieldInstruction (headless).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Yielding one is yielding a nested IEnumerator: it is stepped each frame while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeTime;
		int steppedFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (done || steppedFrame == Time.frameCount)
					return false;
				if (waitingFor is Coroutine c)
					return c.done;
				if (waitingFor is WaitForSeconds)
					return Time.time >= resumeTime;
				return true;
			}
		}

		// Runs the routine up to its next yield (nested enumerators first), then records what it waits for.
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done)
					return;
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = yielded;
				if (yielded is WaitForSeconds wait)
					resumeTime = Time.time + wait.seconds;
				return;
			}
			Stop();
		}

		internal void Stop()
		{
			done = true;
			World.coroutines.Remove(this);
		}
	}
}
