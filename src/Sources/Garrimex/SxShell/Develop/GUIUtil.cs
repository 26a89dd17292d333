/*
 * Scales immediate-mode GUI drawn for a 1080 by 1920 layout to the real screen, e.g. a 540-wide
 * screen halves x.
 */
using UnityEngine;

public class GUIUtil {
	public GUIUtil() {
	}

	public static void GUIAdjust() {
		float scale_x = Screen.width / 1080.0f;
		float scale_y = Screen.height / 1920.0f;
		GUI.matrix = Matrix4x4.TRS(
			new Vector3(0.0f, 0.0f, 0.0f),
			Quaternion.Euler(0.0f, 0.0f, 0.0f),
			new Vector3(scale_x, scale_y, 1.0f));
	}
}
