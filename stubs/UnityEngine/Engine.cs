// Stand-in for the Unity engine's player loop: the scene's objects, the frames, coroutines,
// invokes and the messages Unity sends to scripts by name. host/ drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Func<bool>> tickers = new List<Func<bool>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static bool loading;

		public static int frameCount;
		public static bool quitRequested;

		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeatRate;

			public PendingInvoke(MonoBehaviour owner, string method, double due, float repeatRate)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
				this.repeatRate = repeatRate;
			}
		}

		/// <summary>Forgets the scene, the scenes and the time, and reads the settings again.</summary>
		public static void Reset()
		{
			Unload();
			scenes.Clear();
			pendingScene = null;
			loading = false;
			frameCount = 0;
			quitRequested = false;
			Time.time = 0f;
			Input.Reset();
			Screen.ReadSettings();
			PlayerPrefs.Load();
		}

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.ToArray(); }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Creates all of the scene's objects, then wakes and enables the active ones.</summary>
		public static void LoadScene(string name)
		{
			Unload();

			loading = true;
			scenes[name]();
			loading = false;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (MonoBehaviour b in Behaviours(go))
					Enable(b);
			}
		}

		static void Unload()
		{
			// Objects get OnDisable here but never OnDestroy, whereas Unity also sends OnDestroy
			// to the scripts of a scene it unloads.
			foreach (GameObject go in objects.ToArray())
				SetActive(new List<GameObject> { go }, false);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			tickers.Clear();
		}

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name))
				throw new ArgumentException("Scene not registered: " + name);
			pendingScene = name;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !loading)
				Enable(b);
		}

		static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour)
					list.Add((MonoBehaviour)c);
			}
			return list;
		}

		static void Enable(MonoBehaviour b)
		{
			if (!b.gameObject.activeSelf)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.gameObject.activeSelf && b.enabled && !b.enableCalled)
			{
				b.enableCalled = true;
				Call(b, "OnEnable");
			}
		}

		/// <summary>Sets the flags of all the objects first, then sends Awake, OnEnable or OnDisable to
		/// those whose flag the scripts have not changed back meanwhile.</summary>
		internal static void SetActive(List<GameObject> list, bool state)
		{
			List<GameObject> changed = new List<GameObject>();
			foreach (GameObject go in list)
			{
				if (go.activeSelf != state)
				{
					go.activeSelf = state;
					changed.Add(go);
				}
			}
			if (loading)
				return;
			foreach (GameObject go in changed)
			{
				if (go.activeSelf != state)
					continue;
				foreach (MonoBehaviour b in Behaviours(go))
				{
					if (state)
					{
						Enable(b);
					}
					else if (b.enableCalled && !go.activeSelf)
					{
						b.enableCalled = false;
						StopCoroutines(b);
						Call(b, "OnDisable");
					}
				}
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
						return m;
				}
			}
			return null;
		}

		/// <summary>Calls a method by name, whatever its visibility, as Unity sends its messages.
		/// Returns false when the object has no such method.</summary>
		public static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null)
				return false;
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// A script's exception leaves Call and stops the rest of the frame, whereas Unity
				// logs an exception thrown by a message and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour)
				StartCoroutine((MonoBehaviour)target, routine);
			return true;
		}

		/* Coroutines */
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			Step(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == owner)
					co.done = true;
			}
			coroutines.RemoveAll(co => co.owner == owner);
		}

		static void Step(Coroutine co)
		{
			co.lastFrame = frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext())
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.stack.Push((IEnumerator)current);
					continue;
				}
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
					wait.due = Time.time + wait.seconds;
				co.waitingFor = current;
				return;
			}
			co.done = true;
		}

		static bool IsDue(object wait)
		{
			if (wait is WaitForSeconds)
				return Time.time >= ((WaitForSeconds)wait).due - 1e-6;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			return true;
		}

		/* Tweens and animations of the stand-in libraries: each returns false once it has ended. */
		public static void AddTicker(Func<bool> ticker)
		{
			tickers.Add(ticker);
		}

		/// <summary>One frame: Start for the newly enabled, Update, due coroutines, invokes, tweens.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.Advance();

			foreach (MonoBehaviour b in ActiveBehaviours())
			{
				if (!b.started && b.enableCalled && b.gameObject.activeSelf)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in ActiveBehaviours())
			{
				if (b.started && b.enableCalled && b.gameObject.activeSelf)
					Call(b, "Update");
			}

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.lastFrame < frameCount && IsDue(co.waitingFor))
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);

			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due - 1e-6)
					continue;
				if (inv.repeatRate < 0)
					invokes.Remove(inv);
				else
					inv.due = Math.Max(inv.due + inv.repeatRate, Time.time + Time.deltaTime / 2);
				Call(inv.owner, inv.method);
			}

			foreach (Func<bool> ticker in tickers.ToArray())
			{
				if (!ticker())
					tickers.Remove(ticker);
			}

			Input.EndFrame();

			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeSelf)
					list.AddRange(Behaviours(go));
			}
			return list;
		}

		/// <summary>The app sent to the background (true) or brought back (false).</summary>
		public static void Pause(bool isPaused)
		{
			foreach (MonoBehaviour b in ActiveBehaviours())
				Call(b, "OnApplicationPause", isPaused);
		}

		/// <summary>The app closed: OnApplicationQuit on the active scripts, then the prefs are written.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in ActiveBehaviours())
				Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		internal float due;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal bool done;
		internal int lastFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}
}
