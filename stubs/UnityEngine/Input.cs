// Stand-in for Unity's Input: keys and mouse as the host queues them, frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>(), _Up = new HashSet<KeyCode>();
		static bool _MouseHeld, _MouseDown;

		public static Vector3 mousePosition { get; set; }

		internal static void BeginFrame(Event inInput)
		{
			_Up.Clear();
			_Up.UnionWith(_Down);
			_Down.Clear();
			_MouseDown = false;
			if (inInput == null) return;
			if (inInput.rawType == EventType.KeyDown) _Down.Add(inInput.keyCode);
			else
			{
				Vector2 p = inInput.mousePosition;
				mousePosition = new Vector3(p.x, Screen.height - p.y, 0);
				_MouseDown = _MouseHeld = inInput.rawType == EventType.MouseDown;
			}
		}

		internal static void ResetState()
		{
			_Down.Clear(); _Up.Clear();
			_MouseHeld = _MouseDown = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode inKey) { return _Down.Contains(inKey); }
		public static bool GetKeyUp(KeyCode inKey) { return _Up.Contains(inKey); }
		/// <summary>
		/// Only button 0 is tracked; any other button reads false here, unlike in Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int inButton) { return inButton == 0 && _MouseDown; }
		public static bool GetMouseButton(int inButton) { return inButton == 0 && _MouseHeld; }
	}

	public enum KeyCode { Escape = 27, G = 103, M = 109, S = 115, U = 117 }
}
