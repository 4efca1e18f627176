// Stand-in for the Unity player loop and its clock (UnityEngine.Time): the host and the tests run
// frames through FrameDriver. A frame is a fixed 1/60 s of simulated time, so nothing sleeps.
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Always 1/60 here, with no time scale; in Unity deltaTime follows the real length of the
		/// last frame, scaled by Time.timeScale.
		/// </summary>
		public static float deltaTime
		{
			get { return FrameDriver.FrameTime; }
		}

		/// <summary>
		/// Frames times 1/60 with no time scale, while Unity's Time.time follows real elapsed time
		/// scaled by Time.timeScale.
		/// </summary>
		public static float time
		{
			get { return FrameDriver.frame * FrameDriver.FrameTime; }
		}

		public static int frameCount
		{
			get { return FrameDriver.frame; }
		}
	}

	public static class FrameDriver
	{
		public const float FrameTime = 1f / 60f;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float time;
		}

		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> toDestroy = new List<Object>();

		private static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Start, Update, coroutines and invokes, LateUpdate, OnGUI, then the destroyed objects go.
		/// </summary>
		public static void RunFrame()
		{
			frame++;
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (!b.started && Live(b))
				{
					b.started = true;
					Lifecycle.Call(b, "Start");
				}
			}
			// No FixedUpdate pass runs here, unlike Unity, which calls FixedUpdate zero or more
			// times per frame before Update.
			CallAll("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed)
				{
					c.done = true;
				}
				if (!c.done && c.lastStep != frame && c.owner.gameObject.activeInHierarchy
				    && Time.time >= c.resumeAt - 0.0001f && (c.waitFor == null || c.waitFor.done))
				{
					c.waitFor = null;
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 0.0001f).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed)
				{
					Lifecycle.Call(i.owner, i.methodName);
				}
			}
			CallAll("LateUpdate");
			GUI.BeginPass();
			// OnGUI is called once per frame here, while Unity calls it once for each GUI event,
			// such as Layout and Repaint.
			CallAll("OnGUI");
			GUI.EndPass();
			DestroyPending();
		}

		public static void RunSeconds(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				RunFrame();
			}
		}

		/// <summary>
		/// Empties the scene and sets the clock back to zero.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			AudioSource.played.Clear();
			frame = 0;
		}

		private static void CallAll(string methodName)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (b.started && Live(b))
				{
					Lifecycle.Call(b, methodName);
				}
			}
		}

		internal static void Step(Coroutine c)
		{
			c.lastStep = frame;
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (System.Exception exception)
				{
					// As in Unity, the exception is logged and the coroutine ends.
					Debug.LogError(exception);
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds)
				{
					c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				}
				c.waitFor = y as Coroutine;
				return;
			}
			c.done = true;
		}

		private static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				List<Object> list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in list)
				{
					if (o is GameObject)
					{
						DestroyTree((GameObject)o);
					}
					else if (o is Component && !o.destroyed)
					{
						DestroyComponent((Component)o);
						((Component)o).gameObject.components.Remove((Component)o);
					}
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		private static void DestroyTree(GameObject g)
		{
			if (g.destroyed)
			{
				return;
			}
			foreach (Transform child in g.transform.children.ToList())
			{
				DestroyTree(child.gameObject);
			}
			foreach (Component c in g.components.ToList())
			{
				DestroyComponent(c);
			}
			g.destroyed = true;
			g.transform.SetParentRaw(null);
			objects.Remove(g);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.awoken)
			{
				Lifecycle.Call(c, "OnDestroy");
			}
			c.destroyed = true;
		}
	}
}
