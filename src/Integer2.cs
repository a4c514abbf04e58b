/*
 * A mutable integer grid coordinate with value comparison, copying and "(x, y)" text.
 */
using UnityEngine;

public class Integer2 {
	public int x, y;

	public Integer2(int x, int y) {
		this.x = x;
		this.y = y;
	}
	
	/// <summary>
	/// Overloads rather than overrides Equals, so == and hashed collections still compare
	/// references; returns false for null.
	/// </summary>
	public bool Equals(Integer2 another) {
		if (another == null) return false;
		return another.x==x && another.y==y;
	}
	
	public Integer2 Clone() {
		return new Integer2(x, y);
	}
	
	public override string ToString() {
		return "(" + x + ", " + y + ")";
	}
	
	public static readonly Integer2 zero = new Integer2(0, 0);
}
