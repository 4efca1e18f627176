// Stand-in for Unity's immediate-mode GUI (GUI and GUILayout) with the controls the level editor
// draws. Nothing is rendered: each OnGUI pass records the controls it drew, and the host can queue
// one input for the next pass: a click on a control by caption or texture name, a click at a screen
// point, or text typed into the first field after a label. A name may be written "SECTION/NAME":
// the first NAME drawn after the label SECTION.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GuiControl
	{
		public string kind;
		public string caption;
		public Rect? rect;
		public string text;
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color backgroundColor = Color.white;

		/// <summary>
		/// The controls of the last finished pass, in drawing order.
		/// </summary>
		public static List<GuiControl> drawn = new List<GuiControl>();

		/// <summary>
		/// Whether the input queued before the last pass reached a control.
		/// </summary>
		public static bool lastInputDelivered;

		private static List<GuiControl> current = new List<GuiControl>();
		private static readonly Stack<Vector2> scrollOffsets = new Stack<Vector2>();
		private static string pendingSection, pendingName, pendingText;
		private static Vector2? pendingPoint;
		private static bool sectionSeen, labelSeen, delivered, pending;

		public static void QueueClick(string caption)
		{
			Queue(caption, null, null);
		}

		public static void QueueClickAt(float x, float y)
		{
			Queue(null, null, new Vector2(x, y));
		}

		public static void QueueType(string label, string text)
		{
			Queue(label, text, null);
		}

		private static void Queue(string name, string text, Vector2? point)
		{
			pending = true;
			pendingSection = null;
			pendingName = name;
			if (name != null && name.Contains("/"))
			{
				pendingSection = name.Substring(0, name.LastIndexOf('/'));
				pendingName = name.Substring(name.LastIndexOf('/') + 1);
			}
			pendingText = text;
			pendingPoint = point;
		}

		internal static void BeginPass()
		{
			current = new List<GuiControl>();
			scrollOffsets.Clear();
			sectionSeen = pendingSection == null;
			labelSeen = delivered = false;
		}

		internal static void EndPass()
		{
			if (current.Count == 0)
			{
				return;
			}
			drawn = current;
			if (pending)
			{
				lastInputDelivered = delivered;
				pending = false;
			}
		}

		private static Rect? Place(Rect? rect)
		{
			if (rect == null || scrollOffsets.Count == 0)
			{
				return rect;
			}
			Vector2 o = scrollOffsets.Peek();
			Rect r = rect.Value;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		internal static GuiControl Record(string kind, string caption, Rect? rect)
		{
			var control = new GuiControl { kind = kind, caption = caption ?? string.Empty, rect = Place(rect) };
			current.Add(control);
			return control;
		}

		/// <summary>
		/// True when the queued click is meant for this control.
		/// </summary>
		internal static bool Hit(GuiControl control)
		{
			if (!pending || delivered || pendingText != null || !sectionSeen)
			{
				return false;
			}
			bool hit = pendingPoint != null ? control.rect != null && control.rect.Value.Contains(pendingPoint.Value) : control.caption == pendingName;
			delivered = hit;
			return hit;
		}

		internal static string Label(string caption, Rect? rect)
		{
			Record("Label", caption, rect);
			if (!sectionSeen && caption == pendingSection)
			{
				sectionSeen = true;
			}
			else if (sectionSeen && pendingText != null && caption == pendingName)
			{
				labelSeen = true;
			}
			return caption;
		}

		internal static string TextField(string text, Rect? rect)
		{
			GuiControl control = Record("TextField", null, rect);
			if (pending && !delivered && labelSeen)
			{
				delivered = true;
				text = pendingText;
			}
			control.text = text;
			return text;
		}

		internal static bool Toggle(bool value, string caption, Rect? rect)
		{
			return Hit(Record("Toggle", caption, rect)) ? !value : value;
		}

		/// <summary>
		/// A grid is clicked by an item's caption, or at a point, rows of xCount items filling rect.
		/// </summary>
		internal static int SelectionGrid(int selected, string[] captions, int xCount, Rect? rect)
		{
			GuiControl control = Record("SelectionGrid", string.Join("|", captions), rect);
			control.text = selected < captions.Length ? captions[selected] : string.Empty;
			if (!pending || delivered || pendingText != null || !sectionSeen)
			{
				return selected;
			}
			int index = -1;
			if (pendingPoint == null)
			{
				index = System.Array.IndexOf(captions, pendingName);
			}
			else if (control.rect != null && control.rect.Value.Contains(pendingPoint.Value))
			{
				Rect r = control.rect.Value;
				int rows = (captions.Length + xCount - 1) / xCount;
				index = (int)((pendingPoint.Value.y - r.y) / (r.height / rows)) * xCount + (int)((pendingPoint.Value.x - r.x) / (r.width / xCount));
			}
			if (index < 0 || index >= captions.Length)
			{
				return selected;
			}
			delivered = true;
			return index;
		}

		public static void Label(Rect position, GUIContent content)
		{
			Label(content.ToString(), position);
		}

		public static bool Button(Rect position, string text)
		{
			return Hit(Record("Button", text, position));
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggle(value, text, position);
		}

		public static string TextField(Rect position, string text)
		{
			return TextField(text, position);
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount)
		{
			return SelectionGrid(selected, contents.Select(c => c.ToString()).ToArray(), xCount, position);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollOffsets.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			scrollOffsets.Pop();
		}
	}

	public static class GUILayout
	{
		public static void Label(string text)
		{
			GUI.Label(text, null);
		}

		public static bool Button(string text)
		{
			return GUI.Hit(GUI.Record("Button", text, null));
		}

		public static string TextField(string text)
		{
			return GUI.TextField(text, null);
		}

		public static bool Toggle(bool value, string text)
		{
			return GUI.Toggle(value, text, null);
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount)
		{
			return GUI.SelectionGrid(selected, texts, xCount, null);
		}

		public static int SelectionGrid(int selected, Texture[] images, int xCount)
		{
			return GUI.SelectionGrid(selected, images.Select(i => i == null ? string.Empty : i.name).ToArray(), xCount, null);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}

		public static void FlexibleSpace()
		{
		}
	}
}
