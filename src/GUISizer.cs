/*
 * Helpers for OnGUI code laid out on a fixed 600 by 450 virtual screen. BeginGUI saves the current
 * GUI.matrix on a stack and multiplies in a uniform scale with centring offset; EndGUI restores
 * it, so the two calls must be paired.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISizer {
		
		private static List<Matrix4x4> stack = new List<Matrix4x4>();
		
		private static float WIDTH = 600;
		private static float HEIGHT = 450;
		
		public static void BeginGUI ()
		{
				stack.Add (GUI.matrix);
				Matrix4x4 m = new Matrix4x4 ();
				float w = Screen.width;
				float h = Screen.height;
				float r = w / h;
				float scale = 1f;
				Vector3 trans = Vector3.zero;
			
				// A screen narrower than 4:3 fits the width and centres vertically; otherwise it
				// fits the height and centres horizontally. Example: 1920x1080 gives scale 2.4 and
				// an x offset of (1920 - 1440) / 2 = 240.
				if (r < WIDTH / HEIGHT) {
						scale = Screen.width / WIDTH;
						trans.y += (Screen.height - HEIGHT * scale) * 0.5f;
				} else {
						scale = Screen.height / HEIGHT;
						trans.x += (Screen.width - WIDTH * scale) * 0.5f;
				}
				m.SetTRS (trans, Quaternion.identity, Vector3.one * scale);
				GUI.matrix *= m;
		}
	
	public static void EndGUI ()
	{
			GUI.matrix = stack [stack.Count - 1];
			stack.RemoveAt (stack.Count - 1);
	}
	
	public static void DrawOutline (Rect position, string text, GUIStyle style, Color outColor, Color inColor)
	{
		// Draws the text in outColor shifted one unit left, right, up and down, then in inColor at
		// the original spot; the style is left holding inColor.
		style.normal.textColor = outColor;
		position.x--;
		GUI.Label(position, text, style);
		position.x+=2;
		GUI.Label(position, text, style);
		position.x--;
		position.y--;
		GUI.Label(position, text, style);
		position.y+=2;
		GUI.Label(position, text, style);
		position.y--;
		style.normal.textColor = inColor;
		GUI.Label(position, text, style);
	}
}
