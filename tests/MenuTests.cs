/*
 * Checks view switching from home, level locking and the saving of progress. Each view is a clone
 * of its prefab, so a view counts as open when its "(Clone)" object is shown. One frame after each
 * button lets the swap finish. The save test reads PlayerPrefs.txt beside the test binaries:
 * Restart reads it back, while Play.Start leaves no file.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	static readonly string[] views = {"homeUI", "themUI", "ShopUI", "helpUI"};

	[Fact]
	public void TheMenusButtonsTakeTheHomeViewsPlaceAndBack()
	{
		Play.Start();
		string[] buttons = {"Levels", "Back", "Shop", "Back", "Help", "OutHelp"};
		string[] opened = {"themUI", "homeUI", "ShopUI", "homeUI", "helpUI", "homeUI"};
		// Each button must leave exactly one view, opened[i], shown.
		for (int i = 0; i < buttons.Length; i++)
		{
			Click(buttons[i]);
			Engine.Frames(1);
			foreach (string view in views)
				Assert.Equal(view == opened[i], Shown(view + "(Clone)"));
		}
	}

	[Fact]
	public void ALockedLevelStartsOnlyOnceAClearOrAPurchaseOpensIt()
	{
		Play.Start();
		// Level 1 of stage 0 and challenge mode are both locked on a fresh start, so neither load
		// reaches the battle.
		Play.Load(0, 0, 1);
		Play.Load(1, 0, 0);
		Assert.False(Shown("BattleMain"));
		Assert.Equal("Level locked", Play.Text("themUI(Clone)/Result"));
		Clear(0, 1);
		Play.Load(0, 0, 1);
		Assert.True(Shown("BattleMain"));

		// A second Start resets progress, and the paid challenge unlock alone opens mode 1.
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("UnlockChallenge");
		Play.Load(1, 0, 0);
		Assert.True(Shown("BattleMain"));
	}

	[Fact]
	public void AClearIsSavedToTheFileThatTheNextStartReads()
	{
		Play.Start();
		Clear(0, 1);
		string file = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");
		// The clear saves stage 0's progress of mode 0 as 2.
		Assert.Contains("levelProgress0_0 int 2", File.ReadAllLines(file));
		Restart();
		Play.Load(0, 0, 1);
		Assert.True(Shown("BattleMain"));

		Play.Start();
		Assert.False(File.Exists(file));
		Play.Load(0, 0, 1);
		Assert.False(Shown("BattleMain"));
	}
}
