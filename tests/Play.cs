using UnityEngine;
using Xunit;

// The stand-in engine is one static world
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the way the example does: a fresh engine and profile, the game's own start.
static class Play
{
	public static void Start()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		com.dlcx.billing.control.Control.paid = false;
		Random.InitState(1);
		Engine.Start(typeof(UIMidlt).Assembly);
		Engine.Frames(1);
	}

	// The level list's button, home's Levels first where the list isn't shown: the tower select shows
	public static GameManager Load(int mode, int stage, int level)
	{
		if (!Shown("themUI(Clone)"))
			Click("Levels");
		Click("Level_" + mode + "_" + stage + "_" + level);
		Engine.Frames(2);
		return GameManager.GetInstance();
	}

	// A battle with the tower select confirmed
	public static GameManager Battle(int mode, int stage, int level)
	{
		GameManager gm = Load(mode, stage, level);
		Click("Dialogs/TowerSelect/Confirm");
		Engine.Frames(1);
		return gm;
	}

	// The mode's first levels cleared in turn, as a player does: the guide's masks clicked, a stroke
	// across the boss, Quit at the victory; then the same random numbers as after Start
	public static void Clear(int mode, int levels)
	{
		for (int level = 0; level < levels; level++)
		{
			GameManager gm = Battle(mode, 0, level);
			Until(() =>
			{
				if (Shown("Guide/FullMask"))
					Click("Guide/FullMask");
				if (gm.IsFlashMode())
				{
					Finger(TouchPhase.Began, gm.boss.GetPosition().x, 0);
					Finger(TouchPhase.Ended, gm.boss.GetPosition().x, 900);
				}
				return Shown("Dialogs/Victory");
			});
			Click("Dialogs/Victory/Quit");
			Engine.Frames(1);
		}
		Random.InitState(1);
	}

	public static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
	}

	// The game started again over the saved PlayerPrefs
	public static Profile Restart()
	{
		Engine.Reset();
		Engine.Start(typeof(UIMidlt).Assembly);
		Engine.Frames(1);
		return UIMidlt.myMidlt.getProfile();
	}

	public static void Until(System.Func<bool> done)
	{
		for (int i = 0; i < 5000 && !done(); i++)
			Engine.Frames(1);
		Assert.True(done());
	}

	public static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	public static string Sprite(string path)
	{
		return GameObject.Find(path).GetComponent<tk2dBaseSprite>().CurrentSprite.name;
	}

	public static void Click(string path)
	{
		GameObject.Find(path).GetComponent<tk2dUIItem>().SimulateClick();
	}

	// A touch for a frame
	public static void Finger(TouchPhase phase, float x, float y)
	{
		Input.SetTouch(phase, new Vector2(x, y));
		Engine.Frames(1);
	}

	// A tap on a grid
	public static void Tap(int x, int y)
	{
		Vector2 at = Map.GetPositionByGrid(new Integer2(x, y));
		Finger(TouchPhase.Began, at.x, at.y);
		Finger(TouchPhase.Ended, at.x, at.y);
	}
}
