/*
 * A timed effect with a type, a percent value and a count of fixed steps left, plus an optional
 * effect object that Destroy removes.
 */
using UnityEngine;

public class Buff {
	
	int type;
	//Fixed steps left
	int duration;
	//Percent
	int value;
	GameObject effect;
	
	public Buff(int type, int duration, int value) {
		this.type = type;
		this.duration = duration;
		this.value = value;
	}
	
	public void SetEffect(GameObject effect) {
		this.effect = effect;
	}
	
	public int GetBuffType() {
		return type;
	}
	
	public int GetValue() {
		return value;
	}
	
	//Counts down a fixed step, false when expired
	public bool Update() {
		// With duration N, the Nth call returns false.
		duration--;
		return duration>0;
	}
	
	/// <summary>
	/// A weaker incoming buff is ignored. An equal or stronger one takes over the value, but it
	/// lengthens the duration only if its own is longer.
	/// </summary>
	public void Refresh(Buff buff) {
		if (buff.value<value) return;
		value = buff.value;
		if (buff.duration>duration) duration = buff.duration;
	}
	
	public void Destroy() {
		if (effect!=null) UnityEngine.Object.Destroy(effect);
		effect = null;
	}
}
