/*
 * Static helpers for angles, evenly spaced points and a frame-by-frame tween.
 */
using System.Collections;
using UnityEngine;

public class ToolSet {
	
	//从b看a的角度（度）
	public static float AngleOfPoints2D(Vector2 a, Vector2 b) {
		return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
	}
	
	//count个间隔interval、以offset为中心的点中，第index个的位置
	public static float PointInPointSequence1D(int index, int count, float offset, float interval) {
		// Points are centred on offset: count 3 with interval 10 gives -10, 0, 10; count 4 gives
		// -15, -5, 5, 15.
		return offset + (index - (count - 1) / 2f) * interval;
	}
	
	//在seconds秒内（每秒30帧）移动、缩放到目标
	public static IEnumerator coTweenTransformTo(Transform transform, float seconds, Vector3 localPosition, Vector3 localScale) {
		Vector3 fromPosition = transform.localPosition;
		Vector3 fromScale = transform.localScale;
		// There is one step per yielded frame, so 0.5 s gives 15 steps; if the count rounds to 0,
		// the loop is skipped and the lines after it snap straight to the target.
		int frames = Mathf.RoundToInt(seconds * 30);
		for (int i = 1; i <= frames; i++) {
			yield return 0;
			float t = (float)i / frames;
			transform.localPosition = fromPosition + (localPosition - fromPosition) * t;
			transform.localScale = fromScale + (localScale - fromScale) * t;
		}
		transform.localPosition = localPosition;
		transform.localScale = localScale;
	}
}
