// Stand-in for Unity's asset types: ScriptableObject, textures, materials, audio clips and sources.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type inType)
		{
			var so = (ScriptableObject)Activator.CreateInstance(inType, true);
			Serializer.Fill(so, 0);
			Messages.Send(so, "Awake");
			Messages.Send(so, "OnEnable");
			return so;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int inWidth, int inHeight) { width = inWidth; height = inHeight; }
		public void Apply() { }
		// No pixels are kept: the bytes hold the PNG signature and the size only.
		public byte[] EncodeToPNG()
		{
			var bytes = new byte[16];
			new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }.CopyTo(bytes, 0);
			BitConverter.GetBytes(width).CopyTo(bytes, 8);
			BitConverter.GetBytes(height).CopyTo(bytes, 12);
			return bytes;
		}
	}

	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
		public RenderTexture(int inWidth, int inHeight, int inDepth) { width = inWidth; height = inHeight; }
		public bool Create() { return true; }
		public bool IsCreated() { return true; }
		public void Release() { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class AudioClip : Object { public float length; }
	public class Font : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public AudioClip LastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip inClip, float inVolume = 1f) { LastOneShot = inClip; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
