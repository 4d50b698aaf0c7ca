// Stand-in for the Unity engine: YieldInstruction, WaitForSeconds, Coroutine and the coroutine runner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// <summary>
		/// A coroutine that yields this waits while it answers true (checked once a frame).
		/// </summary>
		internal virtual bool KeepWaiting { get { return false; } }
	}

	/// <summary>
	/// Waits that many seconds of game time (scaled by Time.timeScale).
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>
	/// A running coroutine; a coroutine that yields it waits until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		// What the routine last yielded, and when.
		internal object m_Waiting;
		internal int m_YieldFrame;
		internal float m_ResumeTime;
		// Coroutines waiting for this one to end.
		internal List<Coroutine> m_Waiters;

		internal Coroutine() { }

		internal override bool KeepWaiting { get { return !m_Done; } }
	}

	/// <summary>
	/// The runner: a coroutine resumes after Update once what it yielded allows (null or an unknown
	/// value: the next frame; WaitForSeconds: once game time has passed; a Coroutine or IEnumerator:
	/// when that ends; WWW or another YieldInstruction: when it no longer keeps waiting).
	/// </summary>
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (Object.IsNull(owner) || owner.m_GameObject == null)
			{
				Debug.LogError("Coroutine couldn't be started because the behaviour is destroyed!");
				return null;
			}
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine };
			owner.m_Coroutines.Add(c);
			s_Running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			if (c.m_Done) return;
			c.m_Done = true;
			Remove(c);
		}

		static void Remove(Coroutine c)
		{
			s_Running.Remove(c);
			if (c.m_Owner != null) c.m_Owner.m_Coroutines.Remove(c);
		}

		/// <summary>
		/// Stops every coroutine of the behaviour (destroyed or deactivated).
		/// </summary>
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in owner.m_Coroutines.ToArray()) Stop(c);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				c.m_Done = true;
				Remove(c);
			}
			s_Running.Clear();
		}

		/// <summary>
		/// Runs the routine to its next yield.
		/// </summary>
		static void Advance(Coroutine c)
		{
			while (true)
			{
				if (c.m_Done) return;
				bool more;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Engine.LogException(e);
					more = false;
				}
				// A routine that ended resumes its waiters even when its last step stopped it.
				if (!more)
				{
					Finish(c);
					return;
				}
				if (c.m_Done) return;
				object y = c.m_Routine.Current;
				c.m_YieldFrame = Time.frameCount;
				c.m_Waiting = y;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					// A yielded routine runs nested, as a coroutine of the same behaviour.
					Coroutine child = Start(c.m_Owner, nested);
					if (child == null) return;
					c.m_Waiting = y = child;
				}
				Coroutine inner = y as Coroutine;
				if (inner != null)
				{
					if (inner.m_Done) continue;
					if (inner.m_Waiters == null) inner.m_Waiters = new List<Coroutine>();
					inner.m_Waiters.Add(c);
					return;
				}
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) c.m_ResumeTime = Time.time + wait.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			Remove(c);
			if (c.m_Waiters == null) return;
			List<Coroutine> waiters = c.m_Waiters;
			c.m_Waiters = null;
			foreach (Coroutine w in waiters)
				if (!w.m_Done && w.m_Waiting == c && CanRun(w)) Advance(w);
		}

		static bool CanRun(Coroutine c)
		{
			MonoBehaviour owner = c.m_Owner;
			return !Object.IsNull(owner) && owner.m_GameObject != null && owner.m_GameObject.activeInHierarchy;
		}

		/// <summary>
		/// The pass after Update: resumes every coroutine whose wait is over.
		/// </summary>
		internal static void Run()
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done) continue;
				if (!CanRun(c))
				{
					Stop(c);
					continue;
				}
				if (Ready(c)) Advance(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			object y = c.m_Waiting;
			if (y is Coroutine) return false;
			if (c.m_YieldFrame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.time >= c.m_ResumeTime;
			WWW www = y as WWW;
			if (www != null) return www.isDone;
			YieldInstruction yi = y as YieldInstruction;
			if (yi != null) return !yi.KeepWaiting;
			return true;
		}
	}
}
