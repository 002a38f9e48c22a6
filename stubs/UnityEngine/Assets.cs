// Stand-in for Unity's asset types: ScriptableObject, textures, materials, audio clips and sources.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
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
		public RenderTexture(int inWidth, int inHeight, int inDepth) { width = inWidth; height = inHeight; }
	}

	public class Material : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip inClip) { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
