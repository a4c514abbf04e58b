/*
 * A map obstacle covering a block of grids that starts at its corner grid. Its across size, hit
 * points and gold are read from the obstacle XML by classification, or by the name a subclass
 * passes in. While it stands, its grids are marked Obstacle. When it dies, it sets them back to
 * Land, pays gold times compensation, can give a Clock pick-up and a bomb, and builds its
 * compensate towers at offsets from the corner. It joins GameManager's obstacles list and leaves
 * it in Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle : DamageableEntity {
	
	public static int count;
	
	/// <summary>
	/// A tower to build at the obstacle's corner grid plus offset.
	/// </summary>
	class CompensateTower {
		public string type;
		public int level;
		public Integer2 offset;
	}
	
	Integer2 grid;
	Integer2 across;
	int gold;
	/// <summary>
	/// Multiplies the gold paid on death: 10 gold with compensation 3 pays 30.
	/// </summary>
	int compensation = 1;
	bool bomb;
	int compensateTime;
	List<CompensateTower> compensateTowers = new List<CompensateTower>();
	
	public Obstacle(Integer2 grid, char classification) : this(grid, classification.ToString()) {
		// Only this constructor sets the sprite, named Obstacle plus the classification, from the
		// stage map collection.
		gameObject.GetComponent<tk2dSprite>().SetSprite(ResAndObj.stageMapCollection, "Obstacle" + classification);
	}
	
	//dataName: the classification, or Lair
	protected Obstacle(Integer2 grid, string dataName) {
		GameManager gm = GameManager.GetInstance();
		DataDictionary dd = DataDictionary.GetInstance();
		type = dataName;
		this.grid = grid.Clone();
		across = new Integer2(dd.GetInt(gm.obstacleXml, "x", "Across", dataName), dd.GetInt(gm.obstacleXml, "y", "Across", dataName));
		hitPoints = dd.GetInt(gm.obstacleXml, "HitPoint", dataName);
		gold = dd.GetInt(gm.obstacleXml, "Gold", dataName);
		// Size is the longer side, so a 2×1 obstacle has size 2.
		size = Mathf.Max(across.x, across.y);
		
		gameObject = UnityEngine.Object.Instantiate(ResAndObj.obstacle) as GameObject;
		gameObject.name = "Obstacle" + count;
		count++;
		gameObject.transform.parent = ResAndObj.frontMapLayer;
		//At the centre of its grids
		SetPosition(Map.GetPositionByGrid(grid) + new Vector2((across.x - 1) * 64f, (across.y - 1) * 64f));
		AddLockOnClick();
		
		// Every covered grid is marked. Corner (3, 5) with across 2×1 marks (3, 5) and (4, 5).
		for (int x=0; x<across.x; x++) {
			for (int y=0; y<across.y; y++) {
				gm.map.SetGridType(new Integer2(grid.x+x, grid.y+y), (int)Map.GridType.Obstacle);
			}
		}
		gm.obstacles.Add(this);
	}
	
	public Integer2 GetGrid() {
		return grid;
	}
	
	public Integer2 GetAcross() {
		return across;
	}
	
	public void SetCompensation(int compensation) {
		this.compensation = compensation;
	}
	
	public void SetBomb(bool bomb) {
		this.bomb = bomb;
	}
	
	//Seconds given as a Clock pick-up
	public void SetCompensateTime(int time) {
		compensateTime = time;
	}
	
	//Built at grid + offset when it dies; a later tower at the same offset replaces the earlier
	public void AddCompensateTower(string type, int level, Integer2 offset) {
		compensateTowers.RemoveAll(delegate (CompensateTower t) { return t.offset.Equals(offset); });
		CompensateTower tower = new CompensateTower();
		tower.type = type;
		tower.level = level;
		tower.offset = offset.Clone();
		compensateTowers.Add(tower);
	}
	
	public override void Die() {
		// Returning on repeat calls means the rewards, the bomb and the towers come only once.
		if (dead) return;
		dead = true;
		GameManager gm = GameManager.GetInstance();
		gm.PickUpItem(position, gold * compensation, "PickUpGold");
		// The Clock pick-up appears only when a positive time was set.
		if (compensateTime>0) gm.PickUpItem(position, compensateTime, "Clock");
		if (bomb) gm.AddBomb(grid, across);
		// The grids go back to Land before the compensate towers are created.
		for (int x=0; x<across.x; x++) {
			for (int y=0; y<across.y; y++) {
				gm.map.SetGridType(new Integer2(grid.x+x, grid.y+y), (int)Map.GridType.Land);
			}
		}
		foreach (CompensateTower t in compensateTowers) {
			new Tower(t.type, t.level, new Integer2(grid.x+t.offset.x, grid.y+t.offset.y));
		}
		gm.OnDamageableDestroy(this);
		Destroy();
	}
	
	public override void Destroy() {
		GameManager.GetInstance().obstacles.Remove(this);
		base.Destroy();
	}
}
