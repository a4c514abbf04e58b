/*
 * A plain circle, a center and a radius, which Boss returns as its collider.
 */
using UnityEngine;

public class Circle {
	
	public Vector2 center;
	public float radius;
	
	public Circle(Vector2 center, float radius) {
		this.center = center;
		this.radius = radius;
	}
}
