// Stand-in for the Unity engine's value types and static services: Vector3, Color, Mathf,
// Random, Debug, Time, Input, Screen and Application. Screen size and dpi come from the
// settings SCREEN_WIDTH, SCREEN_HEIGHT and SCREEN_DPI (default: a 1280x720 phone at 320 dpi).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public override string ToString()
		{
			return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")";
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>The int form excludes max, the float form includes it.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		static double now;

		/// <summary>Every frame lasts the same: 1/50 s.</summary>
		public static float deltaTime = 0.02f;

		public static float time
		{
			get { return (float)now; }
			internal set { now = value; }
		}

		internal static void Advance()
		{
			// Time moves only when Engine.Frame calls this, by the fixed step. In Unity, Time.time
			// follows the real time of each frame.
			now += deltaTime;
		}
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>host/ sets the pointer, the touches and the keys held this frame.</summary>
	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static KeyCode heldKey = KeyCode.None;

		public static Vector3 mousePosition;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return key != KeyCode.None && heldKey == key;
		}

		public static void HoldKey(KeyCode key)
		{
			heldKey = key;
		}

		public static void SetTouches(params Vector2[] positions)
		{
			touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++)
				touches[i].position = positions[i];
		}

		internal static void EndFrame()
		{
			// A held key lasts one frame here, unlike Unity, where GetKey stays true for as long
			// as the key is down.
			heldKey = KeyCode.None;
		}

		internal static void Reset()
		{
			touches = new Touch[0];
			heldKey = KeyCode.None;
			mousePosition = Vector3.zero;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static int sleepTimeout;

		internal static void ReadSettings()
		{
			width = Setting("SCREEN_WIDTH", 1280);
			height = Setting("SCREEN_HEIGHT", 720);
			dpi = Setting("SCREEN_DPI", 320);
		}

		static int Setting(string name, int defaultValue)
		{
			int value;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : defaultValue;
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static RuntimePlatform platform
		{
			// This stub always gives Android, whatever it runs on, while Unity gives the actual
			// platform.
			get { return RuntimePlatform.Android; }
		}

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}

		public static void Quit()
		{
			// This only sets a flag and the frames go on, whereas a Unity player closes.
			Console.WriteLine("Application quit");
			Engine.quitRequested = true;
		}
	}
}
