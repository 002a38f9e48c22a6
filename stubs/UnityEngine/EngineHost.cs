// Stand-in for the Unity player loop: the driver a host program or a test calls frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameStep = 1f / 30f;
		public const int ScreenWidth = 640, ScreenHeight = 960;

		internal class PendingInvoke { public MonoBehaviour Owner; public string Method; public double Due; public float Repeat; }

		internal static double _Time, _LevelLoadTime;
		internal static long _FrameCount;
		internal static readonly List<GameObject> _Objects = new List<GameObject>();
		internal static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> _Invokes = new List<PendingInvoke>();
		static readonly List<GameObject> _Destroys = new List<GameObject>();
		static readonly Queue<Event> _Inputs = new Queue<Event>();

		public static List<DrawRecord> Draws { get; } = new List<DrawRecord>();
		public static Action<string> LoadSceneHandler;
		public static List<string> OpenedURLs { get; } = new List<string>();
		public static IEnumerable<GameObject> AllGameObjects { get { return _Objects.Where(o => o).ToArray(); } }

		internal static void Register(GameObject inObject) { _Objects.Add(inObject); }

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in _Objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go._Components)
						if (c is MonoBehaviour mb && mb && mb._Live) list.Add(mb);
			return list;
		}

		static readonly List<Exception> _Errors = new List<Exception>();
		internal static bool _InFrame;

		internal static void Fail(Exception inException)
		{
			Debug.LogException(inException);
			_Errors.Add(inException);
		}

		public static void Frame()
		{
			_InFrame = true;
			try { RunFrame(); }
			finally { _InFrame = false; }
			if (_Errors.Count == 0) return;
			Exception first = _Errors[0];
			_Errors.Clear();
			// Unlike Unity, which logs an exception from a script and carries on, the first
			// exception caught during the frame is thrown again here once the frame has ended.
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(first).Throw();
		}

		static void RunFrame()
		{
			Application._IsLoadingLevel = false;
			// Each frame handles at most one queued input event, while Unity can deliver several
			// events to OnGUI in one frame.
			Event input = _Inputs.Count > 0 ? _Inputs.Dequeue() : null;
			Input.BeginFrame(input);

			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> pending = LiveBehaviours().FindAll(mb => !mb._Started);
				if (pending.Count == 0) break;
				foreach (MonoBehaviour mb in pending)
					if (mb && mb._Live && !mb._Started) { mb._Started = true; Messages.Send(mb, "Start"); }
			}

			// Coroutines are stepped before Update here, while Unity resumes them after Update.
			foreach (Coroutine co in _Coroutines.ToArray())
				if (co.IsDue)
					try { co.Step(); } catch (Exception e) { co.Stop(); Fail(e); }
			foreach (PendingInvoke inv in _Invokes.OrderBy(i => i.Due).ToArray())
			{
				if (!inv.Owner) { _Invokes.Remove(inv); continue; }
				if (inv.Due > _Time + 1e-5 || !_Invokes.Contains(inv)) continue;
				if (inv.Repeat > 0f) inv.Due += inv.Repeat; else _Invokes.Remove(inv);
				if (!Messages.Send(inv.Owner, inv.Method)) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
			}

			// Only Update is sent here; LateUpdate and FixedUpdate never are, unlike in Unity.
			foreach (MonoBehaviour mb in LiveBehaviours()) if (mb._Started && mb._Live) Messages.Send(mb, "Update");

			List<MonoBehaviour> gui = LiveBehaviours().FindAll(mb => mb._Started && Messages.Find(mb.GetType(), "OnGUI", false) != null);
			RunGUI(gui, new Event(EventType.Layout));
			if (input != null) RunGUI(gui, input);
			if (input != null && input.rawType == EventType.MouseUp) GUI._HotControl = null;
			Draws.Clear();
			RunGUI(gui, new Event(EventType.Repaint));

			// Destroyed objects are removed only after the Repaint pass, while Unity removes them
			// after the Update loop and before rendering.
			GameObject[] due = _Destroys.ToArray();
			_Destroys.Clear();
			foreach (GameObject go in due) DestroyNow(go);

			// Time always moves forward by the fixed FrameStep, while Unity's frame time varies.
			_Time += FrameStep;
			_FrameCount++;
		}

		static void RunGUI(List<MonoBehaviour> inTargets, Event inEvent)
		{
			foreach (MonoBehaviour mb in inTargets)
			{
				if (!mb || !mb._Live) continue;
				Event.current = inEvent;
				GUI.BeginCall(mb);
				Messages.Send(mb, "OnGUI");
			}
			Event.current = null;
		}

		public static void RunFor(float inSeconds)
		{
			int frames = (int)Math.Ceiling(inSeconds / FrameStep - 1e-3);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Reset()
		{
			foreach (GameObject go in _Objects.ToArray())
				if (go && go.transform.parent == null)
					try { DestroyNow(go); } catch (Exception) { }
			_Objects.Clear(); _Coroutines.Clear(); _Invokes.Clear(); _Destroys.Clear(); _Inputs.Clear(); _Errors.Clear();
			Draws.Clear(); OpenedURLs.Clear(); Debug.Messages.Clear(); WWW.Service = null; PlayerPrefs._Values = null; Resources._Cache.Clear();
			AndroidJavaObject.Calls.Clear();
			AndroidJavaObject.Answer = null;
			GUI._HotControl = null;
			_Time = _LevelLoadTime = 0; _FrameCount = 0;
			Input.ResetState();
			Application.ResetState();
			Screen.width = ScreenWidth;
		}

		public static void MouseDown(float x, float y) { QueueMouse(EventType.MouseDown, x, y); }
		public static void MouseUp(float x, float y) { QueueMouse(EventType.MouseUp, x, y); }
		static void QueueMouse(EventType inType, float x, float y)
		{
			_Inputs.Enqueue(new Event(inType) { mousePosition = new Vector2(x, y) });
		}
		public static void Click(float x, float y)
		{
			MouseDown(x, y); Frame();
			MouseUp(x, y); Frame();
		}
		public static void KeyDown(KeyCode inKey) { _Inputs.Enqueue(new Event(EventType.KeyDown) { keyCode = inKey }); }

		internal static void QueueDestroy(GameObject inObject) { _Destroys.Add(inObject); }

		internal static void DestroyNow(GameObject inObject)
		{
			if (!inObject || inObject._Dying) return;
			inObject._Dying = true;
			foreach (Component c in inObject._Components.ToArray()) DestroyComponent(c);
			foreach (Transform child in inObject.transform._Children.ToArray()) DestroyNow(child.gameObject);
			inObject.transform._Parent?._Children.RemoveAll(c => ReferenceEquals(c, inObject.transform));
			inObject._Destroyed = true;
			_Objects.RemoveAll(o => ReferenceEquals(o, inObject));
		}

		static void DestroyComponent(Component inComponent)
		{
			if (inComponent is MonoBehaviour mb)
			{
				if (mb._Awoken) Messages.Send(mb, "OnDestroy");
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
			inComponent._Destroyed = true;
		}

		internal static void LoadLevel(string inName)
		{
			foreach (GameObject go in _Objects.ToArray())
				if (go && go.transform.parent == null && !go._DontDestroy) DestroyNow(go);
			Application._LoadedLevelName = inName;
			Application._IsLoadingLevel = true;
			_LevelLoadTime = _Time;
			LoadSceneHandler?.Invoke(inName);
		}
	}

	public class DrawRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string TextureName;
	}
}
