// Stand-in for the Unity engine: MonoBehaviour (messages by name), Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _live;
		internal bool _started;

		// Awake once the object is first active (after the builder, in a scene builder), then
		// OnEnable/OnDisable as the behaviour goes live or not.
		internal override void Refresh()
		{
			GameObject g = gameObject;
			bool active = !_destroyed && g._active && !g._prefab;
			if (!_awoken)
			{
				if (!active || Host._building)
				{
					return;
				}
				_awoken = true;
				Message(this, "Awake");
			}
			// Awake may have changed the state.
			bool live = !_destroyed && g._active && !g._prefab && enabled;
			if (!g._active)
			{
				foreach (Coroutine c in Host._coroutines)
				{
					c._done |= c._owner == this;
				}
			}
			if (live == _live)
			{
				return;
			}
			_live = live;
			Message(this, live ? "OnEnable" : "OnDisable");
		}

		// Calls the method on scaled game time; a name with overloads takes the parameterless one.
		public void Invoke(string pName, float pDelay)
		{
			Host._invokes.Add(new Host.Invocation { owner = this, name = pName, due = Time.time + pDelay });
		}

		public void CancelInvoke(string pName)
		{
			Host._invokes.RemoveAll(i => i.owner == this && i.name == pName);
		}

		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			return Start(pRoutine, null);
		}

		public Coroutine StartCoroutine(string pName)
		{
			return StartCoroutine(pName, null, false);
		}

		public Coroutine StartCoroutine(string pName, object pArg)
		{
			return StartCoroutine(pName, pArg, true);
		}

		private Coroutine StartCoroutine(string pName, object pArg, bool pHasArg)
		{
			MethodInfo m = Method(GetType(), pName, pHasArg ? 1 : 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + pName + "' couldn't be started");
				return null;
			}
			return Start((IEnumerator)m.Invoke(this, pHasArg ? new object[] { pArg } : null), pName);
		}

		// Stops the coroutines that were started by this name.
		public void StopCoroutine(string pName)
		{
			foreach (Coroutine c in Host._coroutines)
			{
				if (c._owner == this && c._name == pName)
				{
					c._done = true;
				}
			}
		}

		private Coroutine Start(IEnumerator pRoutine, string pName)
		{
			if (!gameObject._active)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { _owner = this, _routine = pRoutine, _name = pName };
			Host._coroutines.Add(c);
			c.Advance();
			return c;
		}

		private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The instance method of that name and parameter count, at any access level, on the class or
		// its bases (the most derived first).
		internal static MethodInfo Method(Type pType, string pName, int pParameters)
		{
			(Type, string, int) key = (pType, pName, pParameters);
			MethodInfo found;
			if (!_methods.TryGetValue(key, out found))
			{
				for (Type t = pType; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == pName && m.GetParameters().Length == pParameters)
						{
							found = m;
							break;
						}
					}
				}
				_methods[key] = found;
			}
			return found;
		}

		// Sends a message; with an argument, a method taking it is preferred to a parameterless one.
		// An exception is logged, as Unity does, and the frame goes on.
		internal static void Message(MonoBehaviour pTarget, string pName, object pArg = null, bool pHasArg = false)
		{
			MethodInfo m = (pHasArg ? Method(pTarget.GetType(), pName, 1) : null) ?? Method(pTarget.GetType(), pName, 0);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(pTarget, m.GetParameters().Length == 1 ? new object[] { pArg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float pSeconds) { _seconds = pSeconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Done when the scene load it stands for has run.
	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _name;
		internal object _wait;
		internal float _due;
		internal int _frame;
		internal bool _done;

		// Whether the wait is over: null and other values wait one frame; the end-of-frame phase
		// takes only WaitForEndOfFrame.
		internal bool Ready(bool pEndOfFrame)
		{
			if (_wait is WaitForEndOfFrame || pEndOfFrame)
			{
				return _wait is WaitForEndOfFrame && pEndOfFrame;
			}
			if (_frame == Time.frameCount)
			{
				return false;
			}
			AsyncOperation op = _wait as AsyncOperation;
			Coroutine inner = _wait as Coroutine;
			return _wait is WaitForSeconds ? Time.time >= _due : op != null ? op.isDone : inner == null || inner._done;
		}

		internal void Advance()
		{
			bool more = false;
			try
			{
				more = _routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			if (!more)
			{
				_done = true;
				return;
			}
			_wait = _routine.Current;
			_frame = Time.frameCount;
			WaitForSeconds w = _wait as WaitForSeconds;
			_due = w != null ? Time.time + w._seconds : 0;
		}
	}
}
