// Stand-in for the Unity engine's assets and media: textures, audio, materials, renderers,
// cameras, particles and Resources.Load, which gives a blank placeholder named by the path asked
// for (an AudioClip under _Audio/, else a Texture).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name)
		{
			this.name = name;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name)
		{
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	/// <summary>An orthographic camera centred on the origin, orthographicSize world units above it.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 320f;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			return new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		AudioClip playingClip;
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			if (!playing || playingClip != clip)
				Console.WriteLine("Audio plays: " + (clip != null ? clip.name : gameObject.name));
			playing = true;
			playingClip = clip;
		}

		public void Pause()
		{
			if (playing)
				Console.WriteLine("Audio paused: " + (clip != null ? clip.name : gameObject.name));
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("Sound: " + clip.name);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (path.StartsWith("_Audio/"))
				return new AudioClip(path);
			return new Texture2D(path);
		}
	}
}
