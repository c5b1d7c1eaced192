// Stand-in for Unity's UnityEngine (not the real engine): GUI (one OnGUI pass a frame, recorded for the host), GUIStyle, GUIStyleState, GUIItem.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct GUIItem { public string Kind; public string Text; public Rect Rect; }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public static class GUI
	{
		public static List<GUIItem> Items = new List<GUIItem>();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static int depth;
		static readonly List<Vector2> sGroups = new List<Vector2>();   // offsets of the open groups

		static Vector2 Offset() { return sGroups.Count == 0 ? new Vector2(0, 0) : sGroups[sGroups.Count - 1]; }

		// the rect in screen coordinates: group offsets, then the matrix
		static Rect ToScreen(Rect aRect)
		{
			Vector2 o = Offset();
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(aRect.x + o.x, aRect.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(aRect.xMax + o.x, aRect.yMax + o.y, 0));
			float x = Mathf.Min(a.x, b.x), y = Mathf.Min(a.y, b.y);
			return new Rect(x, y, Mathf.Max(a.x, b.x) - x, Mathf.Max(a.y, b.y) - y);
		}

		static Rect Record(string aKind, string aText, Rect aRect)
		{
			Rect lScreen = ToScreen(aRect);
			Items.Add(new GUIItem { Kind = aKind, Text = aText, Rect = lScreen });
			return lScreen;
		}

		static string NameOf(Texture aTex) { return aTex == null ? "(null)" : aTex.name; }

		public static void BeginGroup(Rect aRect) { Vector2 o = Offset(); sGroups.Add(new Vector2(o.x + aRect.x, o.y + aRect.y)); }
		/// <summary>
		/// The style is ignored and only the offset is kept; Unity also draws the style's
		/// background and clips the group's contents to its rect.
		/// </summary>
		public static void BeginGroup(Rect aRect, GUIStyle aStyle) { BeginGroup(aRect); }
		public static void EndGroup() { sGroups.RemoveAt(sGroups.Count - 1); }

		public static bool Button(Rect aRect, string aText, GUIStyle aStyle)
		{
			// a button drawn by its style alone is recorded by its background's name
			string lText = string.IsNullOrEmpty(aText) && aStyle != null && aStyle.normal.background != null ? aStyle.normal.background.name : aText;
			Rect lScreen = Record("button", lText, aRect);
			return Input.sClicked && lScreen.Contains(Input.sClickGui);
		}

		public static void Label(Rect aRect, string aText, GUIStyle aStyle) { Record("label", aText, aRect); }
		public static void Label(Rect aRect, Texture aImage, GUIStyle aStyle) { Record("label", NameOf(aImage), aRect); }
		public static void DrawTexture(Rect aRect, Texture aImage) { Record("texture", NameOf(aImage), aRect); }

		public static float HorizontalSlider(Rect aRect, float aValue, float aLeft, float aRight, GUIStyle aSlider, GUIStyle aThumb)
		{
			if (Input.sClicked && ToScreen(aRect).Contains(Input.sClickGui))
			{
				Vector3 lLocal = matrix.inverse.MultiplyPoint3x4(new Vector3(Input.sClickGui.x, Input.sClickGui.y, 0));
				// Only a click that lands inside the rect moves the value, which is set straight
				// from its x position; Unity's slider also follows a thumb that is held and
				// dragged.
				aValue = aLeft + (aRight - aLeft) * (lLocal.x - Offset().x - aRect.xMin) / aRect.width;
			}
			Items.Add(new GUIItem { Kind = "slider", Text = aValue.ToString(CultureInfo.InvariantCulture), Rect = ToScreen(aRect) });
			return aValue;
		}

		// no keyboard focus: nothing is typed into the game's GUI
		public static void SetNextControlName(string aName) { }
		public static void FocusControl(string aName) { }

		internal static void BeginFrame()
		{
			Items = new List<GUIItem>();
			matrix = Matrix4x4.identity;
			color = Color.white;
			depth = 0;
			sGroups.Clear();
		}

		internal static void Reset() { BeginFrame(); }
	}
}
