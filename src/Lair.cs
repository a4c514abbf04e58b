using UnityEngine;

public class Lair : Obstacle {
	
	Route route;
	
	public Lair(Integer2 grid, Route route, int direction) : base(grid, "Lair") {
		this.route = route;
		gameObject.GetComponent<tk2dSprite>().SetSprite(ResAndObj.stageMapCollection, "Lair" + direction);
		//Its route gives enemies while it stands
		route.SetLairStanding(true);
	}
	
	public override void Die() {
		if (dead) return;
		route.SetLairStanding(false);
		//The route no longer counts: take back its finished wave
		if (route.IsComboDone()) GameManager.GetInstance().IncubateNumberDecrease(0);
		base.Die();
	}
}
