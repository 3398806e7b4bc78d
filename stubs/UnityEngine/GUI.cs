// Stand-in for Unity's immediate-mode GUI (UnityEngine): each frame records the controls drawn, in order, with their
// on-screen rects and texts (texture names for images); an injected click goes to the first button drawn under it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		internal GUIStyleState Copy () { return (GUIStyleState)MemberwiseClone (); }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState (), active = new GUIStyleState (), hover = new GUIStyleState ();
		public RectOffset padding = new RectOffset (), margin = new RectOffset (), border = new RectOffset ();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public float fixedWidth, fixedHeight;
		public bool wordWrap;

		public GUIStyle () { }
		public GUIStyle (GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy ();
			active = other.active.Copy ();
			hover = other.hover.Copy ();
			padding = other.padding.Copy ();
			margin = other.margin.Copy ();
			border = other.border.Copy ();
			font = other.font;
			fontSize = other.fontSize;
			alignment = other.alignment;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			wordWrap = other.wordWrap;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle button = new GUIStyle (), label = new GUIStyle (), box = new GUIStyle ();
		public GUIStyle horizontalSlider = new GUIStyle (), horizontalSliderThumb = new GUIStyle (), verticalScrollbar = new GUIStyle ();
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
		public Material material = new Material ();
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	}

	public static class GUI
	{
		static GUISkin skinValue, defaultSkin = new GUISkin ();
		internal static List<GUIControl> frame = new List<GUIControl> (), lastFrame = new List<GUIControl> ();
		internal static Vector2? pendingClick, click;
		internal static List<(Vector2 point, float value)> pendingSlides = new List<(Vector2, float)> (), slides = new List<(Vector2, float)> ();
		static readonly Stack<(Vector2 offset, Rect clip)> areas = new Stack<(Vector2, Rect)> ();
		static Vector2 offset;
		static Rect clip;

		public static GUISkin skin { get { return skinValue ?? defaultSkin; } set { skinValue = value; } }
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		/// <summary>
		/// Depth is stored, but nothing here orders controls by it, unlike Unity, where it sets the
		/// drawing and input order of OnGUI scripts.
		/// </summary>
		public static int depth;

		internal static void Reset ()
		{
			skinValue = null;
			defaultSkin = new GUISkin ();
			color = backgroundColor = contentColor = Color.white;
			depth = 0;
			frame = new List<GUIControl> ();
			lastFrame = new List<GUIControl> ();
			pendingClick = click = null;
			pendingSlides.Clear ();
			slides.Clear ();
		}

		internal static void BeginFrame ()
		{
			frame = new List<GUIControl> ();
			click = pendingClick;
			pendingClick = null;
			slides = pendingSlides;
			pendingSlides = new List<(Vector2, float)> ();
			areas.Clear ();
			offset = Vector2.zero;
			clip = new Rect (0, 0, Screen.width, Screen.height);
		}

		internal static void EndFrame () { lastFrame = frame; }

		static Rect Place (Rect r) { return new Rect (r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static Rect Clipped (Rect s)
		{
			float x = Mathf.Max (s.x, clip.x), y = Mathf.Max (s.y, clip.y);
			return new Rect (x, y, Mathf.Max (0, Mathf.Min (s.xMax, clip.xMax) - x), Mathf.Max (0, Mathf.Min (s.yMax, clip.yMax) - y));
		}

		// Records a control that shows on screen; answers whether the point is inside its visible part.
		static bool Record (string kind, string text, Rect r, Vector2? point)
		{
			Rect s = Place (r), visible = Clipped (s);
			if (visible.width <= 0 || visible.height <= 0)
				return false;
			frame.Add (new GUIControl { Kind = kind, Text = text, Rect = s });
			return point.HasValue && visible.Contains (point.Value);
		}

		static string Name (Texture t) { return t != null ? "[" + t.name + "]" : ""; }
		static string Text (string text, GUIStyle style) { return string.IsNullOrEmpty (text) && style != null ? Name (style.normal.background) : text; }

		static bool DoButton (Rect r, string text)
		{
			// A button answers true only in the frame after Engine.Click, and only for the first
			// button drawn under the click. Unlike Unity, nothing is drawn and no mouse or touch
			// events are read.
			if (!Record ("Button", text, r, click))
				return false;
			click = null;
			return true;
		}

		public static bool Button (Rect r, string text) { return DoButton (r, text); }
		public static bool Button (Rect r, string text, GUIStyle style) { return DoButton (r, Text (text, style)); }
		public static bool Button (Rect r, Texture image) { return DoButton (r, Name (image)); }
		/// <summary>
		/// The style is ignored here and only the texture name is recorded, unlike Unity, which
		/// draws the button with that style.
		/// </summary>
		public static bool Button (Rect r, Texture image, GUIStyle style) { return DoButton (r, Name (image)); }
		public static void Label (Rect r, string text) { Record ("Label", text, r, null); }
		public static void Label (Rect r, string text, GUIStyle style) { Record ("Label", Text (text, style), r, null); }
		public static void Label (Rect r, Texture image) { Record ("Texture", Name (image), r, null); }
		public static void Label (Rect r, Texture image, GUIStyle style) { Record ("Texture", Name (image), r, null); }
		public static void DrawTexture (Rect r, Texture image) { Record ("Texture", Name (image), r, null); }

		public static float HorizontalSlider (Rect r, float value, float leftValue, float rightValue)
		{
			Rect s = Place (r);
			foreach (var slide in slides)
				if (Clipped (s).Contains (slide.point)) {
					value = Mathf.Clamp (slide.value, Mathf.Min (leftValue, rightValue), Mathf.Max (leftValue, rightValue));
					slides.Remove (slide);
					break;
				}
			Record ("Slider", value.ToString ("0.00"), r, null);
			return value;
		}

		public static void BeginGroup (Rect r)
		{
			areas.Push ((offset, clip));
			Rect s = Place (r);
			clip = Clipped (s);
			offset = s.position;
		}

		public static void EndGroup () { (offset, clip) = areas.Pop (); }

		/// <summary>
		/// Unlike Unity, no scrollbars are drawn or given room and both always-show flags are
		/// ignored. The returned position is only clamped to the scrollable range.
		/// </summary>
		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Mathf.Clamp (scrollPosition.x, 0, Mathf.Max (0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp (scrollPosition.y, 0, Mathf.Max (0, viewRect.height - position.height));
			areas.Push ((offset, clip));
			Rect s = Place (position);
			clip = Clipped (s);
			offset = s.position - scrollPosition + viewRect.position;
			return scrollPosition;
		}

		public static void EndScrollView () { EndGroup (); }
	}
}
