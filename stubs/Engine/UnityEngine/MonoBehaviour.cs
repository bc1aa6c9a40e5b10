// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal EngineHost.Messages messages;
		internal bool awoken, started, live;
		internal bool shallow;	// placeholders stopped at the depth bound: its blank fields are filled when it wakes
		internal List<Coroutine> routines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!go.Live())
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				// On an inactive object this stub returns a Coroutine that is already done, while
				// Unity logs the error and returns null.
				return new Coroutine(this, routine) { done = true };
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			if (routines == null) return;
			foreach (Coroutine c in routines.ToArray()) c.Stop();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;

		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-4f; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public virtual bool isDone { get { return done; } }
		/// <summary>
		/// Progress here is only 0 or 1 and jumps when the operation is done, while Unity reports
		/// fractional progress as the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Routine, Custom, Async }

		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		Wait wait;
		double until;
		object awaited;
		Coroutine waiter;	// the coroutine waiting for this one to finish
		bool nested;		// run for a yielded IEnumerator: stops with its waiter
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			(owner.routines ?? (owner.routines = new List<Coroutine>())).Add(c);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			owner.routines?.Remove(this);
			if (wait == Wait.Routine && awaited is Coroutine c && c.nested) c.Stop();
		}

		void Step()
		{
			while (!done)
			{
				frame = Time.frameCount;
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.Report(e);
					more = false;
				}
				if (done) return;
				if (!more)
				{
					Finish();
					return;
				}
				object y = routine.Current;
				awaited = y;
				wait = Wait.Frame;
				if (y is WaitForSeconds s)
				{
					wait = Wait.Seconds;
					until = Time.now + s.seconds;
				}
				else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
				else if (y is WaitForFixedUpdate) wait = Wait.FixedUpdate;
				else if (y is AsyncOperation) wait = Wait.Async;
				else if (y is CustomYieldInstruction) wait = Wait.Custom;
				else if (y is IEnumerator || y is Coroutine)
				{
					Coroutine c = y as Coroutine;
					if (c == null)
					{
						c = Start(owner, (IEnumerator)y);
						c.nested = true;
					}
					if (c.done) continue;
					awaited = c;
					wait = Wait.Routine;
					if (c.waiter == null) c.waiter = this;
				}
				return;
			}
		}

		void Finish()
		{
			done = true;
			owner.routines?.Remove(this);
			Coroutine w = waiter;
			if (w != null && !w.done && w.awaited == this) w.Step();
		}

		// Resumes after Update (phase Frame), at the end of the frame or after FixedUpdate when its wait is over.
		internal bool Resume(int phase)
		{
			if (done) return false;
			switch (wait)
			{
				case Wait.EndOfFrame: if (phase != 1) return false; break;
				case Wait.FixedUpdate: if (phase != 2 || frame == Time.frameCount) return false; break;
				default:
					if (phase != 0 || frame == Time.frameCount || !Ready()) return false;
					break;
			}
			Step();
			return true;
		}

		bool Ready()
		{
			switch (wait)
			{
				case Wait.Seconds: return Time.now >= until - 1e-4;
				case Wait.Routine: return ((Coroutine)awaited).done;
				case Wait.Custom: return !((CustomYieldInstruction)awaited).keepWaiting;
				case Wait.Async: return ((AsyncOperation)awaited).isDone;
				default: return true;
			}
		}
	}
}
