/*
 * Plays battles opened with Play.Battle(0, 0, 0) or (0, 0, 1) through the Play helpers. It checks
 * the map, wave timing, shooting, lives, scoring, speed controls, gold and item pick-ups. Each
 * test starts with Play.Start, steps the engine with Engine.Frames or Until, and reads results
 * from the GameManager, the top bar texts, PlayerPrefs and the scene. Place and Road read the
 * scene directly, by path or by exact position. Exact frame counts, such as the 300-frame wait
 * before wave 0, are asserted, so timing changes show up here.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class BattleTests
{
	/// <summary>
	/// Throws when nothing has the path, since the result of Find is used at once.
	/// </summary>
	static Vector3 Place(string path)
	{
		return GameObject.Find(path).transform.localPosition;
	}

	// A road's sprite and turn at a place
	static string Road(float x, float y)
	{
		foreach (Transform road in ResAndObj.roadLayer)
		{
			// Positions must match exactly as floats; when no road sits at (x, y) the result is
			// null.
			if (road.localPosition.x == x && road.localPosition.y == y)
				return road.GetComponent<tk2dSprite>().CurrentSprite.name + " " + road.localEulerAngles.z;
		}
		return null;
	}

	/// <summary>
	/// Level 0's road runs 20 below the start point, with an end piece turned 0 there and one
	/// turned 180 under the rabbit.
	/// </summary>
	[Fact]
	public void AThemeBattleBuildsItsMapAndShowsTheTowerSelectAndTopBar()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		Assert.Equal("Background", Sprite("BackgroundLayer/Background"));
		Assert.Equal(new Vector3(1472, 478, 0), Place("FrontMapLayer/Rabbit"));
		Assert.Equal(new Vector3(64, 448, 0), Place("FrontMapLayer/StartPoint"));
		Assert.Equal(12, ResAndObj.roadLayer.childCount);
		Assert.Equal("RoadEnd 0", Road(64, 428));
		Assert.StartsWith("RoadStraight", Road(704, 428));
		Assert.Equal("RoadEnd 180", Road(1472, 428));
		Assert.Equal(6, gm.towers.Count);
		Assert.Equal(new Vector3(1216, 320, 0), Place("FrontMapLayer/Tower5"));
		// The count after "Towers" stays 4 even when the unlocked Battery makes five names, as the
		// second check shows.
		Assert.Equal("Towers 4: Eggplant Octopus Sprinkler Slime", ResAndObj.towerSelectDialog.text);
		Assert.Equal("Gold 200", Play.Text("TopBar/Gold"));
		Assert.Equal("Lives 10", Play.Text("TopBar/Lives"));
		Assert.Equal("Wave 0/3", Play.Text("TopBar/Wave"));
		Assert.Equal("x1", Play.Text("TopBar/Speed"));

		// The second battle first buys the Battery in the shop, so level 1's list has it between
		// Octopus and Sprinkler. Its map has turned corners, a fork at (1344, 684) and Obstacle0
		// with sprite Lair3 at (1408, 256).
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("Shop");
		Engine.Frames(1);
		Click("UnlockBattery");
		Click("Back");
		Clear(0, 1);
		Play.Battle(0, 0, 1);
		Assert.StartsWith("RoadCorner", Road(704, 172));
		Assert.EndsWith(" 90", Road(704, 172));
		Assert.EndsWith(" 270", Road(704, 684));
		Assert.Equal("RoadFork 0", Road(1344, 684));
		Assert.Equal("RoadEnd 90", Road(1344, 300));
		Assert.Equal("Lair3", Sprite("FrontMapLayer/Obstacle0"));
		Assert.Equal(new Vector3(1408, 256, 0), Place("FrontMapLayer/Obstacle0"));
		Assert.Equal("ObstacleB", Sprite("FrontMapLayer/Obstacle1"));
		Assert.Equal("Towers 4: Eggplant Octopus Battery Sprinkler Slime", ResAndObj.towerSelectDialog.text);
	}

	/// <summary>
	/// Wave numbers start at -1, and the top bar shows them plus one over the total. Wave 0 shows
	/// as Wave 1/3 on frame 300, with enemies at the start (64, 192) and at (1344, 320).
	/// </summary>
	[Fact]
	public void WavesComeAfter300StepsThenOnceTheFieldIsClear()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		Engine.Frames(299);
		Assert.Equal(-1, gm.GetWave());
		Assert.Empty(gm.enemys);
		Engine.Frames(1);
		Assert.Equal(0, gm.GetWave());
		Assert.Equal("Wave 1/3", Play.Text("TopBar/Wave"));
		Assert.Equal(new Vector2(64, 192), gm.enemys[0].GetPosition());
		Assert.Equal(new Vector2(1344, 320), gm.enemys[1].GetPosition());
		// Enemy.count totals every enemy made, so 3 with none left means wave 0 is over. The next
		// wave comes 301 frames after that step, and the center bar stays hidden before the last
		// wave.
		Until(() => Enemy.count == 3 && gm.enemys.Count == 0);
		Engine.Frames(300);
		Assert.Equal(0, gm.GetWave());
		Assert.False(Shown("CenterBar"));
		Engine.Frames(1);
		Assert.Equal(1, gm.GetWave());
		Assert.Equal("Wave 2/3", Play.Text("TopBar/Wave"));
		Assert.False(Shown("CenterBar"));
		// Wave 2 is the last of three, so it shows Last wave! and plays the Last audio; the banner
		// is gone within 100 frames.
		Until(() => gm.GetWave() == 2);
		Assert.Equal("Last wave!", Play.Text("CenterBar"));
		Assert.True(Shown("Audios/Last"));
		Engine.Frames(100);
		Assert.False(Shown("CenterBar"));
	}

	/// <summary>
	/// The tower at (320, 576) has range 190. The shot enemy is still within 190 when moved 2 back
	/// in x but not when moved 4 back, so the first bullet left just after it came in range.
	/// </summary>
	[Fact]
	public void TowersShootEnemiesInRangeAndAKillPaysAPickUp()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		Until(() => Bullet.count > 0);
		Vector2 tower = new Vector2(320, 576);
		Vector2 enemy = gm.enemys[0].GetPosition();
		Assert.True(Vector2.Distance(tower, enemy - new Vector2(2, 0)) <= 190f);
		Assert.True(Vector2.Distance(tower, enemy - new Vector2(4, 0)) > 190f);
		Assert.True(Shown("FrontEffectLayer/Bullet0"));
		// The kill pays 10 gold (200 to 210) and 10 score. Its pick-up shows 10 as digits, with
		// Number1 holding the units 0 and Number2 the tens 1.
		Until(() => gm.GetGold() > 200);
		Assert.False(Shown("FrontMapLayer/Enemy0"));
		Assert.False(Shown("FrontEffectLayer/Bullet0"));
		Assert.Equal("Gold 210", Play.Text("TopBar/Gold"));
		Assert.Equal(10, gm.GetScore());
		Assert.Equal("PickUpGold", Sprite("PickUps/PickUp0/Item"));
		Assert.Equal("Number0", Sprite("PickUp0/Number/Number1"));
		Assert.Equal("Number1", Sprite("PickUp0/Number/Number2"));
		// Padded with zeros up to toDigit
		NumberShower shower = GameObject.Find("PickUp0/Number").GetComponent<NumberShower>();
		// With toDigit 5, showing 7 fills Number5 with 0; toDigit is set back to 0 afterwards.
		shower.toDigit = 5;
		shower.Show(7);
		Assert.Equal("Number0", Sprite("PickUp0/Number/Number5"));
		shower.toDigit = 0;
		GameObject pickUp = GameObject.Find("PickUps/PickUp0");
		float y = pickUp.transform.localPosition.y;
		Assert.True(pickUp.GetComponent<MeshRenderer>().enabled);
		// Within 100 frames the pick-up rises to y 528, fades below 0.1 alpha, turns its renderer
		// off and leaves the scene dump.
		Engine.Frames(100);
		Assert.Equal(528f, pickUp.transform.localPosition.y);
		Assert.True(y < 528f);
		Assert.False(pickUp.GetComponent<MeshRenderer>().enabled);
		Assert.True(pickUp.GetComponent<tk2dSprite>().color.a < 0.1f);
		Assert.DoesNotContain("PickUp0", Engine.Dump());
	}

	[Fact]
	public void LockedOnTargetsInRangeAreShotAfterEachCoolDown()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		// Clicking Obstacle1 locks on and places LockOn at (1024, 384, -60). The first bullet
		// leaves on the next frame and the second 23 frames after it, the cool-down.
		Click("FrontMapLayer/Obstacle1");
		Assert.Equal(new Vector3(1024, 384, -60), Place("BattleMain/LockOn"));
		Engine.Frames(1);
		Assert.Equal(1, Bullet.count);
		Engine.Frames(22);
		Assert.Equal(1, Bullet.count);
		Engine.Frames(1);
		Assert.Equal(2, Bullet.count);
		// Clicking the locked target again releases it: no bullet follows in the next 40 frames.
		Click("FrontMapLayer/Obstacle1");
		Assert.False(Shown("BattleMain/LockOn"));
		Engine.Frames(40);
		Assert.Equal(2, Bullet.count);

		// Out of the bullet towers' range, in the Battery's
		Click("FrontMapLayer/Obstacle2");
		// Only the Battery, Tower1, reacts, with a Shock on the next frame. Obstacle2 and the
		// lock-on last through frame 45 and vanish on frame 46; the lock is cleared, no bullet is
		// added, and gold rises by 20, from 300 to 320.
		Engine.Frames(1);
		Assert.True(Shown("FrontEffectLayer/Shock (Tower1)"));
		Engine.Frames(44);
		Assert.True(Shown("FrontMapLayer/Obstacle2"));
		Assert.True(Shown("BattleMain/LockOn"));
		Engine.Frames(1);
		Assert.False(Shown("FrontMapLayer/Obstacle2"));
		Assert.False(Shown("BattleMain/LockOn"));
		Assert.Null(gm.GetLockOn());
		Assert.Equal(2, Bullet.count);
		Assert.Equal("Gold 320", Play.Text("TopBar/Gold"));
	}

	[Fact]
	public void AnEnemyAtTheRabbitCostsALifeAndNoLivesAskForARevive()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		// With every tower destroyed nothing shoots. After the first enemy is killed by hand, a
		// later one reaches the rabbit, costs one life, plays Escape and leaves gm.enemys empty.
		while (gm.towers.Count > 0)
			gm.towers[0].Destroy();
		Until(() => gm.enemys.Count > 0);
		gm.enemys[0].Die();
		Engine.Frames(301);
		Assert.Equal(0, gm.GetWave());
		Until(() => gm.GetLives() < 10);
		Assert.Equal("Lives 9", Play.Text("TopBar/Lives"));
		Assert.False(Shown("FrontMapLayer/Enemy1"));
		Assert.Empty(gm.enemys);
		Assert.True(Shown("Audios/Escape"));
		// LossLife(8) leaves 1 of the 9 lives, and Until waits for the last one to go. Play then
		// stops and the Revive dialog asks; GiveUp hides it and shows Failed with its audio.
		gm.LossLife(8);
		Until(() => gm.GetLives() == 0);
		Assert.False(gm.IsGamePlaying());
		Assert.Equal("Revive?", Play.Text("Dialogs/Revive"));

		Click("Dialogs/Revive/GiveUp");
		Assert.False(Shown("Dialogs/Revive"));
		Assert.Equal("Failed", Play.Text("Dialogs/Failed"));
		Assert.True(Shown("Audios/Failed"));
		Assert.False(gm.IsGamePlaying());
	}

	[Fact]
	public void AClearRecordsStarsFromLivesAndScoreWithTowerValue()
	{
		// A first clear of level 0 with no loss scores 2120 with 3 stars, and the profile and
		// PlayerPrefs both hold stars 3 and progress 2.
		Play.Start();
		Profile profile = UIMidlt.myMidlt.getProfile();
		GameManager gm = Play.Battle(0, 0, 0);
		Until(() => !gm.IsGamePlaying());
		// 300 gold, 100 from the enemies, half of what the towers cost
		Assert.Equal("Victory Stars 3 Score 2120", Play.Text("Dialogs/Victory"));
		Assert.True(Shown("Audios/Victory"));
		Assert.Equal(3, profile.levelStars[0][0][0]);
		Assert.Equal(2120, profile.levelBestResult[0][0][0]);
		Assert.Equal(2, profile.levelProgress[0][0]);
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars0_0_0"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelProgress0_0"));

		// Each replay spends 100 gold first, which lowers the score by exactly 100, to 2020,
		// whatever lives are lost. Losing 1 or 5 of 10 lives gives 2 stars, and losing 6 gives 1.
		// The best stars, score and progress stay those of the first clear.
		int[] lost = {1, 5, 6};
		int[] stars = {2, 2, 1};
		for (int i = 0; i < lost.Length; i++)
		{
			Click("Dialogs/Victory/Restart");
			Engine.Frames(1);
			// Pause then Resume are clicked as after the restart in SpeedPauseNextRestartAndQuit,
			// where the restarted battle is not playing.
			Click("TopBar/Pause");
			Click("Dialogs/Paused/Resume");
			gm.Cost(100);
			gm.LossLife(lost[i]);
			Until(() => !gm.IsGamePlaying());
			Assert.Equal("Victory Stars " + stars[i] + " Score 2020", Play.Text("Dialogs/Victory"));
		}
		Assert.Equal(3, profile.levelStars[0][0][0]);
		Assert.Equal(2120, profile.levelBestResult[0][0][0]);
		Assert.Equal(2, profile.levelProgress[0][0]);
	}

	[Fact]
	public void SpeedPauseNextRestartAndQuit()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		// At x4 the 300-step wait takes 75 frames (300 / 4): wave -1 after 74 frames and 0 on the
		// 75th.
		Click("TopBar/x4");
		Assert.Equal("x4", Play.Text("TopBar/Speed"));
		Engine.Frames(74);
		Assert.Equal(-1, gm.GetWave());
		Engine.Frames(1);
		Assert.Equal(0, gm.GetWave());
		Until(() => !gm.IsGamePlaying());

		// Next goes on to level 1. It sets gkstate[2] to 1, puts the time scale back to 1 and
		// shows the tower select with 300 gold and Wave 0/3.
		Click("Dialogs/Victory/Next");
		Engine.Frames(1);
		Assert.Equal(1, UIMidlt.myMidlt.gkstate[2]);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Lair3", Sprite("FrontMapLayer/Obstacle0"));
		Assert.False(Shown("Dialogs/Victory"));
		Assert.True(Shown("Dialogs/TowerSelect"));
		Assert.Equal("Gold 300", Play.Text("TopBar/Gold"));
		Assert.Equal("Wave 0/3", Play.Text("TopBar/Wave"));

		Click("Dialogs/TowerSelect/Confirm");
		// While paused no wave starts, even in 400 frames; after Resume the wave still needs 301
		// frames.
		Click("TopBar/Pause");
		Engine.Frames(400);
		Assert.Equal(-1, gm.GetWave());
		Click("Dialogs/Paused/Resume");
		Assert.False(Shown("Dialogs/Paused"));
		Engine.Frames(301);
		Assert.Equal(0, gm.GetWave());

		// Restart undoes the Cost(100): gold is 300 again, the wave is -1, there are no enemies,
		// and the battle is not playing.
		gm.Cost(100);
		Click("TopBar/Pause");
		Click("Dialogs/Paused/Restart");
		Engine.Frames(1);
		Assert.False(Shown("Dialogs/Paused"));
		Assert.Equal(-1, gm.GetWave());
		Assert.Empty(gm.enemys);
		Assert.Equal("Gold 300", Play.Text("TopBar/Gold"));
		Assert.False(gm.IsGamePlaying());
		// At x0.5 the 300 steps take twice as many frames: still wave -1 at 600, wave 0 by 602.
		Click("TopBar/x0.5");
		Click("TopBar/Pause");
		Click("Dialogs/Paused/Resume");
		Engine.Frames(600);
		Assert.Equal(-1, gm.GetWave());
		Engine.Frames(2);
		Assert.Equal(0, gm.GetWave());

		// Quit closes BattleMain and shows the theme UI, with the time scale back at 1 after the
		// x0.5.
		Click("TopBar/Pause");
		Click("Dialogs/Paused/Quit");
		Engine.Frames(1);
		Assert.False(Shown("BattleMain"));
		Assert.True(Shown("themUI(Clone)"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GoldIsSpentOnlyWhenThereIsEnoughAndShowsTheUpgrades()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		// Cost refuses 301 of 300 gold and leaves the gold as it was; a Cost that succeeds returns
		// true and updates the top bar. The upgrade hints follow the gold: at 160 Tower0 and
		// Tower2 show one and Tower1 does not, at 0 none does, and at 180 Tower1 does, so its next
		// upgrade costs from 161 to 180.
		Assert.False(gm.Cost(301));
		Assert.Equal(300, gm.GetGold());
		Assert.True(gm.Cost(140));
		Assert.Equal("Gold 160", Play.Text("TopBar/Gold"));
		Assert.True(Shown("Tower0/UpgradeHint"));
		Assert.True(Shown("Tower2/UpgradeHint"));
		Assert.False(Shown("Tower1/UpgradeHint"));
		Assert.True(gm.Cost(160));
		Assert.Equal("Gold 0", Play.Text("TopBar/Gold"));
		Assert.False(Shown("Tower0/UpgradeHint"));
		gm.AddGold(180);
		Assert.Equal("Gold 180", Play.Text("TopBar/Gold"));
		Assert.True(Shown("Tower1/UpgradeHint"));

		// No upgrade above level 3
		Play.Start();
		gm = Play.Battle(0, 0, 0);
		gm.AddGold(1000);
		Assert.False(Shown("Tower0/UpgradeHint"));
	}

	[Fact]
	public void ADroppedItemIsPickedUpByAClick()
	{
		Play.Start();
		// The pool is emptied first, and the seed is fixed at 146 just before the kill, so the
		// drop is a GoldenRabbit_1.
		GameObjectPool.GetInstance().Clear();
		Profile profile = UIMidlt.myMidlt.getProfile();
		GameManager gm = Play.Battle(0, 0, 0);
		Until(() => gm.enemys.Count > 0);
		UnityEngine.Random.InitState(146);
		gm.enemys[0].Die();
		Assert.Equal("GoldenRabbit", Sprite("Items/GoldenRabbit_1"));
		GameObject item = GameObject.Find("Items/GoldenRabbit_1");
		// Clicking it adds 1 golden rabbit, shows it as PickUp1 and deactivates the item object.
		Click("Items/GoldenRabbit_1");
		Assert.Equal(1, profile.goldenRabbit);
		Assert.Equal("GoldenRabbit", Sprite("PickUps/PickUp1/Item"));
		Assert.False(item.activeSelf);

		// The pool's item again, clicked once
		gm.ItemFireWork("Milk", 1, 2, new Vector2(500, 500));
		// ItemFireWork reuses that same deactivated object, renamed Milk_2. One click adds 2 milk,
		// leaves the rabbits at 1 and shows no PickUp3.
		Assert.Equal("Milk_2", item.name);
		Click("Items/Milk_2");
		Assert.Equal(2, profile.milk);
		Assert.Equal(1, profile.goldenRabbit);
		Assert.False(Shown("PickUps/PickUp3"));
	}
}
