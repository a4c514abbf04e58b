/*
 * Exercises the help view opened from home: its four tabs, the tower page's stat bars and attack
 * demos, the rabbit page's skill demos, and paging by swipe, mouse drag and arrow buttons. The
 * helpers open the view, find a transform, read the clip a tk2d animator is playing, compare the
 * four stat bars' clip widths, and send touch or mouse input. Each input helper steps one frame so
 * the view can react before a check. Demo timings are checked frame by frame.
 */
using UnityEngine;
using Xunit;
using static Play;

public class HelpTests
{
	// The home view's Help button
	static void Open()
	{
		Play.Start();
		Click("Help");
		// One frame lets the help view replace home before anything in it is looked up.
		Engine.Frames(1);
	}

	static Transform At(string path)
	{
		return GameObject.Find(path).transform;
	}

	static string Clip(string path)
	{
		tk2dSpriteAnimator animator = GameObject.Find(path).GetComponent<tk2dSpriteAnimator>();
		// An animator that isn't playing yields null, so a null check asserts an idle animation.
		return animator.Playing ? animator.CurrentClip.name : null;
	}

	/// <summary>
	/// Each bar's clipTopRight.x is a stat over its maximum: 40, 2.5, 60 and 220 in the tests'
	/// calls, so a speed of 20 shows as 20 / 40 = 0.5. Values are compared to three decimals.
	/// </summary>
	static void Bars(float sd, float fw, float gj, float jz)
	{
		string[] names = {"sd", "fw", "gj", "jz"};
		float[] values = {sd, fw, gj, jz};
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(values[i], GameObject.Find("Textword/" + names[i]).GetComponent<tk2dClippedSprite>().clipTopRight.x, 3);
		}
	}

	static void Swipe(float fromX, float toX, float toY)
	{
		// A touch begins at (fromX, 300) and ends one frame later at (toX, toY). A 500-pixel move
		// left turns a page, while a 50-pixel move does not.
		Input.SetTouch(TouchPhase.Began, new Vector2(fromX, 300));
		Engine.Frames(1);
		Input.SetTouch(TouchPhase.Ended, new Vector2(toX, toY));
		Engine.Frames(1);
	}

	static void Drag(float dx)
	{
		// The mouse is held and moved by dx for one frame: a positive dx goes back a page and a
		// negative one goes forward.
		Input.SetMouse(dx, true);
		Engine.Frames(1);
	}

	[Fact]
	public void TheTabsShowTheirPageAndTitle()
	{
		Open();
		string[] tabs = {"show_pt", "show_rabit", "show_us", "show_gl"};
		// states[t] is the index that tab t turns on. For example, show_pt gives 1, so title2
		// becomes blue_3, titlename2 becomes aboutpt1 and the weapon page shows.
		int[] states = {1, 2, 3, 0};
		string[] pages = {"gl", "weapon", "rabit", "us"};
		string[] names = {"aboutgl", "aboutpt", "aboutrabit", "aboutus"};
		for (int t = 0; t < 4; t++)
		{
			Click(tabs[t]);
			for (int i = 0; i < 4; i++)
			{
				bool on = i == states[t];
				Assert.Equal(on ? "blue_3" : "blue_4", Sprite("title" + (i + 1)));
				Assert.Equal(names[i] + (on ? "1" : "2"), Sprite("titlename" + (i + 1)));
				Assert.Equal(on, Shown("helpUI(Clone)/" + pages[i]));
			}
			// The blue background shows only for the gl and us pages, and the tower demo shows
			// only on the weapon page.
			Assert.Equal(states[t] == 0 || states[t] == 3, Shown("bluebg"));
			Assert.Equal(states[t] == 1, Shown("Demos/Tower"));
			Assert.False(Shown("Demos/Thunder0"));
		}
	}

	[Fact]
	public void TheTowerPageShowsAClickedTowerAndRunsItsDemo()
	{
		Open();
		Click("show_pt");
		Bars(20 / 40f, 1.6f / 2.5f, 12 / 60f, 100 / 220f);
		Assert.Equal("Seed", Sprite("Bullet0"));
		Assert.False(Shown("Bullet1") || Shown("AttackEffect"));
		// After 31 frames the Seed bullet is at x 248 and the tower is idle; on the next frame the
		// bullet resets to 0 and EggplantAttack starts.
		Engine.Frames(31);
		Assert.Equal(248f, At("Bullet0").localPosition.x);
		Assert.Null(Clip("Demos/Tower"));
		Engine.Frames(1);
		Assert.Equal(0f, At("Bullet0").localPosition.x);
		Assert.Equal("EggplantAttack", Clip("Demos/Tower"));
	}

	[Fact]
	public void EachKindOfTowerSetsItsDemo()
	{
		Open();
		Click("show_pt");
		// The Octopus demo fires eight bullets, all playing Ink.
		Click("Octopus_2");
		for (int i = 0; i < 8; i++)
		{
			Assert.Equal("Ink", Clip("Bullet" + i));
		}
		Click("BoomerangLauncher_3");
		Assert.Equal("weanponname_3", Sprite("whichTowerName"));
		Assert.Equal("describle_3", Sprite("describle"));
		Bars(10 / 40f, 2f / 2.5f, 20 / 60f, 160 / 220f);
		Assert.False(Shown("Bullet1") || Shown("Bullet7"));
		// After two frames the boomerangs are at x 10 and -10, and the first is turned 60 degrees.
		Engine.Frames(2);
		Assert.Equal(10f, At("Bullet0").localPosition.x);
		Assert.Equal(-10f, At("Bullet4").localPosition.x, 3);
		Assert.Equal(60f, At("Bullet0").localEulerAngles.z, 3);
		Assert.Equal("Boomerang", Clip("Bullet4"));
		string[] icons = {"Sprinkler_7", "Generator_5", "RedBull_9", "Laser_4", "CoinTree_10"};
		string[] towerClips = {"SprinklerCommon", "GeneratorAttack", "RedBullAttack", "LaserAttack", "CoinTreeAttack"};
		string[] effects = {"Spray", "Lightning", "Fire", "Beam", "Coins"};
		// Effects stretched to x scale 2 are shifted 64 to the right, others stay at 0. Each
		// attack bar shows damage over 60, so the Sprinkler's is 0.
		Vector3[] scales = {Vector3.one * 1.5f, new Vector3(2, 1, 1), Vector3.one * 2f, new Vector3(2, 1, 1), Vector3.one * 1.5f};
		float[] damages = {0, 30, 25, 40, 5};
		for (int t = 0; t < icons.Length; t++)
		{
			Click(icons[t]);
			Assert.False(Shown("Bullets/Bullet0"));
			Assert.Equal(towerClips[t], Clip("Demos/Tower"));
			Assert.Equal(effects[t], Clip("AttackEffect"));
			Assert.Equal(scales[t], At("AttackEffect").localScale);
			Assert.Equal(scales[t].x == 2 ? 64f : 0f, At("AttackEffect").localPosition.x);
			Assert.Equal(damages[t] / 60f, GameObject.Find("Textword/gj").GetComponent<tk2dClippedSprite>().clipTopRight.x, 3);
		}

		// CoinTree, clicked last, hides its effect within 30 frames and plays Coins again 96
		// frames later.
		Engine.Frames(30);
		Assert.False(Shown("AttackEffect"));
		Engine.Frames(96);
		Assert.Equal("Coins", Clip("AttackEffect"));
		Assert.Equal("CoinTreeAttack", Clip("Demos/Tower"));

		// Generator's Lightning is playing again 140 frames after its click.
		Click("Generator_5");
		Engine.Frames(140);
		Assert.Equal("Lightning", Clip("AttackEffect"));
	}

	[Fact]
	public void TheRabbitPageDemosLoopAndANewOneStopsTheOld()
	{
		Open();
		Click("show_rabit");
		// The enemy waits at x 0 for 99 frames. On frame 100 it is hidden while smoke and Thunder4
		// show, and 100 frames later it is back at x -207.9.
		Click("OnThunderClicked");
		Engine.Frames(99);
		Assert.Equal(0f, At("Demos/Enemy").localPosition.x, 3);
		Engine.Frames(1);
		Assert.False(Shown("Demos/Enemy"));
		Assert.True(Shown("Demos/Smoke") && Shown("Thunder4"));
		Engine.Frames(100);
		Assert.Equal(-207.9f, At("Demos/Enemy").localPosition.x, 3);

		Engine.Frames(50);
		// Fifty frames after Freeze is clicked the enemy is back and the smoke gone, so the
		// Thunder demo was stopped. Fifty more frames bring the frost.
		Click("OnFreezeClicked");
		Engine.Frames(50);
		Assert.True(Shown("Demos/Enemy"));
		Assert.False(Shown("Demos/Smoke"));
		Engine.Frames(50);
		Assert.True(Shown("Frost") && Shown("Freeze4") && Shown("Demos/Enemy"));
	}

	[Fact]
	public void EachRabbitDemoRunsAndTheTabResetsIt()
	{
		Open();
		Click("show_rabit");
		// Each demo runs its frame count until its mark shows. The tab is then clicked again, and
		// after 400 frames every child of rabit/Demos must be inactive.
		string[] demos = {"OnLandmineClicked", "OnShacklesClicked", "OnSuperClicked"};
		string[] marks = {"Explosion", "Shackles4", "Demos/Super"};
		int[] frames = {100, 100, 161};
		Transform all = At("rabit/Demos");
		for (int d = 0; d < demos.Length; d++)
		{
			Click(demos[d]);
			Engine.Frames(frames[d]);
			Assert.True(Shown(marks[d]));
			Click("show_rabit");
			Engine.Frames(400);
			foreach (Transform demo in all)
			{
				Assert.False(demo.gameObject.activeSelf, demos[d] + " " + demo.name);
			}
		}
		// After the resets, the Shackles demo still puts the enemy at x 10 by frame 110 and the
		// mud at x 10 by frame 310.
		Click("OnShacklesClicked");
		Engine.Frames(110);
		Assert.Equal(10f, At("Demos/Enemy").localPosition.x, 3);
		Engine.Frames(200);
		Assert.Equal(10f, At("Demos/MudSlow").localPosition.x, 3);
	}

	[Fact]
	public void SwipesAndDragsTurnTheLevelPages()
	{
		Open();
		Swipe(600, 100, 300);
		Assert.Equal("2/4", Play.Text("pagenum"));
		Engine.Frames(15);
		// A page is 960 wide, so page 2 sits at x -960 once the 15-frame slide ends.
		Assert.Equal(-960f, At("glpage").localPosition.x);
		Drag(5);
		Assert.Equal("1/4", Play.Text("pagenum"));
		Drag(-5);
		Engine.Frames(15);
		Assert.Equal("2/4", Play.Text("pagenum"));
		Assert.Equal(-960f, At("glpage").localPosition.x);
		// This short swipe, ending at y 0, keeps page 2.
		Swipe(600, 550, 0);
		Assert.Equal("2/4", Play.Text("pagenum"));
	}

	[Fact]
	public void PagesStopAtTheirLimitsAndTheArrowsFollow()
	{
		Open();
		// On page 1, moves backward are ignored, and four forward swipes stop at 4/4.
		Drag(5);
		Swipe(100, 600, 300);
		Assert.Equal("1/4", Play.Text("pagenum"));
		for (int i = 0; i < 4; i++)
		{
			Swipe(600, 100, 300);
		}
		Assert.Equal("4/4", Play.Text("pagenum"));

		Click("show_pt");
		// The weapon page starts on its first page with the left arrow hidden.
		Assert.False(Shown("weapon/left"));
		Click("right");
		Assert.True(Shown("weapon/left") && Shown("weapon/right"));
		Drag(-5);
		Drag(-5);
		// Right, two drags and right reach the fifth page, so a further drag stays there, the
		// right arrow hides, and the page sits at 4 × -960 = -3840.
		Click("right");
		Drag(-5);
		Assert.False(Shown("weapon/right"));
		Engine.Frames(15);
		Assert.Equal(-3840f, At("ptpage").localPosition.x);
		Click("left");
		Assert.True(Shown("weapon/right"));
		// From page 4, two swipes back and a drag reach page 1, where the left arrow hides, and
		// further moves keep it at x 0.
		Swipe(100, 600, 300);
		Swipe(100, 600, 300);
		Drag(5);
		Assert.False(Shown("weapon/left"));
		Swipe(100, 600, 300);
		Drag(5);
		Engine.Frames(15);
		Assert.Equal(0f, At("ptpage").localPosition.x);
	}

	[Fact]
	public void BackAndEscapeLeaveHelpForHome()
	{
		Open();
		// Both the OutHelp button and the Escape key swap help back for home.
		Click("OutHelp");
		Engine.Frames(1);
		Assert.False(Shown("helpUI(Clone)"));
		Assert.True(Shown("homeUI(Clone)"));

		Click("Help");
		Engine.Frames(1);
		Input.SetKey(KeyCode.Escape);
		Engine.Frames(1);
		Assert.False(Shown("helpUI(Clone)"));
		Assert.True(Shown("homeUI(Clone)"));
	}
}
