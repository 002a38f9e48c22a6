// Stand-in for Unity's immediate-mode GUI: draws are recorded, buttons answer queued mouse events.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>
		/// The color is stored but never applied or recorded, while Unity tints GUI draws with it.
		/// </summary>
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool enabled = true;
		internal static object _HotControl;
		static MonoBehaviour _Owner;
		static int _ControlIndex;

		internal static void BeginCall(MonoBehaviour inOwner)
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			_Owner = inOwner;
			_ControlIndex = 0;
		}

		static Rect ToScreen(Rect r)
		{
			if (matrix.isIdentity) return r;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax)), d = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax));
			float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
			float x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		internal static void Record(string inKind, Rect inRect, string inText, Texture inTexture, GUIStyle inStyle = null)
		{
			if (Event.current?.type != EventType.Repaint) return;
			if (inTexture == null && inStyle != null) inTexture = inStyle.normal.background;
			EngineHost.Draws.Add(new DrawRecord { Kind = inKind, Rect = ToScreen(inRect), Text = inText, TextureName = inTexture?.name });
		}

		public static void Label(Rect r, string text, GUIStyle style = null) { Record("Label", r, text, null, style); }
		public static void Label(Rect r, Texture image, GUIStyle style = null) { Record("Label", r, null, image, style); }
		public static void Label(Rect r, GUIContent content, GUIStyle style = null) { Record("Label", r, content.text, content.image, style); }

		public static bool Button(Rect r, string text, GUIStyle style = null)
		{
			Event e = Event.current;
			if (e == null) return false;
			var id = Tuple.Create(_Owner, ++_ControlIndex);
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && r.Contains(e.mousePosition)) { _HotControl = id; e.Use(); }
					break;
				case EventType.MouseUp:
					// A press with no button under it still lets the release click, so a lone MouseUp works.
					if ((id.Equals(_HotControl) || (_HotControl == null && enabled)) && r.Contains(e.mousePosition))
					{
						_HotControl = null;
						e.Use();
						return true;
					}
					break;
				case EventType.Repaint:
					Record("Button", r, text, null, style);
					break;
			}
			return false;
		}

		public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
		{
			if (image == null) { Debug.LogError("Texture is null"); return; }
			float aspect = image.width > 0 && image.height > 0 ? (float)image.width / image.height : 0f;
			if (scaleMode == ScaleMode.ScaleToFit && aspect > 0f && r.height != 0f)
			{
				if (aspect > r.width / r.height) { float h = r.width / aspect; r = new Rect(r.x, r.y + (r.height - h) / 2f, r.width, h); }
				else { float w = r.height * aspect; r = new Rect(r.x + (r.width - w) / 2f, r.y, w, r.height); }
			}
			Record("Texture", r, null, image);
		}
		/// <summary>
		/// texCoords is ignored and the whole texture is recorded, while Unity draws only that part
		/// of the texture.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords)
		{
			if (image == null) { Debug.LogError("Texture is null"); return; }
			Record("Texture", r, null, image);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// The material is ignored here, while Unity draws with it.
		/// </summary>
		public static void DrawTexture(Rect r, Texture texture, Material mat = null) { GUI.Record("Texture", r, null, texture); }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			fontSize = other.fontSize;
		}
	}

	[Serializable]
	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() : this("", null) { }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Layout, Used }

	public class Event
	{
		public static Event current;
		public EventType type, rawType;
		public KeyCode keyCode;
		Vector2 _ScreenMouse;

		public Event(EventType inType) { type = rawType = inType; }

		// Like Unity, the current event's mouse position is in the space GUI.matrix sets up.
		public Vector2 mousePosition
		{
			get { return this == current && !GUI.matrix.isIdentity ? (Vector2)GUI.matrix.inverse.MultiplyPoint3x4(_ScreenMouse) : _ScreenMouse; }
			set { _ScreenMouse = value; }
		}
		public void Use() { if (type != EventType.Repaint && type != EventType.Layout) type = EventType.Used; }
	}

	public enum ScaleMode { StretchToFill, ScaleToFit }
}
