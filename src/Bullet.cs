/*
 * A projectile fired by a tower that homes in on one damageable target. It moves a fixed speed
 * each update and deals its damage once the target is within one step. Its level's damage and
 * speed come through DataDictionary's cache, and the damage passes through the firing tower's
 * BoostDamage. It joins GameManager's bullets list when created and leaves it in Destroy.
 */
using UnityEngine;

public class Bullet : GameEntity {
	
	public static int count;
	
	DamageableEntity target;
	int damage;
	int speed;
	float rotation;
	
	//Caches a level's data
	public static void LoadData(string type, int level) {
		DataDictionary dd = DataDictionary.GetInstance();
		XmlReader bulletXml = GameManager.GetInstance().bulletXml;
		dd.GetInt(bulletXml, "Damage", "Level" + level, type);
		dd.GetInt(bulletXml, "Speed", "Level" + level, type);
	}
	
	public Bullet(string type, int level, Tower from, DamageableEntity target) {
		GameManager gm = GameManager.GetInstance();
		this.type = type;
		this.target = target;
		
		LoadData(type, level);
		DataDictionary dd = DataDictionary.GetInstance();
		damage = from.BoostDamage(dd.GetInt(gm.bulletXml, "Damage", "Level" + level, type));
		speed = dd.GetInt(gm.bulletXml, "Speed", "Level" + level, type);
		if (gm.bulletXml.IsNodeExist("Rotation", type)) rotation = gm.bulletXml.ReadFloat("Rotation", type);
		
		gameObject = UnityEngine.Object.Instantiate(ResAndObj.bullet) as GameObject;
		// count goes up with each bullet, so the names run Bullet0, Bullet1 and so on.
		gameObject.name = "Bullet" + count;
		count++;
		gameObject.transform.parent = ResAndObj.frontEffectLayer;
		SetPosition(from.GetPosition());
		if (gm.bulletXml.IsNodeExist("Animation", type)) {
			gameObject.GetComponent<tk2dSpriteAnimator>().Play(type);
		} else {
			gameObject.GetComponent<tk2dSprite>().SetSprite(type);
		}
		
		gm.bullets.Add(this);
	}
	
	public override void Update() {
		base.Update();
		//Gone with its target
		if (target.IsDead() || !target.gameObject.activeSelf) {
			Destroy();
			return;
		}
		Vector2 toTarget = target.GetPosition() - position;
		// A hit lands once the remaining gap is at most one step. With speed 20 and 15 units left,
		// it damages now instead of overshooting.
		if (toTarget.magnitude<=speed) {
			target.BeDamaged(damage);
			Destroy();
			return;
		}
		SetPosition(position + toTarget.normalized * speed);
		// Without a Rotation node, rotation stays 0 and the sprite is not turned.
		if (rotation!=0) gameObject.transform.Rotate(0, 0, rotation);
	}
	
	public override void Destroy() {
		GameManager.GetInstance().bullets.Remove(this);
		base.Destroy();
	}
}
