/*
 * A base for entities with hit points. At zero or below, the subclass's Die runs. Destroy also
 * sets dead, so IsDead reports true and later damage is ignored.
 */
using UnityEngine;

public abstract class DamageableEntity : GameEntity {
	
	protected int hitPoints;
	protected bool dead;
	
	//Dead or gone
	public bool IsDead() {
		return dead;
	}
	
	public void BeDamaged(int damage) {
		if (dead) return;
		hitPoints -= damage;
		if (hitPoints<=0) Die();
	}
	
	public abstract void Die();
	
	public override void Destroy() {
		dead = true;
		base.Destroy();
	}
	
	//Clicked: lock on
	protected void AddLockOnClick() {
		gameObject.GetComponent<tk2dUIItem>().OnClick += delegate {
			GameManager.GetInstance().SetLockOn(this);
		};
	}
}
