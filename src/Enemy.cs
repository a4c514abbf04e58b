/*
 * A walking enemy that follows its route by phase and distance. Freeze buffs slow it, it is hidden
 * on underground phases, and it is checked for landmines whenever it enters a new 128-unit grid
 * cell. Its stats per stage and classification are stored in a static table on first use. Past the
 * last phase it either returns to the route's loop entry or, with no loop, costs a life and is
 * removed without reward. A kill pays gold and score, drops an item, and removes it from
 * GameManager's enemys list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : DamageableEntity {
	
	public static int count;
	
	//Speed, Size, Gold, Score by stage and classification
	static Dictionary<string, float[]> data = new Dictionary<string, float[]>();
	
	char classification;
	Route route;
	float speed;
	int gold;
	int score;
	//Walking
	int phase;
	float distance;
	Integer2 grid;
	
	//Caches Speed, Size, Gold and Score from EnemyData
	public static void LoadData(char classification, string stage) {
		string key = stage + "/" + classification;
		// A key already present returns at once, so each stage and classification is read from the
		// XML once.
		if (data.ContainsKey(key)) return;
		XmlReader enemyXml = GameManager.GetInstance().enemyXml;
		string c = classification.ToString();
		data[key] = new float[] {
			enemyXml.ReadFloat("Speed", c, stage),
			enemyXml.ReadFloat("Size", c, stage),
			enemyXml.ReadInt("Gold", c, stage),
			enemyXml.ReadInt("Score", c, stage)
		};
	}
	
	public Enemy(char classification, Route route, int hitPoints) {
		GameManager gm = GameManager.GetInstance();
		this.classification = classification;
		type = classification.ToString();
		this.route = route;
		this.hitPoints = hitPoints;
		
		LoadData(classification, gm.GetStage());
		float[] values = data[gm.GetStage() + "/" + classification];
		speed = values[0];
		size = values[1];
		gold = (int)values[2];
		score = (int)values[3];
		
		gameObject = UnityEngine.Object.Instantiate(ResAndObj.enemy) as GameObject;
		gameObject.name = "Enemy" + count;
		count++;
		gameObject.transform.parent = ResAndObj.frontMapLayer;
		tk2dSpriteAnimator animator = gameObject.GetComponent<tk2dSpriteAnimator>();
		animator.Library = ResAndObj.stageAnimation;
		animator.Play("Enemy" + classification);
		AddLockOnClick();
		
		phase = 0;
		distance = 0;
		grid = route.GetStartGrid();
		Place();
		
		gm.enemys.Add(this);
	}
	
	public bool IsElite() {
		return classification=='S';
	}
	
	public override void Update() {
		base.Update();
		GameManager gm = GameManager.GetInstance();
		
		//A Freeze buff slows it by its percent
		distance += speed * Mathf.Max(0, 100 - GetBuffValue(BuffType.Freeze)) / 100f;
		while (distance>=route.GetPhaseLength(phase)) {
			distance -= route.GetPhaseLength(phase);
			phase++;
			// Past the last phase, a loop entry of zero or more sends it back to that phase,
			// keeping the leftover distance.
			if (phase>=route.GetPhaseNumber()) {
				int loopEnter = route.GetLoopEnter();
				if (loopEnter<0) {
					//At the rabbit
					dead = true;
					// Unlike Die, this path pays no gold or score and drops no item.
					gm.LossLife(1);
					gm.OnDamageableDestroy(this);
					Destroy();
					return;
				}
				phase = loopEnter;
			}
		}
		Place();
		
		//Stepping on a new grid
		Integer2 newGrid = new Integer2(Mathf.FloorToInt(position.x / 128f), Mathf.FloorToInt(position.y / 128f));
		if (!newGrid.Equals(grid)) {
			grid = newGrid;
			// A hidden, underground enemy does not set off landmines.
			if (gameObject.activeSelf && gm.IfStepLandmine(grid)) Die();
		}
	}
	
	//To its place on the route; hidden underground
	void Place() {
		SetPosition(route.GetPositionOnPhase(phase, distance));
		// Direction 2 mirrors the sprite horizontally; every other direction leaves it unflipped.
		float flip = route.GetPhaseDirection(phase)==2 ? -1f : 1f;
		gameObject.transform.localScale = new Vector3(size * flip, size, 1);
		bool underground = route.IsPhaseUnderground(phase);
		// SetActive is called only when the visible state has to change.
		if (gameObject.activeSelf==underground) gameObject.SetActive(!underground);
	}
	
	public override void Die() {
		// Returning on repeat calls keeps the rewards from being paid twice.
		if (dead) return;
		dead = true;
		GameManager gm = GameManager.GetInstance();
		gm.PickUpItem(position, gold, "PickUpGold");
		gm.AddScore(score);
		gm.DropItem(position);
		gm.OnDamageableDestroy(this);
		Destroy();
	}
	
	public override void Destroy() {
		GameManager.GetInstance().enemys.Remove(this);
		base.Destroy();
	}
}
