/*
 * Builds and tears down one level's board on a 12 by 7 grid from the map XML: background, rabbit,
 * routes, road tiles, start points or lairs, portals, obstacles and towers. Two arrays hold the
 * board state: roadMap keeps a connection bitmask per cell, and gridMap keeps one GridType per
 * cell, with SetGridType limiting each cell to one occupant. BuildLevel calls CleanLevel first,
 * and Update, the queries and the incubate methods rely on the arrays and routes a build leaves
 * behind. At each wave one of the incubate methods turns XML combos or random letters into a
 * character list per route.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Map {
	
	/// <summary>
	/// Filled by BuildLevel, one per XML route entry in file order; null before the first build and
	/// after CleanLevel, so Update and the route counters must not run then.
	/// </summary>
	Route[] routes;
	
	//Construct
	Integer2 rabbitGrid;
	List<PortalValue> portalValues;
	
	//Update
	int[, ] roadMap;
	/// <summary>
	/// roadMap above and this array are both indexed [x, y] with x in 0..11 and y in 0..6; roadMap
	/// stores road bitmasks, gridMap stores GridType values with 0 meaning empty.
	/// </summary>
	int[, ] gridMap;
	
	//Control
	GameObject backgroundObj;
	GameObject rabbitObj;
	List<GameObject> roadObjs;
	List<GameObject> startPointObjs;
	List<GameObject> portalObjs;
	
	public Map() {

	}
	
	public void Update() {
		foreach (Route route in routes) {
			route.Update();
		}
	}
	
	/// <summary>
	/// Replaces both maps with fresh zeroed 12 by 7 arrays rather than null, so IsRoad and IsEmpty
	/// still work between levels, and destroys every object the previous build spawned.
	/// </summary>
	public void CleanLevel() {
		rabbitGrid = null;
		routes = null;
		portalValues = null;
		
		roadMap = new int[12, 7];
		gridMap = new int[12, 7];
		
		UnityEngine.Object.Destroy(backgroundObj);
		UnityEngine.Object.Destroy(rabbitObj);
		if (roadObjs!=null) {
			foreach (GameObject roadObj in roadObjs) UnityEngine.Object.Destroy(roadObj);
			roadObjs = null;
		}
		if (startPointObjs!=null) {
			foreach (GameObject startPointObj in startPointObjs) UnityEngine.Object.Destroy(startPointObj);
			startPointObjs = null;
		}
		if (portalObjs!=null) {
			foreach (GameObject portalObj in portalObjs) UnityEngine.Object.Destroy(portalObj);
			portalObjs = null;
		}
	}
	
	//mode: Theme-0, Challenge-1, Minute-2
	public void BuildLevel(int mode, string stage, int level) {
		
		// Runs first so grid marks left by an earlier level don't make this build's SetGridType
		// calls log cells as already occupied.
		CleanLevel();
		
		//Get game mode string
		string levelString = "Level" + level;
		string modeString = string.Empty;
		// An unknown mode is only logged; the build carries on.
		if (mode==0) modeString = "Theme";
		else if (mode==1) modeString = "Challenge";
		else if (mode==2) modeString = "Minute";
		else Debug.LogError("Invalid game mode: " + mode);
		
		/*---BACKGROUND---*/
		backgroundObj = UnityEngine.Object.Instantiate(ResAndObj.background) as GameObject;
		backgroundObj.name = "Background";
		backgroundObj.transform.parent = ResAndObj.backgroundLayer;
		backgroundObj.transform.localPosition = new Vector3(768, 512, 0);
		backgroundObj.GetComponent<tk2dSprite>().SetSprite(ResAndObj.stageMapCollection, "Background");
		
		/*---RABBIT---*/
		if (mode==0 || mode==1) {
			// Only Theme and Challenge place a rabbit; in Minute mode rabbitGrid stays null, so
			// IsRabbit returns false and GetRabbitGrid returns null.
			int x = GameManager.GetInstance().mapXml.ReadInt("x", "Grid", "Rabbit", levelString, stage, modeString);
			int y = GameManager.GetInstance().mapXml.ReadInt("y", "Grid", "Rabbit", levelString, stage, modeString);
			rabbitGrid = new Integer2(x, y);
			
			rabbitObj = UnityEngine.Object.Instantiate(ResAndObj.rabbit) as GameObject;
			rabbitObj.name = "Rabbit";
			rabbitObj.transform.parent = ResAndObj.frontMapLayer;
			Vector2 position = GetPositionByGrid(rabbitGrid);
			// Lifts the rabbit 30 units above the cell centre given by GetPositionByGrid.
			position.y += 30;
			rabbitObj.transform.localPosition = position;
			rabbitObj.GetComponent<tk2dSpriteAnimator>().Library = ResAndObj.stageAnimation;
			rabbitObj.GetComponent<tk2dSpriteAnimator>().Play("Rabbit");
			
			SetGridType(rabbitGrid, (int)GridType.Rabbit);
		}
		
		/*---ROUTES---*/
		List<XmlReader> routeList = GameManager.GetInstance().mapXml.ReadList("Routes", levelString, stage, modeString);
		// Each route is built from its start grid and Lair flag, then gets its phases appended in
		// XML order as direction, step count, underground flag and loop-enter flag.
		routes = new Route[routeList.Count];
		for (int i=0; i<routeList.Count; i++) {
			int xRoute = routeList[i].ReadInt("x", "Grid", "StartPoint");
			int yRoute = routeList[i].ReadInt("y", "Grid", "StartPoint");
			bool isLair = routeList[i].IsNodeExist("Lair", "StartPoint");
			routes[i] = new Route(new Integer2(xRoute, yRoute), isLair);
			
			List<XmlReader> phaseList = routeList[i].ReadList("Phases");
			for (int j=0; j<phaseList.Count; j++) {
				routes[i].AddPhase(phaseList[j].ReadInt("Direction"), phaseList[j].ReadInt("Step"),
					phaseList[j].IsNodeExist("Underground"), phaseList[j].IsNodeExist("LoopEnter"));
			}
		}
		
		/*---ROAD---*/
		roadMap = new int[12, 7];
		// The same array is passed through every route in turn, and each call's result replaces
		// it, so later routes see what earlier ones wrote.
		foreach (Route route in routes) {
			roadMap = route.AddRoadToGridMap(roadMap, false);
		}
		roadObjs = new List<GameObject>();
		for (int x=0; x<roadMap.GetLength(0); x++) {
			for (int y=0; y<roadMap.GetLength(1); y++) {
				// Each value is a bitmask of the sides a road leaves through: 1 and 2 are
				// opposite, as are 4 and 8, so 3 and 12 are straights, two crossing bits make a
				// corner, three a fork and 15 a cross. Example: 10 is 2+8, a corner drawn
				// unrotated, and 9 is 1+8, the same corner turned 90 degrees.
				if (roadMap[x, y]>0) {
					string spriteName = string.Empty;
					float rotation = 0;
					switch (roadMap[x, y]) {
					case 2:
						spriteName = "RoadEnd";
						break;
					case 8:
						spriteName = "RoadEnd";
						rotation = 90;
						break;
					case 1:
						spriteName = "RoadEnd";
						rotation = 180;
						break;
					case 4:
						spriteName = "RoadEnd";
						rotation = 270;
						break;
					case 3:
						// Straights and corners pick a random art variant; integer Random.Range
						// excludes its upper bound, so straights use 0 to 3 and corners 0 to 2.
						spriteName = "RoadStraight" + UnityEngine.Random.Range(0, 4);
						break;
					case 12:
						spriteName = "RoadStraight" + UnityEngine.Random.Range(0, 4);
						rotation = 90;
						break;
					case 10:
						spriteName = "RoadCorner" + UnityEngine.Random.Range(0, 3);
						break;
					case 9:
						spriteName = "RoadCorner" + UnityEngine.Random.Range(0, 3);
						rotation = 90;
						break;
					case 5:
						spriteName = "RoadCorner" + UnityEngine.Random.Range(0, 3);
						rotation = 180;
						break;
					case 6:
						spriteName = "RoadCorner" + UnityEngine.Random.Range(0, 3);
						rotation = 270;
						break;
					case 7:
						spriteName = "RoadFork";
						break;
					case 14:
						spriteName = "RoadFork";
						rotation = 90;
						break;
					case 11:
						spriteName = "RoadFork";
						rotation = 180;
						break;
					case 13:
						spriteName = "RoadFork";
						rotation = 270;
						break;
					case 15:
						spriteName = "RoadCross";
						break;
					default:
						Debug.LogError("Invalid road type: roadMap[" + x + ", " + y + "] " + roadMap[x, y]);
						break;
					}
					
					GameObject roadObj = UnityEngine.Object.Instantiate(ResAndObj.road) as GameObject;
					roadObj.name = "Road";
					roadObj.transform.parent = ResAndObj.roadLayer;
					// Road tiles sit 20 units below the cell centre.
					roadObj.transform.localPosition = GetPositionByGrid(new Integer2(x, y)) + new Vector2(0, -20);
					roadObj.transform.Rotate(0, 0, rotation);
					roadObj.GetComponent<tk2dSprite>().SetSprite(ResAndObj.stageMapCollection, spriteName);
					
					roadObjs.Add(roadObj);
				}
			}
		}
		
		/*---STARTPOINT---*/
		for (int i=0; i<routeList.Count; i++) {
			// The lair's grid is shifted from the route start by its Direction: 1 takes x-1, 2
			// takes x-1 and y-1, 3 takes y-1, and any other value keeps the start cell. Lairs get
			// no start-point object or StartPoint mark, and they load their settings from the Lair
			// node through the obstacle path.
			if (routes[i].IsLairRoute()) {
				int direction = routeList[i].ReadInt("Direction", "Lair", "StartPoint");
				Integer2 grid = routes[i].GetStartGrid();
				switch (direction) {
				case 1:
					grid.x--;
					break;
				case 2:
					grid.x--;
					grid.y--;
					break;
				case 3:
					grid.y--;
					break;
				}
				Lair lair = new Lair(grid, routes[i], direction);
				LoadObstacleCompensation(lair, routeList[i].ReadNode("Lair", "StartPoint"));
			} else {
				GameObject startPointObj = UnityEngine.Object.Instantiate(ResAndObj.startPoint) as GameObject;
				startPointObj.name = "StartPoint";
				startPointObj.transform.parent = ResAndObj.frontMapLayer;
				Integer2 grid = routes[i].GetStartGrid();
				startPointObj.transform.localPosition = GetPositionByGrid(grid);
				SetGridType(grid, (int)GridType.StartPoint);
				
				// Created lazily, so it stays null when every route is a lair; CleanLevel checks
				// for that.
				if (startPointObjs==null) startPointObjs = new List<GameObject>();
				startPointObjs.Add(startPointObj);
			}
		}
		
		/*---PORTAL---*/
		portalValues = new List<PortalValue>();
		// Every route appends its portals to one shared list, which IsPortal later scans.
		foreach (Route route in routes) {
			route.AddPortalValueToList(portalValues);
		}
		portalObjs = new List<GameObject>();
		foreach (PortalValue portal in portalValues) {
			GameObject portalObj = UnityEngine.Object.Instantiate(ResAndObj.portal) as GameObject;
			portalObj.name = "Portal";
			// Directions 0 to 2 go on the front layer and any other on the back layer; the sprite
			// name is Portal0 followed by the direction, so direction 3 gives Portal03.
			if (portal.direction==0 || portal.direction==1 || portal.direction==2) {
				portalObj.transform.parent = ResAndObj.frontMapLayer;
			} else {
				portalObj.transform.parent = ResAndObj.backMapLayer;
			}
			Vector3 vector = GetPositionByGrid(portal.grid);
			vector.z = -1;
			portalObj.transform.localPosition = vector;
			portalObj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			portalObj.GetComponent<tk2dSprite>().SetSprite("Portal0" + portal.direction);
			
			portalObjs.Add(portalObj);
			// A second portal on one cell, or one on the rabbit or a start point, is logged by
			// SetGridType and the first mark is kept.
			SetGridType(portal.grid, (int)GridType.Portal);
		}
		
		/*---OBSTACLE---*/
		if (GameManager.GetInstance().mapXml.IsNodeExist("Obstacles", levelString, stage, modeString)) {
			List<XmlReader> obstacleList = GameManager.GetInstance().mapXml.ReadList("Obstacles", levelString, stage, modeString);
			foreach (XmlReader obstacleNode in obstacleList) {
				int xObstacle = obstacleNode.ReadInt("x", "Grid");
				int yObstacle = obstacleNode.ReadInt("y", "Grid");
				// Only the first character of Classification is used; an empty string throws here.
				char classification = obstacleNode.ReadString("Classification").ToCharArray()[0];
				Obstacle obstacle = new Obstacle(new Integer2(xObstacle, yObstacle), classification);
				LoadObstacleCompensation(obstacle, obstacleNode);
			}
		}
		
		/*---TOWER---*/
		if (GameManager.GetInstance().mapXml.IsNodeExist("Towers", levelString, stage, modeString)) {
			List<XmlReader> towerList = GameManager.GetInstance().mapXml.ReadList("Towers", levelString, stage, modeString);
			foreach (XmlReader towerNode in towerList) {
				int xTower = towerNode.ReadInt("x", "Grid");
				int yTower = towerNode.ReadInt("y", "Grid");
				string type = towerNode.ReadString("Type");
				int towerLevel = towerNode.ReadInt("Level");
				new Tower(type, towerLevel, new Integer2(xTower, yTower));
			}
		}
	}
	
	/// <summary>
	/// Both lookups index the arrays directly, so a grid outside 12 by 7 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public bool IsRoad(Integer2 grid) {
		return roadMap[grid.x, grid.y]>0;
	}
	
	public bool IsEmpty(Integer2 grid) {
		return gridMap[grid.x, grid.y]==0;
	}
	
	/// <summary>
	/// Clearing with 0 always succeeds; types 1 to 6 (Tower through BePlanted) are written only
	/// into an empty cell, otherwise the clash is logged and the existing type stays. Any other
	/// value is logged and ignored.
	/// </summary>
	public void SetGridType(Integer2 grid, int type) {
		switch (type) {
		case 0:
			gridMap[grid.x, grid.y] = 0;
			break;
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
			if (gridMap[grid.x, grid.y]!=0) Debug.LogError("Grid(" + grid.x + ", " + grid.y + ") is not empty(" + gridMap[grid.x, grid.y] + ")");
			else gridMap[grid.x, grid.y] = type;
			break;
		default:
			Debug.LogError("Invalid grid type: " + type);
			break;
		}
	}
	
	//Determine whether a grid is portal grid
	public bool IsPortal(Integer2 grid) {
		// Linear scan using Integer2 value equality; portalValues is null before the first build,
		// so calling this then throws.
		foreach (PortalValue portal in portalValues) {
			if (portal.grid.Equals(grid)) return true;
		}
		return false;
	}
	
	//Determine whether a grid is rabbit grid
	public bool IsRabbit(Integer2 grid) {
		return grid.Equals(rabbitGrid);
	}
	
	//Return the grid of the rabbit
	public Integer2 GetRabbitGrid() {
		return rabbitGrid;
	}
	
	//Get the number of routes that are active
	public int GetRouteNumber() {
		int number = 0;
		foreach (Route route in routes) {
			if (route.IsActive()) number++;
		}
		return number;
	}
	
	//Get the number of lair routes that are active
	public int GetLairNumber() {
		int number = 0;
		foreach (Route route in routes) {
			if (route.IsActive() && route.IsLairRoute()) number++;
		}
		return number;
	}
	
	//Incubate a wave of enemy theme for the map, usually called at the beginning of each wave
	public void ToIncubateEnemyTheme(int wave, float enemyScopeStart, float enemyScopeIncrement, bool elite) {		
		// enemyScope is start plus wave times increment, rounded: start 2, increment 0.4 and wave
		// 3 give 3.2, rounded to 3, so combos come from the Scope3 group.
		DataDictionary dataDictionary = DataDictionary.GetInstance();
		
		//Do calculation of enemy combo
		int enemyScope = Mathf.RoundToInt(enemyScopeStart+wave*enemyScopeIncrement);
		
		//To deal with the division of routes
		int routeNumber = 0;
		// Ground routes are counted whether active or not, unlike GetRouteNumber.
		foreach (Route route in routes) {
			if (!route.IsLairRoute()) routeNumber++;
		}
		// The index counts ground routes only; groundIndex advances as the loop passes each ground
		// route, so a lair route can never be the elite one.
		int eliteRoute = UnityEngine.Random.Range(0, routeNumber);
		int groundIndex = 0;
		
		//Foreach route
		for (int i=0; i<routes.Length; i++) {
			//If a ground route
			if (!routes[i].IsLairRoute()) {
				List<char> combo = new List<char>();

				if (elite && groundIndex==eliteRoute) {
					// The elite 'S' is placed ahead of the XML group's enemies.
					combo.Add('S');
				}
				groundIndex++;

				// Every ground route reads the same Scope group, so all ground routes get the same
				// combo except for the elite.
				List<string> enemyList = dataDictionary.GetList(
	                GameManager.GetInstance().enemyComboXml, "Groups", "Scope" + enemyScope, "Theme");
	            foreach (string enemy in enemyList) {
	                int number = dataDictionary.GetInt(
	                    GameManager.GetInstance().enemyComboXml, "Number", enemy, "Groups", "Scope" + enemyScope, "Theme");
	                for (int j=0; j<number; j++) {
	                    combo.Add(dataDictionary.GetChar(GameManager.GetInstance().enemyComboXml,
	                        "Classification", enemy, "Groups", "Scope" + enemyScope, "Theme"));
	                }
	            }
				
				routes[i].ToIncubateEnemyTheme(combo, enemyScope);
			}
			//If a lair route
			else {
				//Create a lair with one tier
				List<char> combo = new List<char>();
				// Integer Random.Range(65, 71) yields 65 to 70, cast to one of 'A' to 'F', and
				// that one letter fills the whole lair wave. The count (wave/5+1)*2-1 uses integer
				// division: waves 0 to 4 give 1, 5 to 9 give 3, 10 to 14 give 5.
				char classification = (char)UnityEngine.Random.Range(65, 71);
				for (int j=(wave/5+1)*2-1; j>0; j--) {
					combo.Add(classification);
				}
				//Pass the combo to the lair
				routes[i].ToIncubateEnemyTheme(combo, enemyScope);
			}
		}
	}
	
	//Incubate a wave of enemy minute for the map, usually called at the beginning of each wave
	public void ToIncubateEnemyMinute(string stage, int level, int wave) {		
		DataDictionary dataDictionary = DataDictionary.GetInstance();
		
		//Foreach route
		foreach (Route route in routes) {
			// Each route gets its own list
			List<char> combo = new List<char>();
			//If a ground route
			if (!route.IsLairRoute()) {
				//Get the enemy list
				if (wave==0) {
					// Ground routes receive a combo only at wave 0 and are not called on later
					// waves, while lair routes get a new combo every wave by the same size rule as
					// ToIncubateEnemyTheme.
					List<string> enemyList = dataDictionary.GetList(
		                GameManager.GetInstance().enemyComboXml, "Level" + level, stage, "Minute");
		            foreach (string enemy in enemyList) {
		                int number = dataDictionary.GetInt(
		                    GameManager.GetInstance().enemyComboXml, "Number", enemy, "Level" + level, stage, "Minute");
		                for (int j=0; j<number; j++) {
		                    combo.Add(dataDictionary.GetChar(GameManager.GetInstance().enemyComboXml,
		                        "Classification", enemy, "Level" + level, stage, "Minute"));
		                }
		            }
					route.ToIncubateEnemyMinute(combo);
				}
			}
			//If a lair route
			else {
				//Create a lair with one tier
				char classification = (char)UnityEngine.Random.Range(65, 71);
				for (int j=(wave/5+1)*2-1; j>0; j--) {
					combo.Add(classification);
				}
				//Pass the combo to the lair
				route.ToIncubateEnemyMinute(combo);
			}
		}
		
	}
	
	/// <summary>
	/// Also used for lairs. Compensation defaults to 1 when the node is absent; the bomb flag is
	/// always set, true or false, but compensate time is set only when Time exists.
	/// </summary>
	private void LoadObstacleCompensation(Obstacle obstacle, XmlReader obstacleNode) {
		//Add compensation factor
		int compensation = 1;
		if (obstacleNode.IsNodeExist("CompensationFactor")) compensation = obstacleNode.ReadInt("CompensationFactor");
		obstacle.SetCompensation(compensation);
		
		//Bomb
		if (obstacleNode.IsNodeExist("Bomb")) obstacle.SetBomb(true);
		else obstacle.SetBomb(false);
		
		//Compensate time
		if (obstacleNode.IsNodeExist("Time")) obstacle.SetCompensateTime(obstacleNode.ReadInt("Time"));
		
		//Until all of its grids are full(stacking case)
		if (obstacleNode.IsNodeExist("Towers")) {
			List<XmlReader> towerList = obstacleNode.ReadList("Towers");
			foreach (XmlReader towerReader in towerList) {
				// Only the first Towers entry without a Grid fills the footprint; the break skips
				// any later ones. Offsets passed are relative to the obstacle grid, while IsRoad
				// checks the absolute cell: an obstacle at (4,2) spanning 2 by 2 with road at
				// (5,2) gets offsets (0,0), (0,1) and (1,1).
				if (!towerReader.IsNodeExist("Grid")) {
					string type = towerReader.ReadString("Type");
					int level = towerReader.ReadInt("Level");
					for (int x=0; x<obstacle.GetAcross().x; x++) {
						for (int y=0; y<obstacle.GetAcross().y; y++) {
							if (!IsRoad(new Integer2(obstacle.GetGrid().x+x, obstacle.GetGrid().y+y))) {
								obstacle.AddCompensateTower(type, level, new Integer2(x, y));
							}
						}
					}
					break;
				}
			}
			
			//Assigned positions having higher priority
			foreach (XmlReader towerReader in towerList) {
				// These coordinates are passed as given, with no road check, after the footprint
				// fill.
				if (towerReader.IsNodeExist("Grid")) {
					string type = towerReader.ReadString("Type");
					int level = towerReader.ReadInt("Level");
					Integer2 grid = new Integer2(towerReader.ReadInt("x", "Grid"), towerReader.ReadInt("y", "Grid"));
					obstacle.AddCompensateTower(type, level, grid);
				}
			}
		}
	}
	
	/// <summary>
	/// Cell centres are 128 units apart with a 64 offset, so grid (2, 1) maps to (320, 192).
	/// </summary>
	public static Vector2 GetPositionByGrid(Integer2 grid) {
		float x = grid.x*128+64;
		float y = grid.y*128+64;
		return new Vector2(x, y);
	}
	
	/// <summary>
	/// The underlying ints 0 to 6 match the cases SetGridType accepts, with Land as the empty value
	/// 0.
	/// </summary>
	public enum GridType { Land, Tower, Obstacle, Rabbit, StartPoint, Portal, BePlanted }
	
	public Route[] GetRoutes() {
		return routes;
	}
	
	/// <summary>
	/// Filled by each route's AddPortalValueToList; BuildLevel uses direction to choose the layer
	/// and sprite.
	/// </summary>
	public struct PortalValue {
		public Integer2 grid;
		public int direction;
	}
}
