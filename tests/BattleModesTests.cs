/*
 * Drives whole battles in the other modes and stages through the Play helpers, and checks the
 * GameManager, the shown texts and the saved profile at exact frames. Every test, and every second
 * battle inside one, starts over with Play.Start, unlocks levels with Clear, and often sets the
 * paid flag before an unlock or skill click. It then opens a battle with Play.Battle and steps it
 * with Engine.Frames or waits with Until. Because the frame counts are exact, moving a timer, a
 * spawn or a cool-down by a single step breaks these assertions.
 */
using UnityEngine;
using Xunit;
using static Play;

public class BattleModesTests
{
	/// <summary>
	/// Play.Battle(1, 1, 0) reports level 0 of Snowfield, yet its three stars and its obstacle
	/// clear are stored under the profile indexes [1][0][1]. Clearing Obstacle0, the only obstacle,
	/// brings gold to 260 before the Victory dialog.
	/// </summary>
	[Fact]
	public void ChallengeCountsLevelsAcrossStages()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("UnlockChallenge");
		Clear(1, 1);
		GameManager gm = Play.Battle(1, 1, 0);
		Engine.Frames(1);
		Assert.Equal("Snowfield", gm.GetStage());
		Assert.Equal(0, gm.GetLevel());
		Click("Obstacle0");
		Until(() => gm.obstacles.Count == 0);
		Assert.Equal("Gold 260", Play.Text("TopBar/Gold"));
		Until(() => Shown("Dialogs/Victory"));
		Assert.Equal(3, gm.profile.levelStars[1][0][1]);
		Assert.True(gm.profile.levelObstacleClear[1][0][1]);
	}

	/// <summary>
	/// In this mode the top bar has no Lives entry and waves follow a clock. Wave 0 is already
	/// running after 300 frames, and wave 1 starts on frame 925 although wave 0's eight enemies are
	/// still counted.
	/// </summary>
	[Fact]
	public void MinuteWavesComeOnATimerUntilTimeRunsOut()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("UnlockMinute");
		Clear(2, 1);
		GameManager gm = Play.Battle(2, 0, 1);
		Assert.Null(GameObject.Find("TopBar/Lives"));
		Engine.Frames(300);
		Assert.Equal(0, gm.GetWave());
		Engine.Frames(624);
		Assert.Equal(0, gm.GetWave());
		// Wave 0: seven on the ground route, one from the lair
		Assert.Equal(8, Enemy.count);
		Engine.Frames(1);
		Assert.Equal(1, gm.GetWave());
		// Enemy.count counts every enemy made, so 9 means the first enemy of wave 1 exists; it
		// appears at (1344, 704).
		Until(() => Enemy.count == 9);
		Assert.Equal(new Vector2(1344, 704), gm.enemys[gm.enemys.Count - 1].GetPosition());

		// No enemy left, but the lair's route is active: no clear
		com.dlcx.billing.control.Control.paid = true;
		// After two Thunder clicks gm.enemys is empty, yet the battle goes on until the clock
		// reaches 0 and then ends with the Failed dialog, not Victory.
		Click("SkillBar/Thunder");
		Click("SkillBar/Thunder");
		Assert.Empty(gm.enemys);
		Assert.True(gm.IsGamePlaying());
		Until(() => Shown("Dialogs/Failed"));
		Assert.Equal(0, gm.GetTimeLeft());
		Assert.Equal("Time 0", Play.Text("TopBar/Time"));
	}

	/// <summary>
	/// Obstacle1 survives 149 damage, so it has more than 149 points. After the lock-on click kills
	/// it, gold goes from 300, this level's start in BattleTests, to 380, and seven towers stand,
	/// among them a level 1 Battery at grid (8, 3) and an Eggplant at (7, 3).
	/// </summary>
	[Fact]
	public void ObstaclesPayBombAndLeaveTowers()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		Engine.Frames(1);
		Obstacle b = gm.obstacles[1];
		b.BeDamaged(149);
		Assert.False(b.IsDead());
		Click("Obstacle1");
		Until(() => b.IsDead());
		Assert.Equal("Gold 380", Play.Text("TopBar/Gold"));
		Assert.Equal(7, gm.towers.Count);
		Tower t = gm.towers.Find(x => x.GetPosition().Equals(Map.GetPositionByGrid(new Integer2(8, 3))));
		Assert.Equal("Battery", t.GetEntityType());
		Assert.Equal(1, t.GetLevel());
		Assert.Equal("Eggplant", gm.towers.Find(x => x.GetPosition().Equals(Map.GetPositionByGrid(new Integer2(7, 3)))).GetEntityType());
		// Obstacle2 is never clicked, yet it is still there after 60 frames and gone on the 61st,
		// and gold rises by 20 to 400.
		Engine.Frames(60);
		Assert.NotNull(GameObject.Find("Obstacle2"));
		Engine.Frames(1);
		Assert.Null(GameObject.Find("Obstacle2"));
		Assert.Equal("Gold 400", Play.Text("TopBar/Gold"));

		// Clearing Obstacle3 leaves 500 on the clock and puts a Clock sprite at (-40, 0, 0) in the
		// dump. Clearing Obstacle0, the last one, shows the banner and leads to Victory with the
		// obstacle clear saved.
		Click("Obstacle3");
		Until(() => gm.obstacles.Count == 1);
		Assert.Equal(500, gm.GetTimeLeft());
		Assert.Contains("/Item (-40, 0, 0) [Clock]", Engine.Dump());
		Click("Obstacle0");
		Until(() => gm.obstacles.Count == 0);
		Assert.Equal("All obstacles cleared!", Play.Text("CenterBar"));
		Until(() => Shown("Dialogs/Victory"));
		Assert.True(gm.profile.levelObstacleClear[0][0][1]);
	}

	/// <summary>
	/// At frame 300 one enemy stands at (1344, 320), the second spawn point in BattleTests.
	/// Destroying the lair Obstacle0 turns route 1 off, so wave 1 brings only the enemy at the
	/// start, (64, 192).
	/// </summary>
	[Fact]
	public void LairsPortalsAndLoops()
	{
		Play.Start();
		Clear(0, 1);
		GameManager gm = Play.Battle(0, 0, 1);
		Engine.Frames(300);
		Assert.Contains(gm.enemys, e => e.GetPosition().Equals(new Vector2(1344, 320)));
		Click("Obstacle0");
		Until(() => gm.map.GetLairNumber() == 0);
		Assert.False(gm.map.GetRoutes()[1].IsActive());
		Until(() => gm.GetWave() == 1);
		Assert.Equal(new Vector2(64, 192), Assert.Single(gm.enemys).GetPosition());

		// The second battle, Play.Battle(2, 0, 1), has two portals on row 704 at x 576 and 960 and
		// its lair at (1408, 768).
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("UnlockMinute");
		Clear(2, 1);
		gm = Play.Battle(2, 0, 1);
		Engine.Frames(1);
		Assert.Contains("FrontMapLayer/Portal (576, 704, -1) [Portal00]", Engine.Dump());
		Assert.Contains("FrontMapLayer/Portal (960, 704, -1) [Portal00]", Engine.Dump());
		Assert.Contains("FrontMapLayer/Obstacle0 (1408, 768, 0) [Lair0]", Engine.Dump());
		// After 701 frames the first enemy is between the two portals, inactive and not findable
		// by name. 100 frames later it is found again, and all eight enemies are still there.
		Engine.Frames(700);
		Enemy first = gm.enemys[0];
		Assert.InRange(first.GetPosition().x, 576f, 960f);
		Assert.Equal(704f, first.GetPosition().y);
		Assert.False(first.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Enemy0"));
		Engine.Frames(100);
		// The lair's first enemy has gone round its loop: none is lost
		Assert.Equal(8, gm.enemys.Count);
		Assert.True(gm.IsGamePlaying());
		Assert.NotNull(GameObject.Find("Enemy0"));
	}

	/// <summary>
	/// At frame 340 of level 2 there are two enemies, the first of them elite. Two Thunder clicks
	/// bring the thunder stock to 0 but leave the elite, and 40 frames later a second enemy is
	/// back. LossLife(10) opens the Revive dialog, and buying the revive likewise removes every
	/// enemy but the elite.
	/// </summary>
	[Fact]
	public void EliteWaveAndBoss()
	{
		Play.Start();
		Clear(0, 2);
		GameManager gm = Play.Battle(0, 0, 2);
		Engine.Frames(340);
		Assert.True(gm.enemys[0].IsElite());
		Assert.Equal(2, gm.enemys.Count);
		com.dlcx.billing.control.Control.paid = true;
		Click("SkillBar/Thunder");
		Click("SkillBar/Thunder");
		Assert.True(Assert.Single(gm.enemys).IsElite());
		Assert.Equal(0, gm.profile.thunder);
		Engine.Frames(40);
		Assert.Equal(2, gm.enemys.Count);
		gm.LossLife(10);
		Click("Dialogs/Revive/BuyRevive");
		Assert.True(Assert.Single(gm.enemys).IsElite());

		// The boss arrives 110 frames after the revive, raises bossChallengeCounter[0][2] to 2 and
		// turns flash mode on, and the boss music follows.
		Engine.Frames(109);
		Assert.Null(gm.boss);
		Engine.Frames(1);
		Assert.NotNull(GameObject.Find("FrontMapLayer/Boss"));
		Assert.Equal(2, gm.profile.bossChallengeCounter[0][2]);
		Assert.True(gm.IsFlashMode());
		AudioSource music = ResAndObj.backgroundAudio.GetComponent<AudioSource>();
		Until(() => music.clip == ResAndObj.audioBGBoss);
		Vector2 at = gm.boss.GetPosition();
		// A stroke from (x, 0) to (x + 1, 900) through the boss's x draws no Flash at once; on the
		// next frame the boss is dead and flash mode is off.
		Finger(TouchPhase.Began, at.x, 0);
		Finger(TouchPhase.Ended, at.x + 1, 900);
		Assert.Null(GameObject.Find("Flashes/Flash"));
		Engine.Frames(1);
		Assert.True(gm.boss.IsDead());
		Assert.NotNull(GameObject.Find("CommonSplash (Boss)"));
		Assert.False(gm.IsFlashMode());
		// The dead boss stays with its smoke for 149 frames and goes on the 150th. Twenty
		// GoldenRabbit_10 items are then on the field; picking one gives 10, and the stage music
		// returns.
		Engine.Frames(149);
		Assert.NotNull(GameObject.Find("FrontMapLayer/Boss"));
		Assert.Contains("AppearSmoke", Engine.Dump());
		Engine.Frames(1);
		Assert.Null(GameObject.Find("FrontMapLayer/Boss"));
		Assert.Equal("Chieftain defeated!", Play.Text("CenterBar"));
		int rabbits = 0;
		foreach (Transform item in ResAndObj.items)
			if (item.name == "GoldenRabbit_10")
				rabbits++;
		Assert.Equal(20, rabbits);
		Click("Items/GoldenRabbit_10");
		Assert.Equal(10, gm.profile.goldenRabbit);
		Until(() => music.clip == ResAndObj.audioBGStage);
	}

	/// <summary>
	/// bossChallengeCounter[0][2] is set to 0 beforehand and is still 0 at the end. The battle
	/// fails at wave 2 with all 10 lives kept, so the loss does not come from escaped enemies.
	/// </summary>
	[Fact]
	public void BossAliveAfterTheLastWaveEndsTheGame()
	{
		Play.Start();
		Clear(0, 2);
		GameManager gm = Play.Battle(0, 0, 2);
		gm.profile.bossChallengeCounter[0][2] = 0;
		Until(() => !gm.IsGamePlaying());
		Assert.Equal(0, gm.profile.bossChallengeCounter[0][2]);
		Assert.True(Shown("Dialogs/Failed"));
		Assert.Equal(2, gm.GetWave());
		Assert.Equal(10, gm.GetLives());
	}

	/// <summary>
	/// Each skill is clicked once before any enemy and once after; at the end each count is 1, and
	/// PlayerPrefs holds 1 for super.
	/// </summary>
	[Fact]
	public void Skills()
	{
		Play.Start();
		Clear(0, 5);
		GameManager gm = Play.Battle(0, 0, 5);
		Profile p = gm.profile;
		com.dlcx.billing.control.Control.paid = true;
		Click("SkillBar/Freeze");
		Click("SkillBar/Shackles");
		Click("SkillBar/Super");
		Until(() => gm.enemys.Count == 1);
		Click("SkillBar/Freeze");
		Assert.NotNull(GameObject.Find("Frost (Enemy0)"));
		Until(() => gm.enemys.Count == 2);
		Click("SkillBar/Shackles");
		// Shackles marks only Enemy1, not the frozen Enemy0.
		Assert.Null(GameObject.Find("MudSlow (Enemy0)"));
		Assert.NotNull(GameObject.Find("MudSlow (Enemy1)"));
		Vector2 frozen = gm.enemys[0].GetPosition();
		Vector2 slowed = gm.enemys[1].GetPosition();
		// Over 10 frames the frozen enemy does not move, and the slowed one moves exactly 10 in x,
		// one unit a frame.
		Engine.Frames(10);
		Assert.Equal(frozen, gm.enemys[0].GetPosition());
		Assert.Equal(slowed.x + 10f, gm.enemys[1].GetPosition().x);
		Click("SkillBar/Super");
		Assert.NotNull(GameObject.Find("Super (Tower0)"));
		Assert.NotNull(GameObject.Find("Super (Tower2)"));
		Assert.Equal(new[] {1, 1, 1}, new[] {p.freeze, p.shackles, p.super});
		Assert.Equal(1, PlayerPrefs.GetInt("super", -1));
	}

	[Fact]
	public void ItemsArePickedUp()
	{
		Play.Start();
		Clear(0, 5);
		GameManager gm = Play.Battle(0, 0, 5);
		Engine.Frames(1);
		// Two ItemFireWork calls leave two children under ResAndObj.items. The name suffix is the
		// third argument, so clicking Milk_3 saves 3 milk.
		gm.ItemFireWork("Milk", 2, 3, new Vector2(700, 500));
		gm.ItemFireWork("Key", 1, 1, new Vector2(700, 500));
		Assert.Equal(2, ResAndObj.items.childCount);
		Engine.Frames(5);
		Click("Items/Milk_3");
		Assert.Equal(3, PlayerPrefs.GetInt("milk"));
		Assert.Equal("Milk", Sprite("PickUp0/Item"));
		// PickUpItem needs no click: the saved bread becomes 2 and the keys 4.
		gm.PickUpItem(Vector2.zero, 2, "Bread");
		gm.PickUpItem(Vector2.zero, 4, "Key");
		Assert.Equal(2, PlayerPrefs.GetInt("bread"));
		Assert.Equal(4, PlayerPrefs.GetInt("key"));

		// An item left on the field holds the clear back 350 steps
		Until(() => gm.GetWave() == 1);
		Assert.True(gm.IsGamePlaying());
		Engine.Frames(349);
		Assert.False(Shown("Dialogs/Victory"));
		Engine.Frames(1);
		Assert.True(Shown("Dialogs/Victory"));
	}

	/// <summary>
	/// After two Thunder clicks the rabbit speaks at (1272, 648), with its bubble 40 below. 20
	/// frames later the first guide event pauses the battle, with the hollow mask at double scale
	/// and its text shown.
	/// </summary>
	[Fact]
	public void GuideEventsPauseUntilTheFullMaskIsClicked()
	{
		Play.Start();
		Clear(0, 4);
		GameManager gm = Play.Battle(0, 0, 4);
		com.dlcx.billing.control.Control.paid = true;
		Click("SkillBar/Thunder");
		Click("SkillBar/Thunder");
		Assert.Equal(new Vector3(1272, 648, 0), GameObject.Find("Speaks/RabbitSpeak").transform.localPosition);
		Assert.Equal(new Vector3(0, -40, 0), GameObject.Find("RabbitSpeak/Bubble").transform.localPosition);
		Assert.Contains(Play.Text("RabbitSpeak/Bubble"), GameManager.rabbitSpeakString[4]);
		Engine.Frames(19);
		Assert.True(gm.IsGamePlaying());
		Engine.Frames(1);
		Assert.True(gm.IsGuideMode());
		Assert.False(gm.IsGamePlaying());
		Assert.Equal(new Vector3(2, 2, 1), GameObject.Find("Guide/HollowMask").transform.localScale);
		Assert.Equal("Towers shoot the enemies", Play.Text("Guide/Text"));
		// No Arraw shows while the event waits, even 50 frames on. Clicking the full mask empties
		// the guide on the next frame and resumes play.
		Engine.Frames(50);
		Assert.Null(GameObject.Find("Guide/Arraw"));
		Click("Guide/FullMask");
		Engine.Frames(1);
		Assert.Equal(0, ResAndObj.guide.childCount);
		Assert.True(gm.IsGamePlaying());
		// 20 frames after play resumes the Arraw appears and pulses in scale between 1 and 1.2
		// while play goes on. 20 frames after that a second text is shown without guide mode, and
		// its full-mask click empties the guide too.
		Engine.Frames(20);
		Transform arraw = GameObject.Find("Guide/Arraw").transform;
		Vector3 scale = arraw.localScale;
		Engine.Frames(10);
		Assert.True(gm.IsGamePlaying());
		Assert.NotEqual(scale, arraw.localScale);
		Assert.InRange(arraw.localScale.x, 1f, 1.2f);
		Engine.Frames(10);
		Assert.False(gm.IsGuideMode());
		Assert.Equal("Keep the rabbit safe", Play.Text("Guide/Text"));
		Click("Guide/FullMask");
		Engine.Frames(1);
		Assert.Equal(0, ResAndObj.guide.childCount);
		// The rabbit stops speaking exactly 139 frames after the second mask click.
		Engine.Frames(137);
		Assert.True(gm.IsRabbitSpeaking());
		Engine.Frames(1);
		Assert.False(gm.IsRabbitSpeaking());
	}

	/// <summary>
	/// Clearing level 8 leaves progress 10 in stage 0, as clearing level 0 in BattleTests leaves 2:
	/// the value is the cleared level plus two. Clearing level 9 then sets progress 1 in the next
	/// stage.
	/// </summary>
	[Fact]
	public void ClearingRainforestsTenthLevelOpensSnowfield()
	{
		Play.Start();
		Clear(0, 8);
		GameManager gm = Play.Battle(0, 0, 8);
		Until(() => Shown("Dialogs/Victory"));
		Assert.Equal(10, gm.profile.levelProgress[0][0]);
		Assert.Equal(0, gm.profile.levelProgress[0][1]);
		Click("Dialogs/Victory/Next");
		Engine.Frames(1);
		Click("Dialogs/TowerSelect/Confirm");
		Engine.Frames(1);
		Assert.Equal(9, gm.GetLevel());
		Until(() => Shown("Dialogs/Victory"));
		Assert.Equal(10, gm.profile.levelProgress[0][0]);
		Assert.Equal(1, gm.profile.levelProgress[0][1]);
	}
}
