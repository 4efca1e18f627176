// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): enough of it for the project's code to run outside Unity.
// The scene, the lifecycle calls and the coroutines are driven by FrameDriver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		/// <summary>
		/// Compares references only, so a destroyed object is not Equal to null here, whereas
		/// Unity's Equals, like its == operator, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>
		/// Clones a GameObject (or a component's GameObject) with its children and components;
		/// references inside the clone are pointed at the clone's own parts.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			// The root copy keeps the source's name as it is, while Unity's Instantiate appends
			// "(Clone)" to the new root's name.
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			copy.transform.SetParentRaw(null);
			copy.transform.localPosition = source.transform.position;
			copy.Wake();
			return (T)map[original];
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T result = Instantiate(original);
			GameObject go = result as GameObject ?? ((Component)(Object)result).gameObject;
			go.transform.position = position;
			return result;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					var clone = (Component)Activator.CreateInstance(c.GetType(), true);
					clone.gameObject = copy;
					copy.components.Add(clone);
					map[c] = clone;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			}
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Every instance field is copied, private and unserialized ones included, and a
				// list or other non-Object reference is shared with the original; Unity clones
				// through serialization, so only serialized fields carry over, as fresh copies,
				// and the rest keep their initial values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(from);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped))
					{
						value = mapped;
					}
					f.SetValue(to, value);
				}
			}
		}

		/// <summary>
		/// Removal happens at the end of the frame, as in Unity.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
			{
				FrameDriver.toDestroy.Add(obj);
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FrameDriver.objects.Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active;
		public Transform transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			this.active = active;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			FrameDriver.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				Wake();
			}
		}

		internal void Wake()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToList())
			{
				c.Wake();
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Wake();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
			{
				c.Wake();
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return components.FirstOrDefault(c => !c.destroyed && c is T) as T;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy)
			{
				return null;
			}
			T result = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (result != null)
				{
					break;
				}
				result = child.gameObject.GetComponentInChildren<T>();
			}
			return result;
		}

		/// <summary>
		/// Calls the named method, of any visibility, on every component that has one.
		/// </summary>
		public void SendMessage(string methodName)
		{
			// A message no component takes passes silently, an inactive GameObject still gets it,
			// and only a parameterless method counts; Unity's default logs an error when there is
			// no receiver, sends nothing to an inactive GameObject and also accepts a method with
			// one parameter.
			foreach (Component c in components.ToList())
			{
				MethodInfo m = Lifecycle.Find(c.GetType(), methodName);
				if (m != null && m.GetParameters().Length == 0)
				{
					Lifecycle.Call(c, methodName);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal void Wake()
		{
			if (!awoken && this is MonoBehaviour)
			{
				awoken = true;
				FrameDriver.behaviours.Add((MonoBehaviour)this);
				Lifecycle.Call(this, "Awake");
			}
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			// Reparenting keeps localPosition, so the world position moves with the new parent,
			// whereas assigning Unity's parent keeps the world position.
			set { SetParentRaw(value); }
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// The world position is only the sum of local positions up the chain; Unity also
			// applies each parent's rotation and scale, so the two differ under a scaled parent.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal Coroutine waitFor;
		internal int lastStep = -1;
		internal bool done;
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Lifecycle.Find(GetType(), methodName).Invoke(this, null), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = this, methodName = methodName };
			c.stack.Push(routine);
			FrameDriver.coroutines.Add(c);
			FrameDriver.Step(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in FrameDriver.coroutines.Where(c => c.owner == this && c.methodName == methodName))
			{
				c.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in FrameDriver.coroutines.Where(c => ReferenceEquals(c.owner, this)))
			{
				c.done = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			FrameDriver.invokes.Add(new FrameDriver.Invocation { owner = this, methodName = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			FrameDriver.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName);
		}
	}

	/// <summary>
	/// Finds Unity's message methods (Awake, Start, Update, ...) by name on the class chain.
	/// </summary>
	internal static class Lifecycle
	{
		private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string methodName)
		{
			string key = type.FullName + ":" + methodName;
			MethodInfo result;
			if (!cache.TryGetValue(key, out result))
			{
				for (Type t = type; t != null && result == null; t = t.BaseType)
				{
					result = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName);
				}
				cache[key] = result;
			}
			return result;
		}

		/// <summary>
		/// As in Unity, an exception in a message is logged and the frame goes on.
		/// </summary>
		internal static void Call(Component c, string methodName)
		{
			MethodInfo m = Find(c.GetType(), methodName);
			if (m != null)
			{
				try
				{
					m.Invoke(c, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
			}
		}
	}
}
