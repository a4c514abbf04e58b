/*
 * A boss that walks around and around the first route that GetRoutes reports as not a lair route.
 * Its speed and size are read from the Bosses section of the enemy XML for its type. Each Update
 * adds speed to its distance and moves it along the route. Damage only lowers its hit points. The
 * hit that takes them to zero or below ends flash mode and starts GameManager's OnBossDie
 * coroutine, passing the index of its type among the Bosses entries.
 */
using UnityEngine;

public class Boss : GameEntity {
	
	int hitPoints;
	float speed;
	Route route;
	//Walking
	int phase;
	float distance;
	
	public Boss(string type, int hitPoints) {
		GameManager gm = GameManager.GetInstance();
		this.type = type;
		this.hitPoints = hitPoints;
		speed = gm.enemyXml.ReadFloat("Speed", type, "Bosses");
		size = gm.enemyXml.ReadFloat("Size", type, "Bosses");
		
		//The first ground route
		foreach (Route r in gm.map.GetRoutes()) {
			if (!r.IsLairRoute()) {
				route = r;
				break;
			}
		}
		
		gameObject = UnityEngine.Object.Instantiate(ResAndObj.boss) as GameObject;
		gameObject.name = "Boss";
		gameObject.transform.parent = ResAndObj.frontMapLayer;
		gameObject.transform.localScale = new Vector3(size, size, 1);
		tk2dSpriteAnimator animator = gameObject.GetComponent<tk2dSpriteAnimator>();
		animator.Library = ResAndObj.stageAnimation;
		animator.Play(type);
		SetPosition(route.GetPositionOnPhase(0, 0));
	}
	
	public bool IsDead() {
		return hitPoints<=0;
	}
	
	public void BeDamaged(int damage) {
		// Damage after death is ignored, so the hit that crosses zero is the only one that starts
		// OnBossDie.
		if (IsDead()) return;
		hitPoints -= damage;
		if (IsDead()) {
			GameManager gm = GameManager.GetInstance();
			gm.EndFlashMode();
			gm.StartCoroutine("OnBossDie", DataDictionary.GetInstance().GetList(gm.enemyXml, "Bosses").IndexOf(type));
		}
	}
	
	public Circle GetCollider() {
		// The radius grows with size: 64 units at size 1, 96 at size 1.5.
		return new Circle(position, 64f * size);
	}
	
	//Round and round its route
	public override void Update() {
		base.Update();
		if (IsDead()) return;
		distance += speed;
		// Leftover distance carries into the next phases, and the modulo sends the last phase back
		// to 0. With phase lengths 100 and 50, distance 90 plus speed 80 gives 170, then 70 in
		// phase 1, then 20 in phase 0.
		while (distance>=route.GetPhaseLength(phase)) {
			distance -= route.GetPhaseLength(phase);
			phase = (phase + 1) % route.GetPhaseNumber();
		}
		SetPosition(route.GetPositionOnPhase(phase, distance));
	}
}
