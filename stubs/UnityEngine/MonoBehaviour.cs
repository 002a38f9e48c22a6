// Stand-in for Unity's MonoBehaviour: lifecycle messages by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken, _Live, _Started;

		internal void RefreshState(bool inObjectActive)
		{
			if (_Destroyed) return;
			if (inObjectActive && !_Awoken)
			{
				_Awoken = true;
				Messages.Send(this, "Awake");
				if (_Destroyed) return;
			}
			bool live = inObjectActive && enabled;
			if (live == _Live) return;
			_Live = live;
			if (live) Messages.Send(this, "OnEnable");
			else
			{
				if (!inObjectActive) StopAllCoroutines();
				Messages.Send(this, "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator inRoutine)
		{
			if (inRoutine == null) throw new NullReferenceException("routine is null");
			if (!_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, inRoutine);
			EngineHost._Coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(Coroutine inRoutine) { inRoutine?.Stop(); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost._Coroutines.ToArray())
				if (ReferenceEquals(co._Owner, this)) co.Stop();
		}

		public void Invoke(string inMethod, float inDelay) { InvokeRepeating(inMethod, inDelay, -1f); }
		public void InvokeRepeating(string inMethod, float inDelay, float inRepeatRate)
		{
			EngineHost._Invokes.Add(new EngineHost.PendingInvoke { Owner = this, Method = inMethod, Due = EngineHost._Time + inDelay, Repeat = inRepeatRate });
		}
		public void CancelInvoke() { EngineHost._Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this)); }
		public void CancelInvoke(string inMethod) { EngineHost._Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this) && i.Method == inMethod); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _Seconds;
		public WaitForSeconds(float inSeconds) { _Seconds = inSeconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _Owner;
		internal bool _Done;
		readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		long _ReadyFrame;
		double _WaitUntil;
		Coroutine _WaitFor;
		AsyncOperation _WaitOp;

		internal Coroutine(MonoBehaviour inOwner, IEnumerator inRoutine)
		{
			_Owner = inOwner; _Stack.Push(inRoutine);
		}

		internal void Stop() { _Done = true; _Stack.Clear(); EngineHost._Coroutines.Remove(this); }

		internal bool IsDue
		{
			get
			{
				return !_Done && EngineHost._FrameCount >= _ReadyFrame && EngineHost._Time >= _WaitUntil - 1e-5
					&& (_WaitFor == null || _WaitFor._Done) && (_WaitOp == null || _WaitOp.isDone);
			}
		}

		internal void Step()
		{
			_WaitFor = null; _WaitOp = null;
			while (!_Done)
			{
				if (!_Owner || _Stack.Count == 0) { Stop(); return; }
				IEnumerator top = _Stack.Peek();
				if (!top.MoveNext()) { _Stack.Pop(); continue; }
				object y = top.Current;
				_ReadyFrame = EngineHost._FrameCount + 1;
				if (y is WaitForSeconds w) { _WaitUntil = EngineHost._Time + w._Seconds; return; }
				if (y is IEnumerator nested) { _Stack.Push(nested); continue; }
				if (y is Coroutine c) { if (c._Done) continue; _WaitFor = c; _ReadyFrame = 0; return; }
				if (y is AsyncOperation op) { _WaitOp = op; return; }
				return;
			}
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> _Cache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo Find(Type inType, string inName, bool inWithArgument)
		{
			var key = (inType, inName, inWithArgument);
			if (_Cache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo any = null;
			for (Type t = inType; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != inName || m.IsGenericMethod || m.GetParameters().Length > 1) continue;
					if ((m.GetParameters().Length == 1) == inWithArgument) { found = m; break; }
					any = any ?? m;
				}
				if (found != null) break;
			}
			return _Cache[key] = found ?? any;
		}

		internal static object Call(object inTarget, MethodInfo inMethod, object inValue)
		{
			object[] args = inMethod.GetParameters().Length == 1 ? new[] { inValue } : null;
			return inMethod.Invoke(inTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static bool Send(object inTarget, string inName, object inValue = null)
		{
			MethodInfo m = Find(inTarget.GetType(), inName, inValue != null);
			if (m == null) return false;
			try
			{
				if (Call(inTarget, m, inValue) is IEnumerator routine && inTarget is MonoBehaviour mb && mb._GameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (Exception e) when (EngineHost._InFrame) { EngineHost.Fail(e); }
			return true;
		}
	}
}
