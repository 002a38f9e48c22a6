// Stand-in for Unity's Input: keys and mouse as the host queues them, frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>(), _Up = new HashSet<KeyCode>();
		static bool _MouseHeld, _MouseDown, _MouseUp;

		public static Vector3 mousePosition { get; set; }

		internal static void BeginFrame(Event inInput)
		{
			_Up.Clear();
			foreach (KeyCode k in _Down) _Up.Add(k);
			_Down.Clear();
			_MouseDown = _MouseUp = false;
			if (inInput == null) return;
			if (inInput.rawType == EventType.KeyDown) _Down.Add(inInput.keyCode);
			else if (inInput.rawType == EventType.MouseDown || inInput.rawType == EventType.MouseUp)
			{
				Vector2 p = inInput.mousePosition;
				mousePosition = new Vector3(p.x, Screen.height - p.y, 0);
				if (inInput.rawType == EventType.MouseDown) { _MouseDown = true; _MouseHeld = true; }
				else { _MouseUp = true; _MouseHeld = false; }
			}
		}

		internal static void ResetState()
		{
			_Down.Clear(); _Up.Clear();
			_MouseHeld = _MouseDown = _MouseUp = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode inKey) { return _Down.Contains(inKey); }
		public static bool GetKeyUp(KeyCode inKey) { return _Up.Contains(inKey); }
		public static bool GetMouseButtonDown(int inButton) { return inButton == 0 && _MouseDown; }
		public static bool GetMouseButtonUp(int inButton) { return inButton == 0 && _MouseUp; }
		public static bool GetMouseButton(int inButton) { return inButton == 0 && (_MouseHeld || _MouseDown); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}
}
