// Stand-in for Unity's MonoBehaviour: lifecycle messages by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
			// OnDisable is never sent when a behaviour stops being live, while Unity sends it.
			if (live) Messages.Send(this, "OnEnable");
			else if (!inObjectActive) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator inRoutine)
		{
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
		/// <summary>
		/// This is internal here, so scripts can't call it, unlike Unity, where StopAllCoroutines
		/// is public.
		/// </summary>
		internal void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost._Coroutines.ToArray())
				if (ReferenceEquals(co._Owner, this)) co.Stop();
		}

		public void Invoke(string inMethod, float inDelay) { InvokeRepeating(inMethod, inDelay, -1f); }
		public void InvokeRepeating(string inMethod, float inDelay, float inRepeatRate)
		{
			EngineHost._Invokes.Add(new EngineHost.PendingInvoke { Owner = this, Method = inMethod, Due = EngineHost._Time + inDelay, Repeat = inRepeatRate });
		}
		/// <summary>
		/// This CancelInvoke with no arguments is internal here, while Unity's is public.
		/// </summary>
		internal void CancelInvoke() { EngineHost._Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this)); }
		public void CancelInvoke(string inMethod) { EngineHost._Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this) && i.Method == inMethod); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _Seconds;
		public WaitForSeconds(float inSeconds) { _Seconds = inSeconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _Owner;
		internal bool _Done;
		readonly IEnumerator _Routine;
		long _ReadyFrame;
		double _WaitUntil;
		Coroutine _WaitFor;

		internal Coroutine(MonoBehaviour inOwner, IEnumerator inRoutine)
		{
			_Owner = inOwner; _Routine = inRoutine;
		}

		internal void Stop() { _Done = true; EngineHost._Coroutines.Remove(this); }

		internal bool IsDue
		{
			get
			{
				return !_Done && EngineHost._FrameCount >= _ReadyFrame && EngineHost._Time >= _WaitUntil - 1e-5 && (_WaitFor == null || _WaitFor._Done);
			}
		}

		internal void Step()
		{
			_WaitFor = null;
			while (!_Done)
			{
				if (!_Owner || !_Routine.MoveNext()) { Stop(); return; }
				object y = _Routine.Current;
				_ReadyFrame = EngineHost._FrameCount + 1;
				if (y is WaitForSeconds w) _WaitUntil = EngineHost._Time + w._Seconds;
				else if (y is Coroutine c) { if (c._Done) continue; _WaitFor = c; _ReadyFrame = 0; }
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
			for (Type t = inType; found == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == inName && !m.IsGenericMethod && m.GetParameters().Length == (inWithArgument ? 1 : 0));
			return _Cache[key] = found;
		}

		internal static bool Send(object inTarget, string inName, object inValue = null)
		{
			MethodInfo m = Find(inTarget.GetType(), inName, inValue != null);
			if (m == null) return false;
			try
			{
				if (m.Invoke(inTarget, BindingFlags.DoNotWrapExceptions, null, inValue != null ? new[] { inValue } : null, null) is IEnumerator routine && inTarget is MonoBehaviour mb && mb._GameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (Exception e) when (EngineHost._InFrame) { EngineHost.Fail(e); }
			return true;
		}
	}
}
