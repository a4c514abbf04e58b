/*
 * A tower placed on the map grid. The constructor reads the level's stats from the tower XML,
 * instantiates the tower prefab on the front map layer, marks its cell as Tower and joins
 * GameManager's towers; Destroy undoes the last two. Each Update spends one cool-down step. At
 * zero, the tower attacks in one of three ways chosen by its XML node: it fires a bullet, puts a
 * Freeze buff on every enemy in range, or damages everything in range directly. Only a real attack
 * plays the animation and sound and restarts the cool-down.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tower : GameEntity {
	
	/// <summary>
	/// This is static, so it numbers tower objects across all towers (Tower0, Tower1, ...) and is
	/// never lowered.
	/// </summary>
	public static int count;
	
	int level;
	Integer2 grid;
	//Bullet type of a bullet tower, null for the others
	string bulletType;
	bool assist;
	int attackSpeed;
	int range;
	int damage;
	//Fixed steps until it can attack again
	int coolDown;
	
	//Caches a level's data
	public static void LoadData(string type, int level) {
		DataDictionary dd = DataDictionary.GetInstance();
		XmlReader towerXml = GameManager.GetInstance().towerXml;
		string levelString = "Level" + level;
		dd.GetInt(towerXml, "Price", levelString, type);
		dd.GetInt(towerXml, "AttackSpeed", levelString, type);
		dd.GetInt(towerXml, "Range", levelString, type);
		dd.GetInt(towerXml, "Damage", levelString, type);
	}
	
	public Tower(string type, int level, Integer2 grid) {
		GameManager gm = GameManager.GetInstance();
		this.type = type;
		this.level = level;
		this.grid = grid.Clone();
		
		LoadData(type, level);
		DataDictionary dd = DataDictionary.GetInstance();
		string levelString = "Level" + level;
		attackSpeed = dd.GetInt(gm.towerXml, "AttackSpeed", levelString, type);
		range = dd.GetInt(gm.towerXml, "Range", levelString, type);
		damage = dd.GetInt(gm.towerXml, "Damage", levelString, type);
		// A Bullet node makes this a bullet tower; without one, bulletType stays null, and an
		// Assist node then picks the buff branch in Update.
		if (gm.towerXml.IsNodeExist("Bullet", type)) bulletType = gm.towerXml.ReadString("Type", "Bullet", type);
		assist = gm.towerXml.IsNodeExist("Assist", type);
		
		gameObject = UnityEngine.Object.Instantiate(ResAndObj.tower) as GameObject;
		gameObject.name = "Tower" + count;
		count++;
		gameObject.transform.parent = ResAndObj.frontMapLayer;
		SetPosition(Map.GetPositionByGrid(grid));
		gameObject.GetComponent<tk2dSpriteAnimator>().Play(type + "Common");
		ShowUpgradeHint(false);
		
		gm.map.SetGridType(grid, (int)Map.GridType.Tower);
		gm.towers.Add(this);
	}
	
	public int GetLevel() {
		return level;
	}
	
	public void ShowUpgradeHint(bool show) {
		gameObject.transform.FindChild("UpgradeHint").gameObject.SetActive(show);
	}
	
	//Damage raised by a Super buff
	public int BoostDamage(int damage) {
		// This is integer math: damage 50 with a Super value of 20 gives 50 * 120 / 100 = 60.
		return damage * (100 + GetBuffValue(BuffType.Super)) / 100;
	}
	
	public override void Update() {
		base.Update();
		if (coolDown>0) {
			coolDown--;
			return;
		}
		
		GameManager gm = GameManager.GetInstance();
		List<Enemy> inRange = new List<Enemy>();
		foreach (Enemy e in gm.enemys) {
			if (IsTargetable(e)) inRange.Add(e);
		}
		
		if (bulletType!=null) {
			//The lock-on first, else the first enemy in range
			DamageableEntity target = gm.GetLockOn();
			// If the lock-on is out of range, dead or inactive, the tower falls back to the first
			// enemy found in range, in gm.enemys order.
			if (!IsTargetable(target)) target = inRange.Count>0 ? inRange[0] : null;
			if (target==null) return;
			new Bullet(bulletType, level, this, target);
		} else if (assist) {
			if (inRange.Count==0) return;
			foreach (Enemy e in inRange) {
				Buff buff = new Buff((int)BuffType.Freeze, GetCoolDown(), damage);
				// An existing buff is refreshed when UpdateBuff accepts it; a new one is added
				// only when it does not.
				if (!e.UpdateBuff(buff)) e.AddBuff(buff);
			}
			GenerateAttackEffect();
		} else {
			//Every enemy in range, and a locked-on obstacle in range
			List<DamageableEntity> targets = new List<DamageableEntity>();
			foreach (Enemy e in inRange) targets.Add(e);
			DamageableEntity lockOn = gm.GetLockOn();
			// Enemies are excluded here because every enemy in range is already in the list, so
			// none is hit twice.
			if (!(lockOn is Enemy) && IsTargetable(lockOn)) targets.Add(lockOn);
			if (targets.Count==0) return;
			int boosted = BoostDamage(damage);
			foreach (DamageableEntity target in targets) target.BeDamaged(boosted);
			GenerateAttackEffect();
		}
		
		gameObject.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(type + "Attack", 0);
		gm.ac.PlaySound(ResAndObj.audioTowers[type]);
		coolDown = GetCoolDown();
	}
	
	//Cool-down in fixed steps, shortened by a Freeze buff
	int GetCoolDown() {
		// The cool-down is in integer steps: attackSpeed 25 gives 10000 / 16 = 625 and 625 / 25 =
		// 25, and a Freeze value of 20 cuts that to 25 * 80 / 100 = 20. attackSpeed must not be 0.
		return 10000 / 16 / attackSpeed * (100 - GetBuffValue(BuffType.Freeze)) / 100;
	}
	
	//Alive, above ground and in range; an obstacle's range reaches its edge
	bool IsTargetable(DamageableEntity target) {
		if (target==null || target.IsDead() || !target.gameObject.activeSelf) return false;
		// A target of size 1 uses the plain range, and each extra size unit adds 64, so range 150
		// reaches 278 for size 3.
		return Vector2.Distance(position, target.GetPosition())<=range + 64f * (target.GetSize() - 1f);
	}
	
	void GenerateAttackEffect() {
		string levelString = "Level" + level;
		XmlReader towerXml = GameManager.GetInstance().towerXml;
		if (!towerXml.IsNodeExist("Effect", "AttackArea", levelString, type)) return;
		GameObject effect = GenerateEffect(towerXml.ReadString("Effect", "AttackArea", levelString, type), position, range / 100f, true, this);
		effect.name += " (" + GetName() + ")";
	}
	
	public override void Destroy() {
		GameManager.GetInstance().map.SetGridType(grid, (int)Map.GridType.Land);
		GameManager.GetInstance().towers.Remove(this);
		base.Destroy();
	}
}
