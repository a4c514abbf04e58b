/*
 * Drives the battle controls through the Play helpers. Each test starts the game and loads or
 * battles a level by its mode, stage and level indexes. It then feeds clicks, grid taps, finger
 * strokes and frame counts, and checks labels, the GameManager's lists and the map. Setting the
 * billing Control.paid flag makes purchase buttons succeed, and Clear(0, n) opens level n of stage
 * 0 for the battle that follows. The order of steps matters: a dialog or menu must be shown before
 * its buttons are clicked, and the frame counts set how far the game runs before each check.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ControlsTests
{
	[Fact]
	public void TheTowerSelectTakesTowersUpToItsNumberAndConfirmPlays()
	{
		Play.Start();
		// Paid is set before the shop click, so the Battery unlock succeeds and Battery is offered
		// in the select dialog.
		com.dlcx.billing.control.Control.paid = true;
		Click("Shop");
		Engine.Frames(1);
		Click("UnlockBattery");
		Click("Back");
		GameManager gm = Play.Load(0, 0, 0);
		// Five towers are clicked, but only four are taken: Octopus shows as selected while Slime,
		// the fifth, does not.
		foreach (string tower in new[] {"Eggplant", "Octopus", "Battery", "Sprinkler", "Slime"})
			Click("TowerSelect/" + tower);
		Assert.Equal("Octopus selected", Play.Text("TowerSelect/Octopus"));
		Assert.Equal("Slime", Play.Text("TowerSelect/Slime"));
		// Clicking a selected tower drops it, so Slime can then take Octopus's slot, as the
		// expected order Eggplant, Slime, Battery, Sprinkler shows.
		Click("TowerSelect/Octopus");
		Click("TowerSelect/Slime");
		Assert.Equal(new[] {"Eggplant", "Slime", "Battery", "Sprinkler"}, gm.GetSelectedTowers());
		// The wave stays at -1 after 400 frames, so waves wait while the select dialog is open.
		Engine.Frames(400);
		Assert.Equal(-1, gm.GetWave());
		Click("TowerSelect/Confirm");
		Assert.False(Shown("Dialogs/TowerSelect"));
		// Once Confirm is clicked, wave 0 has begun within 301 frames.
		Engine.Frames(301);
		Assert.Equal(0, gm.GetWave());
	}

	[Fact]
	public void ATapOnEmptyLandBuildsASelectedTowerWhenTheGoldAllows()
	{
		Play.Start();
		GameManager gm = Play.Load(0, 0, 0);
		Click("TowerSelect/Eggplant");
		Click("TowerSelect/Confirm");
		// Tapping empty cell (1,1) opens the action menu with the selected tower and its price,
		// 100.
		Tap(1, 1);
		Assert.Equal("Eggplant 100", Play.Text("ActionMenu/Eggplant"));
		// A tap on another cell closes the menu without building.
		Tap(5, 3);
		Assert.False(Shown("ActionMenu"));
		Tap(1, 1);
		Click("ActionMenu/Eggplant");
		Assert.False(Shown("ActionMenu"));
		// The level's list already holds six towers, so the first build lands at index 6.
		Assert.Equal(Map.GetPositionByGrid(new Integer2(1, 1)), gm.towers[6].GetPosition());
		Tap(2, 1);
		Click("ActionMenu/Eggplant");
		Assert.Equal("Gold 0", Play.Text("TopBar/Gold"));
		// After the second build gold is 0, so this third build fails and the count stays 6 + 2 =
		// 8.
		Tap(3, 1);
		Click("ActionMenu/Eggplant");
		Assert.Equal(8, gm.towers.Count);
		Assert.Equal("Gold 0", Play.Text("TopBar/Gold"));
	}

	[Fact]
	public void ATowersMenuUpgradesAndSellsIt()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		// The cleared level 1 has a level-2 Eggplant at (4,2), and its menu offers 180 for a sale.
		Tap(4, 2);
		Assert.Equal("Eggplant level 2", Play.Text("BattleMain/ActionMenu"));
		Assert.Equal("Sell 180", Play.Text("ActionMenu/Sell"));
		Click("ActionMenu/Upgrade");
		// Upgrading to level 3 leaves 140 gold.
		Assert.Equal("Gold 140", Play.Text("TopBar/Gold"));
		Tap(4, 2);
		Assert.Equal("Eggplant level 3", Play.Text("BattleMain/ActionMenu"));
		// At level 3 the Upgrade button is hidden.
		Assert.False(Shown("ActionMenu/Upgrade"));
		Click("ActionMenu/Sell");
		// Selling at level 3 raises gold from 140 to 400, a refund of 260, and frees the cell.
		Assert.Equal("Gold 400", Play.Text("TopBar/Gold"));
		Assert.Equal(2, gm.towers.Count);
		Assert.True(gm.map.IsEmpty(new Integer2(4, 2)));
	}

	[Fact]
	public void ALockedSkillsButtonAsksToUnlockIt()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		// The test waits for an enemy so that a working Thunder would have a target, and
		// Assert.Single shows the locked skill hit nothing.
		Until(() => gm.enemys.Count > 0);
		Click("SkillBar/Thunder");
		Assert.Equal("Skill not unlocked", Play.Text("SkillBar/Result"));
		Assert.Equal("Thunder locked", Play.Text("SkillBar/Thunder"));
		Assert.Single(gm.enemys);
	}

	[Fact]
	public void ASkillIsUsedWhileItsCountLasts()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		// Paid is set after the battle starts, so the first click unlocks Thunder with a count of
		// 1 without using it.
		com.dlcx.billing.control.Control.paid = true;
		Click("SkillBar/Thunder");
		Assert.Equal("Thunder 1", Play.Text("SkillBar/Thunder"));
		Until(() => gm.enemys.Count > 0);
		Click("SkillBar/Thunder");
		Assert.Empty(gm.enemys);
		Assert.Equal("Thunder 0", Play.Text("SkillBar/Thunder"));
		// With the count at 0, the next click leaves the new enemy alive and the profile's thunder
		// at 0.
		Until(() => gm.enemys.Count > 0);
		Click("SkillBar/Thunder");
		Assert.Single(gm.enemys);
		Assert.Equal(0, gm.profile.thunder);
	}

	[Fact]
	public void ALandmineIsBuriedByTheNextTapOnARoad()
	{
		Play.Start();
		Clear(0, 5);
		GameManager gm = Play.Battle(0, 0, 5);
		com.dlcx.billing.control.Control.paid = true;
		// The first click unlocks Landmine and the second arms it, asking for a road tap.
		Click("SkillBar/Landmine");
		Click("SkillBar/Landmine");
		Assert.Equal("Tap a road for the landmine", Play.Text("SkillMenu"));
		// Cell (1,1) is not a road, so no mine is placed and the prompt stays; the road cell (1,3)
		// takes the mine and the count drops to 2.
		Tap(1, 1);
		Assert.Null(GameObject.Find("BackMapLayer/Landmine"));
		Tap(1, 3);
		Assert.Equal(new Vector3(192, 448, 0), GameObject.Find("BackMapLayer/Landmine").transform.localPosition);
		Assert.Equal("Landmine 2", Play.Text("SkillBar/Landmine"));
		Assert.False(Shown("SkillMenu"));
		Engine.Frames(300);
		Enemy first = gm.enemys[0];
		Until(() => first.IsDead());
		// The first enemy dies at (128,448), and 29 frames later the mine object is gone and cell
		// (1,3) is empty again.
		Assert.Equal(new Vector2(128, 448), first.GetPosition());
		Engine.Frames(29);
		Assert.Null(GameObject.Find("BackMapLayer/Landmine"));
		Assert.True(gm.map.IsEmpty(new Integer2(1, 3)));
	}

	[Fact]
	public void AStrokeAcrossTheBossDrawsTheFlashAndHitsIt()
	{
		Play.Start();
		Clear(0, 2);
		GameManager gm = Play.Battle(0, 0, 2);
		Until(() => gm.boss != null);
		Vector2 at = gm.boss.GetPosition();
		// A stroke from y 0 to 900 across the boss's x draws the flash at its midpoint, (at.x +
		// 0.5, 450).
		Finger(TouchPhase.Began, at.x, 0);
		Finger(TouchPhase.Moved, at.x + 1, 900);
		Assert.Equal(new Vector3(at.x + 0.5f, 450, 0), GameObject.Find("Flashes/Flash").transform.localPosition);
		Finger(TouchPhase.Ended, at.x + 1, 900);
		Until(() => ResAndObj.centerBar.text == "Chieftain defeated!");
	}

	[Fact]
	public void NoNextAfterAStagesLastLevel()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("Levels");
		Engine.Frames(1);
		// Unlocking Snowfield opens stage 1, whose level 0 is then battled to victory.
		Click("UnlockSnowfield");
		Play.Battle(0, 1, 0);
		Until(() => Shown("Dialogs/Victory"));
		// This Victory dialog hides Next and shows Restart.
		Assert.False(Shown("Dialogs/Victory/Next"));
		Assert.True(Shown("Dialogs/Victory/Restart"));
	}
}
