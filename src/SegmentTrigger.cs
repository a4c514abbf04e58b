/*
 * Holds a line segment that can be switched on or off, and tests it against a circle through the
 * point of the segment nearest the circle's centre.
 */
using UnityEngine;

public class SegmentTrigger {
	
	Vector2 start;
	Vector2 end;
	bool enable;
	
	public SegmentTrigger(Vector2 start, Vector2 end) {
		this.start = start;
		this.end = end;
		enable = true;
	}
	
	public void SetEnable(bool enable) {
		this.enable = enable;
	}
	
	public bool IsEnable() {
		return enable;
	}
	
	public void SetPosition(Vector2 start) {
		this.start = start;
	}
	
	public void SetEnd(Vector2 end) {
		this.end = end;
	}
	
	//Whether the segment crosses the circle
	public bool CollideBy(Circle circle) {
		Vector2 segment = end - start;
		float t = 0;
		float lengthSquared = segment.x * segment.x + segment.y * segment.y;
		if (lengthSquared>0) {
			Vector2 toCenter = circle.center - start;
			// For example, with segment (0,0)-(10,0) and centre (15,3), t = 150/100 = 1.5, clamped
			// to 1, so the nearest point is (10,0), about 5.83 away; a zero-length segment keeps t
			// = 0.
			t = Mathf.Clamp01((toCenter.x * segment.x + toCenter.y * segment.y) / lengthSquared);
		}
		Vector2 nearest = start + segment * t;
		return Vector2.Distance(nearest, circle.center)<=circle.radius;
	}
}
