using UnityEngine;
using System.Collections.Generic;

public abstract class GameEntity {
	
	public enum BuffType { Freeze, Super }
	
	public GameObject gameObject;
	
	//Type of entity: tower type, enemy classification ...
	protected string type;
	//Position in map pixels
	protected Vector2 position;
	protected float size = 1f;
	protected List<Buff> buffs = new List<Buff>();
	
	public Vector2 GetPosition() {
		return position;
	}
	
	public float GetSize() {
		return size;
	}
	
	public string GetName() {
		return gameObject.name;
	}
	
	public string GetEntityType() {
		return type;
	}
	
	public void AddBuff(Buff buff) {
		buffs.Add(buff);
	}
	
	/// <summary>
	/// Refreshes a buff of the same type and returns whether there was one. A weaker value
	/// leaves the buff as it is; an equal or stronger one takes its value and the longer time.
	/// </summary>
	public bool UpdateBuff(Buff buff) {
		foreach (Buff b in buffs) {
			if (b.GetBuffType()==buff.GetBuffType()) {
				b.Refresh(buff);
				return true;
			}
		}
		return false;
	}
	
	//Value of a buff type, 0 without one
	protected int GetBuffValue(BuffType buffType) {
		foreach (Buff b in buffs) {
			if (b.GetBuffType()==(int)buffType) return b.GetValue();
		}
		return 0;
	}
	
	//Called once a fixed step
	public virtual void Update() {
		for (int i=buffs.Count-1; i>=0; i--) {
			if (!buffs[i].Update()) {
				buffs[i].Destroy();
				buffs.RemoveAt(i);
			}
		}
	}
	
	public virtual void Destroy() {
		foreach (Buff b in buffs) b.Destroy();
		buffs.Clear();
		UnityEngine.Object.Destroy(gameObject);
	}
	
	//Place the object at position
	protected void SetPosition(Vector2 position) {
		this.position = position;
		Vector3 local = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(position.x, position.y, local.z);
	}
	
	/// <summary>
	/// An effect on frontEffectLayer playing the clip type; autoDestroy destroys it when its clip ends,
	/// follow is the entity it keeps to.
	/// </summary>
	public static GameObject GenerateEffect(string type, Vector2 position, float size, bool autoDestroy, GameEntity follow = null) {
		GameObject effect = UnityEngine.Object.Instantiate(ResAndObj.effect) as GameObject;
		effect.name = type;
		effect.transform.parent = ResAndObj.frontEffectLayer;
		effect.transform.localPosition = new Vector3(position.x, position.y, 0);
		effect.transform.localScale = new Vector3(size, size, 1);
		effect.GetComponent<FollowEntity>().entity = follow;
		tk2dSpriteAnimator animator = effect.GetComponent<tk2dSpriteAnimator>();
		animator.Play(type);
		if (autoDestroy) {
			animator.AnimationCompleted = delegate (tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip) {
				UnityEngine.Object.Destroy(effect);
			};
		}
		return effect;
	}
}
