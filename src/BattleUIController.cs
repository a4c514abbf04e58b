using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class BattleUIController : MonoBehaviour
{
	//Charge towers, in the order of Profile.chargeTowerUnlocked
	private static string[] chargeTowers = new string[]
	{
		"RedBull", "Battery", "Laser", "BoomerangLauncher", "Generator", "CoinTree"
	};
	//Skills, in the order of Profile.skillUnlocked
	private static string[] skillNames = new string[]
	{
		"Thunder", "Landmine", "Freeze", "Shackles", "Super"
	};
	//Where the touch began
	private Vector2 touchStart;
	//The grid the action menu is for
	private Integer2 actionGrid;
	//A landmine waits for a tap on the road
	private bool landmineWaiting;

	/** 
	 * Keep the lock-on indicator on its moving entity; read a touch
	 */
	void Update()
	{
		DamageableEntity lockOn = GameManager.GetInstance().GetLockOn();
		if (lockOn != null && ResAndObj.lockOnIndicator != null)
			PlaceLockOnIndicator(lockOn);
		if (Input.touchCount == 1)
			TouchInput(Input.touches[0]);
	}

	/** 
	 * In flash mode a stroke draws the flash; else a touch that begins and ends on one grid is a tap
	 */
	private void TouchInput(Touch touch)
	{
		GameManager gm = GameManager.GetInstance();
		if (touch.phase == TouchPhase.Began)
			touchStart = touch.position;
		else if (touch.phase == TouchPhase.Moved && gm.IsFlashMode())
			gm.SetFlash(touchStart, touch.position);
		else if (touch.phase == TouchPhase.Ended && gm.IsFlashMode())
		{
			gm.SetFlash(touchStart, touch.position);
			gm.EndFlash(touchStart, touch.position);
		}
		else if (touch.phase == TouchPhase.Ended && ToGrid(touch.position).Equals(ToGrid(touchStart)))
			OnMapTapped(ToGrid(touch.position));
	}

	//The screen is the map, in map pixels
	private Integer2 ToGrid(Vector2 position)
	{
		return new Integer2((int)(position.x / 128), (int)(position.y / 128));
	}

	/** 
	 * A tap: a waiting landmine on a road, the menu of an empty land or a tower, else the menu closes
	 */
	private void OnMapTapped(Integer2 grid)
	{
		ClearActionMenu();
		//Off the map's 12x7 grids
		if (grid.x >= 12 || grid.y >= 7)
			return;
		GameManager gm = GameManager.GetInstance();
		Tower tower = TowerAt(grid);
		if (landmineWaiting && gm.map.IsRoad(grid) && gm.map.IsEmpty(grid))
		{
			gm.BuriedLandmine(grid);
			SkillMenuClose();
			ResetSkillBar();
		}
		else if (gm.map.IsEmpty(grid) && !gm.map.IsRoad(grid))
		{
			OpenActionMenu(grid, "Build");
			string[] selected = gm.GetSelectedTowers();
			for (int i = 0; i < selected.Length; i++)
			{
				if (selected[i] != null)
					NewMenuButton(selected[i], "OnBuildClicked", selected[i] + " " + Price(selected[i], 0), i);
			}
		}
		else if (tower != null)
		{
			OpenActionMenu(grid, tower.GetEntityType() + " level " + tower.GetLevel());
			if (tower.GetLevel() < 3)
				NewMenuButton("Upgrade", "OnUpgradeClicked", "Upgrade " + Price(tower.GetEntityType(), tower.GetLevel() + 1), 0);
			NewMenuButton("Sell", "OnSellClicked", "Sell " + SellValue(tower), 1);
		}
	}

	/** 
	 * Action menu: its buttons built at its grid
	 */
	private void OpenActionMenu(Integer2 grid, string text)
	{
		foreach (Transform button in ResAndObj.actionMenu.transform)
			Destroy(button.gameObject);
		actionGrid = grid;
		Vector2 position = Map.GetPositionByGrid(grid);
		ResAndObj.actionMenu.transform.localPosition = new Vector3(position.x, position.y, -100f);
		SetText(ResAndObj.actionMenu, text);
		ResAndObj.actionMenu.gameObject.SetActive(true);
	}

	private void NewMenuButton(string name, string method, string label, int index)
	{
		GameObject button = ResAndObj.NewButton(ResAndObj.actionMenu.transform, name, gameObject, method, 0f, -60f * (index + 1));
		SetText(button.GetComponent<tk2dTextMesh>(), label);
	}

	public void OnBuildClicked(tk2dUIItem item)
	{
		if (GameManager.GetInstance().Cost(Price(item.name, 0)))
			new Tower(item.name, 0, actionGrid);
		ClearActionMenu();
	}

	/** 
	 * The tower stands there at the next level
	 */
	public void OnUpgradeClicked()
	{
		Tower tower = TowerAt(actionGrid);
		int level = tower.GetLevel() + 1;
		if (GameManager.GetInstance().Cost(Price(tower.GetEntityType(), level)))
		{
			tower.Destroy();
			new Tower(tower.GetEntityType(), level, actionGrid);
		}
		ClearActionMenu();
	}

	public void OnSellClicked()
	{
		Tower tower = TowerAt(actionGrid);
		tower.Destroy();
		GameManager.GetInstance().AddGold(SellValue(tower));
		ClearActionMenu();
	}

	private Tower TowerAt(Integer2 grid)
	{
		return GameManager.GetInstance().towers.Find(t => t.GetPosition().Equals(Map.GetPositionByGrid(grid)));
	}

	private int Price(string type, int level)
	{
		return DataDictionary.GetInstance().GetInt(GameManager.GetInstance().towerXml, "Price", "Level" + level, type);
	}

	//Half of what its levels cost, as GameClear counts a standing tower
	private int SellValue(Tower tower)
	{
		float cost = 0;
		for (int i = 0; i < tower.GetLevel() + 1; i++)
			cost += Price(tower.GetEntityType(), i);
		return Mathf.FloorToInt(cost * 0.5f);
	}

	/** 
	 * Top bar
	 */
	public void ResetTopBar()
	{
		//Minute mode counts time, the others lives and waves
		bool minute = GameManager.GetInstance().GetMode() == 2;
		ResAndObj.topTime.gameObject.SetActive(minute);
		ResAndObj.topLives.gameObject.SetActive(!minute);
		ResAndObj.topWave.gameObject.SetActive(!minute);
		if (minute)
			ResetTopTime();
		else
		{
			ResetTopLife();
			ResetTopWave();
		}
		ResetTopGameSpeed();
		OnGoldChanged();
	}

	public void ResetTopGameSpeed()
	{
		SetText(ResAndObj.topSpeed, "x" + GameManager.GetInstance().GetGameSpeed());
	}

	//Its name is the speed: x0.5, x1, x2, x4
	public void OnSpeedClicked(tk2dUIItem item)
	{
		GameManager.GetInstance().SetGameSpeed(float.Parse(item.name.Substring(1), CultureInfo.InvariantCulture));
		ResetTopGameSpeed();
	}

	//Not over another dialog
	public void OnPauseClicked()
	{
		foreach (Transform dialog in ResAndObj.pauseDialog.transform.parent)
			if (dialog.gameObject.activeSelf)
				return;
		GameManager.GetInstance().GamePause(true);
		InitDialog();
		ResAndObj.pauseDialog.gameObject.SetActive(true);
	}

	public void OnResumeClicked()
	{
		ResAndObj.pauseDialog.gameObject.SetActive(false);
		GameManager.GetInstance().GamePause(false);
	}

	public void ResetTopTime()
	{
		//Fixed steps to seconds, rounded up
		int seconds = Mathf.CeilToInt(GameManager.GetInstance().GetTimeLeft() * Time.fixedDeltaTime);
		SetText(ResAndObj.topTime, "Time " + seconds);
	}

	public void ResetTopLife()
	{
		SetText(ResAndObj.topLives, "Lives " + GameManager.GetInstance().GetLives());
	}

	public void ResetTopWave()
	{
		GameManager gm = GameManager.GetInstance();
		SetText(ResAndObj.topWave, "Wave " + (gm.GetWave() + 1) + "/" + gm.GetWaveNumber());
	}

	public void OnGoldChanged()
	{
		SetText(ResAndObj.topGold, "Gold " + GameManager.GetInstance().GetGold());
	}

	/** 
	 * Skill bar: counts, or locked
	 */
	public void ResetSkillBar()
	{
		Profile profile = GameManager.GetInstance().profile;
		int[] counts = SkillCounts();
		for (int i = 0; i < skillNames.Length; i++)
		{
			if (profile.skillUnlocked[i])
				SetText(ResAndObj.skillTexts[i], skillNames[i] + " " + counts[i]);
			else
				SetText(ResAndObj.skillTexts[i], skillNames[i] + " locked");
		}
	}

	private int[] SkillCounts()
	{
		Profile profile = GameManager.GetInstance().profile;
		return new int[]
		{
			profile.thunder, profile.landmine, profile.freeze, profile.shackles, profile.super
		};
	}

	/** 
	 * A skill's button: a locked one asks to unlock it, else one is used
	 */
	public void OnSkillClicked(tk2dUIItem item)
	{
		GameManager gm = GameManager.GetInstance();
		int index = Array.IndexOf(skillNames, item.name);
		if (!gm.profile.skillUnlocked[index])
			ResAndObj.manager.SendMessage("Unlock" + item.name);
		else if (SkillCounts()[index] > 0 && item.name == "Landmine")
		{
			landmineWaiting = true;
			SetText(ResAndObj.skillMenu, "Tap a road for the landmine");
			ResAndObj.skillMenu.gameObject.SetActive(true);
		}
		else if (SkillCounts()[index] > 0)
		{
			//ThunderAttack, FreezeAttack, ShacklesAttack or SuperAttack
			gm.gameObject.SendMessage(item.name + "Attack");
			ResetSkillBar();
		}
	}

	public void SkillMenuClose()
	{
		landmineWaiting = false;
		ResAndObj.skillMenu.gameObject.SetActive(false);
	}

	public void ClearActionMenu()
	{
		ResAndObj.actionMenu.gameObject.SetActive(false);
	}

	public void ClearCenterBar()
	{
		ResAndObj.centerBar.gameObject.SetActive(false);
	}

	/** 
	 * Hide every dialog: one shows at a time
	 */
	public void InitDialog()
	{
		ResAndObj.towerSelectDialog.gameObject.SetActive(false);
		ResAndObj.victoryDialog.gameObject.SetActive(false);
		ResAndObj.failedDialog.gameObject.SetActive(false);
		ResAndObj.reviveDialog.gameObject.SetActive(false);
		ResAndObj.pauseDialog.gameObject.SetActive(false);
		ResAndObj.skillResult.gameObject.SetActive(false);
	}

	/** 
	 * How many towers the level takes, and the towers on offer, each a button; play waits
	 */
	public void ShowTowerSelectDialog()
	{
		GameManager gm = GameManager.GetInstance();
		Transform dialog = ResAndObj.towerSelectDialog.transform;
		List<string> offer = new List<string>();
		foreach (string type in DataDictionary.GetInstance().GetList(gm.towerXml))
		{
			//A charge tower only once unlocked
			int chargeIndex = Array.IndexOf(chargeTowers, type);
			if (chargeIndex >= 0 && !gm.profile.chargeTowerUnlocked[chargeIndex])
				continue;
			offer.Add(type);
			if (dialog.FindChild(type) == null)
				ResAndObj.NewButton(dialog, type, gameObject, "OnTowerSelectClicked", (offer.Count - 3) * 200f, -60f);
			bool selected = Array.IndexOf(gm.GetSelectedTowers(), type) >= 0;
			SetText(dialog.FindChild(type).GetComponent<tk2dTextMesh>(), selected ? type + " selected" : type);
		}
		SetText(ResAndObj.towerSelectDialog, "Towers " + gm.GetTowerNumber() + ": " + string.Join(" ", offer));
		InitDialog();
		ResAndObj.towerSelectDialog.gameObject.SetActive(true);
		gm.GamePause(true);
	}

	/** 
	 * A tower taken out of the selected, or put into an empty slot
	 */
	public void OnTowerSelectClicked(tk2dUIItem item)
	{
		string[] selected = GameManager.GetInstance().GetSelectedTowers();
		int index = Array.IndexOf(selected, item.name);
		if (index >= 0)
			selected[index] = null;
		else if (Array.IndexOf(selected, null) >= 0)
			selected[Array.IndexOf(selected, null)] = item.name;
		ShowTowerSelectDialog();
	}

	public void OnTowerSelectConfirm()
	{
		ResAndObj.towerSelectDialog.gameObject.SetActive(false);
		GameManager.GetInstance().GamePause(false);
	}

	public void ShowVictory()
	{
		GameManager gm = GameManager.GetInstance();
		SetText(ResAndObj.victoryDialog, "Victory Stars " + gm.GetStarNumber() + " Score " + gm.GetScore());
		InitDialog();
		ResAndObj.victoryDialog.gameObject.SetActive(true);
		ResAndObj.victoryDialog.transform.FindChild("Next").gameObject.SetActive(HasNextLevel());
	}

	/** 
	 * A next level, as GameClear reckons it when it unlocks one
	 */
	private bool HasNextLevel()
	{
		GameManager gm = GameManager.GetInstance();
		int[][] levelCount = UIMidlt.myMidlt.levelCount;
		if (gm.GetMode() == 0)
			return gm.GetLevel() < levelCount[0][gm.GetStageNumber()] - 1;
		//Challenge and Minute number their levels across the stages
		int number = gm.GetLevel();
		int total = 0;
		for (int i = 0; i < UIMidlt.myMidlt.stageCount; i++)
		{
			total += levelCount[gm.GetMode()][i];
			if (i < gm.GetStageNumber())
				number += levelCount[gm.GetMode()][i];
		}
		return number < total - 1;
	}

	public void ShowFailed()
	{
		SetText(ResAndObj.failedDialog, "Failed");
		InitDialog();
		ResAndObj.failedDialog.gameObject.SetActive(true);
	}

	public void ShowReviveDialog()
	{
		SetText(ResAndObj.reviveDialog, "Revive?");
		InitDialog();
		ResAndObj.reviveDialog.gameObject.SetActive(true);
	}

	/** 
	 * Revive bought or not
	 */
	public void OnReviveBuyResult(bool paid)
	{
		ResAndObj.reviveDialog.gameObject.SetActive(false);
		if (paid)
		{
			GameManager.GetInstance().Revive();
			GameManager.GetInstance().GamePause(false);
		}
		else
			GameManager.GetInstance().GameOver();
	}

	public void OnSkillUnlockResult(bool unlocked)
	{
		ResetSkillBar();
		SetText(ResAndObj.skillResult, unlocked ? "Skill unlocked" : "Skill not unlocked");
		ResAndObj.skillResult.gameObject.SetActive(true);
	}

	/** 
	 * Lock-on indicator
	 */
	public void SetLockOnIndicator(DamageableEntity entity)
	{
		PlaceLockOnIndicator(entity);
		ResAndObj.lockOnIndicator.SetActive(true);
	}

	public void HideLockOnIndicator()
	{
		ResAndObj.lockOnIndicator.SetActive(false);
	}

	private void PlaceLockOnIndicator(DamageableEntity entity)
	{
		Vector2 position = entity.GetPosition();
		ResAndObj.lockOnIndicator.transform.localPosition = new Vector3(position.x, position.y, -60f);
	}

	/** 
	 * An item picked up: its name is TYPE_WEIGHTS
	 */
	public void OnItemClicked(tk2dUIItem item)
	{
		string[] parts = item.name.Split('_');
		GameManager.GetInstance().PickUpItem(item.transform.localPosition, int.Parse(parts[1]), parts[0]);
		GameManager.GetInstance().RemoveItemObject(item.gameObject);
		item.OnClickUIItem -= OnItemClicked;
		GameObjectPool.GetInstance().Return("Item", item.gameObject);
	}

	/** 
	 * Guide dismissed: its objects go, play resumes
	 */
	public void GuideContinue()
	{
		foreach (Transform child in ResAndObj.guide)
			Destroy(child.gameObject);
		GameManager.GetInstance().GamePause(false);
	}

	/** 
	 * Centre bar messages
	 */
	private IEnumerator ShowCenterLast()
	{
		ShowCenter("Last wave!");
		for (int i = 0; i < 100; i++)
			yield return 0;
		ClearCenterBar();
	}

	private IEnumerator ShowCenterObstacleClear()
	{
		ShowCenter("All obstacles cleared!");
		for (int i = 0; i < 100; i++)
			yield return 0;
		ClearCenterBar();
	}

	private IEnumerator ShowBossClear(int bossIndex)
	{
		//The boss's type is its place among EnemyData's bosses
		string bossType = DataDictionary.GetInstance().GetList(GameManager.GetInstance().enemyXml, "Bosses")[bossIndex];
		ShowCenter(bossType + " defeated!");
		for (int i = 0; i < 100; i++)
			yield return 0;
		ClearCenterBar();
	}

	private void ShowCenter(string message)
	{
		SetText(ResAndObj.centerBar, message);
		ResAndObj.centerBar.gameObject.SetActive(true);
	}

	private void SetText(tk2dTextMesh textMesh, string text)
	{
		textMesh.text = text;
		textMesh.Commit();
	}
}
