// Stand-in for Unity's Rect, Color, Mathf, Random and AnimationCurve.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;
		public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		static System.Random _Random = new System.Random();
		static int _Seed;
		public static int seed { get => _Seed; set { _Seed = value; _Random = new System.Random(value); } }
		// Both ends included, as in Unity.
		public static float value => (float)(_Random.Next(0, 16777217) / 16777216.0);
		public static int Range(int min, int max) => max <= min ? min : _Random.Next(min, max);
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _Keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] inKeys)
		{
			_Keys = (Keyframe[])inKeys.Clone();
			Array.Sort(_Keys, (p, q) => p.time.CompareTo(q.time));
		}

		// Hermite between the keys around t; the ends hold their values.
		public float Evaluate(float t)
		{
			if (_Keys.Length == 0) return 0f;
			if (t <= _Keys[0].time) return _Keys[0].value;
			Keyframe last = _Keys[_Keys.Length - 1];
			if (t >= last.time) return last.value;
			int i = 1;
			while (_Keys[i].time < t) i++;
			Keyframe k0 = _Keys[i - 1], k1 = _Keys[i];
			float dt = k1.time - k0.time;
			float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}

		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float slope = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
			return new AnimationCurve(new Keyframe(t0, v0, 0, slope), new Keyframe(t1, v1, slope, 0));
		}
	}
}
