using UnityEngine;
using System.Collections.Generic;

public class Route {
	
	//One enemy every so many fixed steps
	const int incubateInterval = 40;
	
	class Phase {
		public int direction;
		public int step;
		public bool underground;
		public bool loopEnter;
		public Integer2 start;
	}
	
	Integer2 startGrid;
	bool isLair;
	List<Phase> phases = new List<Phase>();
	
	//Incubation
	List<char> combo = new List<char>();
	int scope;
	bool minute;
	int incubateCounter;
	bool comboDone = true;
	bool lairStanding;
	
	//Direction: 0 right, 1 up, 2 left, 3 down
	static Integer2 DirectionVector(int direction) {
		switch (direction) {
		case 0:
			return new Integer2(1, 0);
		case 1:
			return new Integer2(0, 1);
		case 2:
			return new Integer2(-1, 0);
		case 3:
			return new Integer2(0, -1);
		}
		Debug.LogError("Invalid direction: " + direction);
		return new Integer2(0, 0);
	}
	
	public Route(Integer2 startGrid, bool isLair) {
		this.startGrid = startGrid.Clone();
		this.isLair = isLair;
	}
	
	public void AddPhase(int direction, int step, bool underground, bool loopEnter) {
		Phase phase = new Phase();
		phase.direction = direction;
		phase.step = step;
		phase.underground = underground;
		phase.loopEnter = loopEnter;
		phase.start = phases.Count==0 ? startGrid.Clone() : GetPhaseEnd(phases.Count-1);
		phases.Add(phase);
	}
	
	public int GetPhaseNumber() {
		return phases.Count;
	}
	
	public int GetPhaseDirection(int index) {
		return phases[index].direction;
	}
	
	public bool IsPhaseUnderground(int index) {
		return phases[index].underground;
	}
	
	//Length in map pixels
	public float GetPhaseLength(int index) {
		return phases[index].step * 128f;
	}
	
	//Index of the LoopEnter phase, -1 for none
	public int GetLoopEnter() {
		for (int i=0; i<phases.Count; i++) {
			if (phases[i].loopEnter) return i;
		}
		return -1;
	}
	
	//Map position distance pixels into a phase
	public Vector2 GetPositionOnPhase(int index, float distance) {
		Integer2 vector = DirectionVector(phases[index].direction);
		return Map.GetPositionByGrid(phases[index].start) + new Vector2(vector.x, vector.y) * distance;
	}
	
	Integer2 GetPhaseEnd(int index) {
		Integer2 vector = DirectionVector(phases[index].direction);
		return new Integer2(phases[index].start.x + vector.x * phases[index].step, phases[index].start.y + vector.y * phases[index].step);
	}
	
	/// <summary>
	/// ORs each road grid's links into roadMap: 1 left, 2 right, 4 down, 8 up.
	/// </summary>
	public int[, ] AddRoadToGridMap(int[, ] roadMap, bool underground) {
		int[] links = new int[] {2, 8, 1, 4};
		foreach (Phase phase in phases) {
			if (phase.underground && !underground) continue;
			Integer2 vector = DirectionVector(phase.direction);
			Integer2 grid = phase.start.Clone();
			for (int i=0; i<phase.step; i++) {
				roadMap[grid.x, grid.y] |= links[phase.direction];
				grid.x += vector.x;
				grid.y += vector.y;
				roadMap[grid.x, grid.y] |= links[(phase.direction + 2) % 4];
			}
		}
		return roadMap;
	}
	
	public bool IsLairRoute() {
		return isLair;
	}
	
	public Integer2 GetStartGrid() {
		return startGrid.Clone();
	}
	
	//A portal where underground phases go in and where they come out
	public void AddPortalValueToList(List<Map.PortalValue> list) {
		for (int i=0; i<phases.Count; i++) {
			if (!phases[i].underground) continue;
			if (i==0 || !phases[i-1].underground) {
				Map.PortalValue portal = new Map.PortalValue();
				portal.grid = phases[i].start.Clone();
				portal.direction = phases[i].direction;
				list.Add(portal);
			}
			if (i==phases.Count-1 || !phases[i+1].underground) {
				Map.PortalValue portal = new Map.PortalValue();
				portal.grid = GetPhaseEnd(i);
				portal.direction = phases[i].direction;
				list.Add(portal);
			}
		}
	}
	
	public void SetLairStanding(bool standing) {
		lairStanding = standing;
	}
	
	//Whether this wave's combo has all been given
	public bool IsComboDone() {
		return comboDone;
	}
	
	public void ToIncubateEnemyTheme(List<char> combo, int scope) {
		this.combo = new List<char>(combo);
		this.scope = scope;
		minute = false;
		incubateCounter = 0;
		comboDone = false;
	}
	
	//Minute mode adds to what is left to give
	public void ToIncubateEnemyMinute(List<char> combo) {
		this.combo.AddRange(combo);
		minute = true;
		comboDone = false;
	}
	
	public void Update() {
		if (!IsActive() || comboDone) return;
		if (combo.Count>0) {
			if (incubateCounter<=0) {
				char classification = combo[0];
				combo.RemoveAt(0);
				new Enemy(classification, this, GetHitPoint(classification));
				incubateCounter = incubateInterval;
			}
			incubateCounter--;
		}
		if (combo.Count==0) {
			comboDone = true;
			GameManager.GetInstance().IncubateNumberIncrease(0);
		}
	}
	
	int GetHitPoint(char classification) {
		GameManager gm = GameManager.GetInstance();
		if (minute) return DataDictionary.GetInstance().GetInt(gm.enemyXml, "HitPoint", classification.ToString(), gm.GetStage(), "Minute");
		return DataDictionary.GetInstance().GetInt(gm.enemyComboXml, classification.ToString(), "HitPoint", "Scope" + scope, "Theme");
	}
	
	/// <summary>
	/// A lair route while its lair stands; a ground route always, but in Minute mode only while
	/// it has enemies to give.
	/// </summary>
	public bool IsActive() {
		if (isLair) return lairStanding;
		if (GameManager.GetInstance().GetMode()==2) return !comboDone;
		return true;
	}
}
