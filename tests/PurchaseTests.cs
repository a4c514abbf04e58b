using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class PurchaseTests
{
	[Fact]
	public void ModeAndStageUnlocksOpenThemOnTheirViewsAndAreSaved()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Open("Levels");
		Profile profile = UIMidlt.myMidlt.getProfile();
		string[] stages = {"Snowfield", "Volcano", "Desert", "Seabed", "Swamp"};
		for (int i = 0; i < stages.Length; i++)
		{
			Click("Unlock" + stages[i]);
			// Each stage unlock sets its progress to 1 and adds 25 milk, reaching 125 after five;
			// each costs 6.
			Assert.Equal(1, profile.levelProgress[0][i + 1]);
			Assert.Equal(stages[i] + ": open", Play.Text("themUI(Clone)/" + stages[i]));
			Assert.Equal(25 * (i + 1), profile.milk);
			AssertPaid(i + 1, 6);
		}
		Assert.Equal("Purchase done", Play.Text("themUI(Clone)/Result"));
		Open("Back");
		string[] modes = {"Challenge", "Minute"};
		for (int i = 0; i < modes.Length; i++)
		{
			Click("Unlock" + modes[i]);
			Assert.Equal(1, profile.levelProgress[i + 1][0]);
			Assert.Equal(modes[i] + ": open", Play.Text("homeUI(Clone)/" + modes[i]));
			// Each mode unlock adds 200 golden rabbits, giving the 400 seen after Restart, and
			// costs 10.
			Assert.Equal("Golden rabbits: " + 200 * (i + 1), Play.Text("homeUI(Clone)/GoldenRabbit"));
			AssertPaid(6 + i, 10);
		}
		Assert.Equal("Purchase done", Play.Text("homeUI(Clone)/Result"));
		profile = Restart();
		Assert.Equal(new[] {1, 1, 1, 1, 1, 1}, profile.levelProgress[0]);
		Assert.Equal(1, profile.levelProgress[1][0]);
		Assert.Equal(1, profile.levelProgress[2][0]);
		Assert.Equal(400, profile.goldenRabbit);
		Assert.Equal(18, profile.key);
	}

	[Fact]
	public void SkillUnlocksShowInTheShopAndAreSaved()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Open("Shop");
		string[] skills = {"Thunder", "Landmine", "Freeze", "Shackles", "Super"};
		// Each skill unlock grants counts[i]. UnlockAllSkill adds the same again, so Landmine goes
		// 3 → 6, as the saved profile shows.
		int[] counts = {1, 3, 2, 2, 2};
		for (int i = 0; i < skills.Length; i++)
		{
			Click("Unlock" + skills[i]);
			Assert.Equal(skills[i] + ": " + counts[i] + " unlocked", Play.Text("ShopUI(Clone)/" + skills[i]));
			AssertPaid(i + 1, 4);
		}
		Click("UnlockAllSkill");
		for (int i = 0; i < skills.Length; i++)
			Assert.Equal(skills[i] + ": " + 2 * counts[i] + " unlocked", Play.Text("ShopUI(Clone)/" + skills[i]));
		AssertPaid(6, 10);
		Profile profile = Restart();
		Assert.Equal(new[] {true, true, true, true, true}, profile.skillUnlocked);
		Assert.Equal(6, profile.landmine);
	}

	[Fact]
	public void ASkillUnlockInBattleShowsOnTheSkillBar()
	{
		Play.Start();
		Play.Battle(0, 0, 0);
		com.dlcx.billing.control.Control.paid = true;
		// In battle, paid Freeze gives 2 charges for 4 yuan, while Thunder stays locked.
		Click("SkillBar/Freeze");
		Assert.Equal("Skill unlocked", Play.Text("SkillBar/Result"));
		Assert.Equal("Freeze 2", Play.Text("SkillBar/Freeze"));
		Assert.Equal("Thunder locked", Play.Text("SkillBar/Thunder"));
		AssertPaid(1, 4);
	}

	[Fact]
	public void ChargeTowerUnlocksShowInTheShopAndTheTowerSelectDialogOffersThem()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Open("Shop");
		string[] towers = {"RedBull", "Battery", "Laser", "BoomerangLauncher", "Generator", "CoinTree"};
		for (int i = 0; i < towers.Length; i++)
		{
			Click("Unlock" + towers[i]);
			Assert.Equal(towers[i] + ": unlocked", Play.Text("ShopUI(Clone)/" + towers[i]));
			AssertPaid(i + 1, 4);
		}
		Click("Back");
		Play.Battle(0, 0, 0);
		// The tower select dialog lists all six unlocked charge towers.
		string offer = ResAndObj.towerSelectDialog.text;
		foreach (string tower in towers)
			Assert.Contains(tower, offer);
	}

	[Fact]
	public void TheDailyPackShowsOnTheHomeAndShopViews()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Open("Shop");
		// The daily pack gives 1000 golden rabbits, 100 milk, 8 keys and 100 bread for 12 yuan.
		Click("BuyDaily");
		Assert.Equal("Purchase done", Play.Text("ShopUI(Clone)/Result"));
		Assert.Equal("Golden rabbits: 1000", Play.Text("ShopUI(Clone)/GoldenRabbit"));
		Open("Back");
		Assert.Equal("Milk: 100", Play.Text("homeUI(Clone)/Milk"));
		Assert.Equal("Keys: 8", Play.Text("homeUI(Clone)/Key"));
		AssertPaid(1, 12);
		Assert.Equal(100, Restart().bread);
	}

	[Fact]
	public void SkillPacksAndGoldenRabbitsShowInTheShop()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Open("Shop");
		Click("BuySkill");
		// The skill pack raises counts without unlocking the skills.
		Assert.Equal("Thunder: 5 locked", Play.Text("ShopUI(Clone)/Thunder"));
		Assert.Equal("Landmine: 20 locked", Play.Text("ShopUI(Clone)/Landmine"));
		AssertPaid(1, 6);
		string[] sizes = {"Small", "Middle", "Large", "Extra"};
		// Golden rabbit totals are cumulative: the packs add 40, 85, 150 and 320 for 2, 4, 6 and
		// 12 yuan.
		int[] rabbits = {40, 125, 275, 595};
		int[] yuan = {2, 4, 6, 12};
		for (int i = 0; i < sizes.Length; i++)
		{
			Click("BuyGoldenRabbit" + sizes[i]);
			Assert.Equal("Golden rabbits: " + rabbits[i], Play.Text("ShopUI(Clone)/GoldenRabbit"));
			AssertPaid(i + 2, yuan[i]);
		}
	}

	[Fact]
	public void APaidReviveGoesOnAndAnUnpaidOneEndsTheGame()
	{
		Play.Start();
		GameManager gm = Play.Battle(0, 0, 0);
		// After 400 frames an enemy is on the field; losing 10 lives brings up the revive dialog.
		Engine.Frames(400);
		Assert.Contains("/Enemy", Engine.Dump());
		gm.LossLife(10);
		Assert.Equal("Revive?", Play.Text("Dialogs/Revive"));
		com.dlcx.billing.control.Control.paid = true;
		// A paid revive restores 10 lives, removes every enemy, closes the dialog and keeps the
		// game playing, for 2 yuan.
		Click("Dialogs/Revive/BuyRevive");
		Engine.Frames(1);
		Assert.Equal(10, gm.GetLives());
		Assert.Equal("Lives 10", Play.Text("TopBar/Lives"));
		Assert.DoesNotContain("/Enemy", Engine.Dump());
		Assert.Null(GameObject.Find("Dialogs/Revive"));
		Assert.True(gm.IsGamePlaying());
		AssertPaid(1, 2);

		gm.LossLife(10);
		// Unpaid, the revive ends the game, and the request list still holds only the first
		// payment.
		com.dlcx.billing.control.Control.paid = false;
		Click("Dialogs/Revive/BuyRevive");
		Assert.Equal("Failed", Play.Text("Dialogs/Failed"));
		Assert.False(gm.IsGamePlaying());
		Assert.Single(WWW.requests);
	}

	[Fact]
	public void AnUnpaidPurchaseChangesNothingAndShowsTheFailure()
	{
		Play.Start();
		// Each view's buttons, the way from home to it first
		Dictionary<string, string[]> purchases = new Dictionary<string, string[]>
		{
			{"homeUI(Clone)", new[] {"UnlockChallenge", "UnlockMinute", "BuyDaily"}},
			{"themUI(Clone)", new[] {"Levels", "UnlockSnowfield", "UnlockVolcano", "UnlockDesert", "UnlockSeabed", "UnlockSwamp", "Back"}},
			{"ShopUI(Clone)", new[] {"Shop", "UnlockThunder", "UnlockLandmine", "UnlockFreeze", "UnlockShackles", "UnlockSuper",
				"UnlockAllSkill", "UnlockRedBull", "UnlockBattery", "UnlockLaser", "UnlockBoomerangLauncher",
				"UnlockGenerator", "UnlockCoinTree", "BuyDaily", "BuySkill", "BuyGoldenRabbitSmall",
				"BuyGoldenRabbitMiddle", "BuyGoldenRabbitLarge", "BuyGoldenRabbitExtra"}}
		};
		foreach (KeyValuePair<string, string[]> view in purchases)
		{
			foreach (string purchase in view.Value)
			{
				if (purchase == "Levels" || purchase == "Shop" || purchase == "Back")
				{
					Open(purchase);
					continue;
				}
				// The result text is cleared first, so each check sees the failure from this
				// click.
				GameObject.Find(view.Key + "/Result").GetComponent<tk2dTextMesh>().text = "";
				Click(purchase);
				Assert.Equal("Purchase failed", Play.Text(view.Key + "/Result"));
			}
		}
		Assert.Empty(WWW.requests);
		Profile profile = Restart();
		Assert.Equal(new[] {1, 0, 0, 0, 0, 0}, profile.levelProgress[0]);
		Assert.Equal(0, profile.levelProgress[1][0] + profile.levelProgress[2][0]);
		Assert.DoesNotContain(true, profile.skillUnlocked);
		Assert.DoesNotContain(true, profile.chargeTowerUnlocked);
		// With every purchase failed, the saved profile keeps only the first level open and holds
		// no currency or skill charges.
		Assert.Equal(0, profile.goldenRabbit + profile.bread + profile.milk + profile.key + profile.thunder
			+ profile.landmine + profile.freeze + profile.shackles + profile.super);
	}

	[Fact]
	public void ANewHighscoreAndANewMinuteBestArePosted()
	{
		Play.Start();
		Play.Battle(0, 0, 0);
		// Three thousand frames win level 0, which posts the new high score as type 1.
		Engine.Frames(3000);
		Assert.NotNull(GameObject.Find("Dialogs/Victory"));
		AssertPosted("1", UIMidlt.myMidlt.getProfile().highscore.ToString());
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		Click("UnlockMinute");
		Play.Battle(2, 0, 0);
		Engine.Frames(1000);
		Assert.NotNull(GameObject.Find("Dialogs/Victory"));
		int best = UIMidlt.myMidlt.getProfile().levelBestResult[2][0][0];
		Assert.True(best > 0);
		// The bests of the three Minute levels
		AssertPosted("2", best + ",0,0");
	}

	static void AssertPosted(string type, string score)
	{
		// Only the latest request is checked.
		WWW request = WWW.requests[WWW.requests.Count - 1];
		Assert.Equal("http://localhost:8080/highscore", request.url);
		Assert.Equal(type, request.fields["type"]);
		Assert.Equal(score, request.fields["score"]);
	}

	// A view's button that opens another view
	static void Open(string button)
	{
		Click(button);
		// One frame lets the new view replace the current one.
		Engine.Frames(1);
	}

	static void AssertPaid(int requests, int yuan)
	{
		// The count must match exactly, so a purchase that sends no request or two fails the
		// check; only the latest request's url and yuan are compared.
		Assert.Equal(requests, WWW.requests.Count);
		Assert.Equal("http://localhost:8080/pay", WWW.requests[requests - 1].url);
		Assert.Equal(yuan.ToString(), WWW.requests[requests - 1].fields["yuan"]);
	}

	// The game started again over the saved PlayerPrefs
}
