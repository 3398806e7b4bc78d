using UnityEngine;

/// <summary>
/// GUI rects are laid out on a 360x640 design screen and scaled by the screen height. An axis
/// marked as centred measures the rect's centre from the screen's centre; otherwise the rect's
/// left (top) edge is measured from the screen's left (top).
/// </summary>
public static class Tools
{
	public const float DesignHeight = 640f;

	public struct BoolVector2 {
		public bool x;
		public bool y;
	}

	public static float ScreenHeightCoefficient {
		get { return Screen.height / DesignHeight; }
	}

	public static float ScaleScalar (float value) {
		return value * ScreenHeightCoefficient;
	}

	public static Rect ScaledRect (float x, float y, float width, float height) {
		return ScaledRect (x, y, width, height, true, false);
	}

	public static Rect ScaledRect (float x, float y, float width, float height, bool centerX, bool centerY) {
		float w = ScaleScalar (width), h = ScaleScalar (height);
		return new Rect (centerX ? Screen.width / 2f + ScaleScalar (x) - w / 2f : ScaleScalar (x),
			centerY ? Screen.height / 2f + ScaleScalar (y) - h / 2f : ScaleScalar (y), w, h);
	}

	public static Rect ScaleRect (Rect rect) {
		return ScaleRect (rect, true, false);
	}

	public static Rect ScaleRect (Rect rect, bool centerX) {
		return ScaleRect (rect, centerX, false);
	}

	public static Rect ScaleRect (Rect rect, BoolVector2 center) {
		return ScaleRect (rect, center.x, center.y);
	}

	public static Rect ScaleRect (Rect rect, bool centerX, bool centerY) {
		return ScaledRect (rect.x, rect.y, rect.width, rect.height, centerX, centerY);
	}

	// Touch positions count y up from the bottom, GUI rects down from the top.
	public static bool IsInsideRect (Vector2 touchPos, Rect guiRect) {
		float y = Screen.height - touchPos.y;
		return touchPos.x >= guiRect.x && touchPos.x <= guiRect.x + guiRect.width
			&& y >= guiRect.y && y <= guiRect.y + guiRect.height;
	}

	public static void SetAnimationDuration (Animation animation, string clip, float seconds) {
		animation[clip].speed = animation[clip].length / seconds;
	}

	public static bool RandomBool {
		get { return Random.value < 0.5f; }
	}
}
