// Stand-in for the Unity engine: Object, GameObject, Component, Transform and MonoBehaviour.
// It runs the scripts as Unity does (Awake, OnEnable, Start, Update, OnDisable, coroutines,
// Invoke and SendMessage by name); Engine holds the scene and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			// Only a null reference gives false in this stub. Unity also gives false for an object
			// that has been destroyed.
			return !ReferenceEquals(o, null);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>Unity 3's own flag: an object runs its scripts while it is set, whatever its parent's.</summary>
		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(new List<GameObject> { this }, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(transform.SelfAndDescendants(), state);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(string typeName)
		{
			foreach (Component c in components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == typeName)
						return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in transform.SelfAndDescendants())
			{
				if (go.activeSelf)
				{
					foreach (Component c in go.components)
					{
						if (c is T)
							found.Add((T)c);
					}
				}
			}
			return found.ToArray();
		}

		public Renderer renderer
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				// A missing Renderer is added here, so this never gives null. In Unity, renderer
				// is null on an object that has no renderer.
				return r != null ? r : AddComponent<Renderer>();
			}
		}

		/// <summary>Calls the method of that name, whatever its visibility, on every component.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component has is passed over silently here. By default, Unity logs
			// an error when no receiver is found.
			foreach (Component c in components.ToArray())
			{
				if (value == null)
					Engine.Call(c, methodName);
				else
					Engine.Call(c, methodName, value);
			}
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.activeSelf && go.name == name)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(string typeName)
		{
			return gameObject.GetComponent(typeName);
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	/// <summary>Positions add up along the parents; rotation and the parents' scale are left out.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				// The local position is kept, so the world position moves with the new parent.
				// Unity keeps the world position when parent is set.
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		internal List<GameObject> SelfAndDescendants()
		{
			List<GameObject> list = new List<GameObject> { gameObject };
			foreach (Transform child in children)
				list.AddRange(child.SelfAndDescendants());
			return list;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.PendingInvoke(this, methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.PendingInvoke(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}
}
