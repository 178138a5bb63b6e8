// Stand-in for Unity's legacy immediate-mode GUI (UnityEngine): the texts shown this frame are recorded; buttons react to touches.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn: Box, Label, Button and Toggle texts go to Shown (cleared each frame before OnGUI).
	/// Rects are in pixels with y from the top of the screen.
	/// </summary>
	public static class GUI
	{
		/// <summary>The texts shown by OnGUI this frame.</summary>
		public static readonly List<string> Shown = new List<string>();

		/// <summary>Clears last frame's texts (before OnGUI).</summary>
		internal static void BeginFrame()
		{
			Shown.Clear();
		}

		public static void Box(Rect position, string text)
		{
			Show(text);
		}

		public static void Label(Rect position, string text)
		{
			Show(text);
		}

		/// <summary>True when a touch went down inside the rect this frame.</summary>
		public static bool Button(Rect position, string text)
		{
			Show(text);
			return Pressed(position);
		}

		/// <summary>Flips the value when a touch went down inside the rect this frame.</summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			Show(text);
			return Pressed(position) ? !value : value;
		}

		/// <summary>Returns the value unchanged.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		private static void Show(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				Shown.Add(text);
			}
		}

		private static bool Pressed(Rect position)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began && position.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					return true;
				}
			}
			return false;
		}
	}
}
