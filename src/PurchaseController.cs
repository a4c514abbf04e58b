/*
 * Starts in-app payments through AndroidTools and applies their outcome to the player's saved
 * profile. Each Unlock or Buy method passes three things to AndroidTools.Instance.pay: a product
 * number, this GameObject's name, and the name of the matching ResultHandler method. The result
 * later arrives in that handler as a string. A handler treats only "0" as success; then it edits
 * the profile held by UIMidlt.myMidlt, saves it, and calls RecordPayInfo with a fixed number.
 * Whatever the outcome, it then looks up the open UI object by name and forwards a true/false
 * flag, so the screen can react to success and failure alike.
 */
using UnityEngine;

/// <summary>
/// The callback target is given only by this.gameObject.name and a method name, so that name must
/// stay unchanged and unique while a payment is pending.
/// </summary>
public class PurchaseController:MonoBehaviour
{
	//==============================
	// 解锁
	//==============================
	public void UnlockChallenge()
    {
        // The third argument is just a string, so it must match UnlockChallengeResultHandler
        // letter for letter; a typo still compiles.
        AndroidTools.Instance.pay(19,this.gameObject.name, "UnlockChallengeResultHandler");
    }
    public void UnlockMinute()
    {
        AndroidTools.Instance.pay(20,this.gameObject.name, "UnlockMinuteResultHandler");
    }
    public void UnlockSnowfield()
    {
        // Themed levels Snowfield through Swamp use product numbers 21 to 25 in order, and their
        // handlers mark levelProgress[0][1] to [0][5] in the same order.
        AndroidTools.Instance.pay(21,this.gameObject.name, "UnlockSnowfieldResultHandler");
    }
    public void UnlockVolcano()
    {
        AndroidTools.Instance.pay(22,this.gameObject.name, "UnlockVolcanoResultHandler");
    }
    public void UnlockDesert()
    {
        AndroidTools.Instance.pay(23,this.gameObject.name, "UnlockDesertResultHandler");
    }
    public void UnlockSeabed()
    {
        AndroidTools.Instance.pay(24,this.gameObject.name, "UnlockSeabedResultHandler");
    }
    public void UnlockSwamp()
    {
        AndroidTools.Instance.pay(25,this.gameObject.name, "UnlockSwampResultHandler");
    }
    public void UnlockThunder()
    {
        // Single skill unlocks use numbers 2 to 6 for Thunder, Landmine, Freeze, Shackles and
        // Super, matching skillUnlocked indices 0 to 4 in their handlers.
        AndroidTools.Instance.pay(2,this.gameObject.name, "UnlockThunderResultHandler");
    }
    public void UnlockLandmine()
    {
        AndroidTools.Instance.pay(3,this.gameObject.name, "UnlockLandmineResultHandler");
    }
    public void UnlockFreeze()
    {
        AndroidTools.Instance.pay(4,this.gameObject.name, "UnlockFreezeResultHandler");
    }
    public void UnlockShackles()
    {
        AndroidTools.Instance.pay(5,this.gameObject.name, "UnlockShacklesResultHandler");
    }
    public void UnlockSuper()
    {
        AndroidTools.Instance.pay(6, this.gameObject.name, "UnlockSuperResultHandler");
    }
    public void UnlockAllSkill()
    {
        // Number 7 unlocks every skill at once through a loop in its handler, rather than touching
        // one fixed index.
        AndroidTools.Instance.pay(7, this.gameObject.name, "UnlockAllSkillResultHandler");
    }
    public void UnlockRedBull()
    {
        // Tower unlocks use numbers 8 to 13, mapping RedBull, Battery, Laser, BoomerangLauncher,
        // Generator and CoinTree to chargeTowerUnlocked indices 0 to 5.
        AndroidTools.Instance.pay(8, this.gameObject.name, "UnlockRedBullResultHandler");
    }
    public void UnlockBattery()
    {
        AndroidTools.Instance.pay(9, this.gameObject.name, "UnlockBatteryResultHandler");
    }
    public void UnlockLaser()
    {
        AndroidTools.Instance.pay(10, this.gameObject.name, "UnlockLaserResultHandler");
    }
    public void UnlockBoomerangLauncher()
    {
        AndroidTools.Instance.pay(11, this.gameObject.name, "UnlockBoomerangLauncherResultHandler");
    }
    public void UnlockGenerator()
    {
        AndroidTools.Instance.pay(12, this.gameObject.name, "UnlockGeneratorResultHandler");
    }
    public void UnlockCoinTree()
    {
        AndroidTools.Instance.pay(13, this.gameObject.name, "UnlockCoinTreeResultHandler");
    }

	
// 购买=====================
	public void BuyDaily()
	{
        // Purchases take 0, 1 and 14 to 18, so across the whole class each number from 0 to 25 is
        // used exactly once.
        AndroidTools.Instance.pay(0, this.gameObject.name, "BuyDailyResultHandler");
	}	
	public void BuySkill()
    {
        AndroidTools.Instance.pay(1, this.gameObject.name, "BuySkillResultHandler");
	}

	public void BuyGoldenRabbitSmall()
    {
        AndroidTools.Instance.pay(15, this.gameObject.name, "BuyGoldenRabbitSmallResultHandler");
	}
	public void BuyGoldenRabbitMiddle()
    {
        AndroidTools.Instance.pay(16, this.gameObject.name, "BuyGoldenRabbitMiddleResultHandler");
	}
	public void BuyGoldenRabbitLarge()
    {
        AndroidTools.Instance.pay(17, this.gameObject.name, "BuyGoldenRabbitLargeResultHandler");
	}
	public void BuyGoldenRabbitExtra()
    {
        AndroidTools.Instance.pay(18, this.gameObject.name, "BuyGoldenRabbitExtraResultHandler");
	}

	public void BuyRevive()
    {
        // Revive is number 14, between the tower range and the golden rabbit packs; its handler
        // changes no profile data.
        AndroidTools.Instance.pay(14, this.gameObject.name, "BuyReviveResultHandler");
	}

	//=======================================
	//解锁处理
	//=======================================
     public void UnlockChallengeResultHandler(string result)
    {
        // flag stays false for every result except exactly "0", including null or any other text,
        // and is passed to the UI either way.
        bool flag = false;

        // String == is ordinal and case-sensitive, so " 0" or "00" count as failure and grant
        // nothing.
        if (result == "0")
        {
            flag = true;
            // Marks entry 0 of row 1 of levelProgress; the Minute handler uses row 2, and the
            // themed levels use row 0 from index 1 upward.
            UIMidlt.myMidlt.getProfile().levelProgress[1][0] = 1;

            // The level unlock also adds a bonus of 200 goldenRabbit, 50 bread, 50 milk and 4 key.
            // That is twice the 25/25/2 bread, milk and key of a themed level, which gives no
            // goldenRabbit.
            UIMidlt.myMidlt.getProfile().goldenRabbit += 200;
            UIMidlt.myMidlt.getProfile().bread += 50;
            UIMidlt.myMidlt.getProfile().milk += 50;
            UIMidlt.myMidlt.getProfile().key += 4;

            // The save runs before RecordPayInfo and before the UI is told, so the grant is stored
            // even if a later step throws. Level unlocks call SaveAll, while the skill, tower and
            // purchase handlers call SaveItem.
            UIMidlt.myMidlt.getProfile().SaveAll();

            // RecordPayInfo gets a fixed number per product: 10 here and for Minute and AllSkill,
            // 6 for themed levels, and 4 for single skills and towers.
            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(10);
        }

        // GameObject.Find matches the exact name, including the "(Clone)" suffix that Unity gives
        // instantiated objects. If the home screen isn't open, Find returns null and the grant
        // above still stands without a UI update.
        GameObject ShopU = GameObject.Find("homeUI(Clone)");
        if (ShopU != null)
        {
            homecontral ctl = ShopU.GetComponent<homecontral>();
            ctl.OnBuyResult(flag);
        }
    }
     public void UnlockMinuteResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Same as the challenge unlock in rewards and recorded value; only the row differs,
            // levelProgress[2][0].
            UIMidlt.myMidlt.getProfile().levelProgress[2][0] = 1;

            UIMidlt.myMidlt.getProfile().goldenRabbit += 200;
            UIMidlt.myMidlt.getProfile().bread += 50;
            UIMidlt.myMidlt.getProfile().milk += 50;
            UIMidlt.myMidlt.getProfile().key += 4;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(10);
        }

        GameObject ShopU = GameObject.Find("homeUI(Clone)");
        if (ShopU != null)
        {
            homecontral ctl = ShopU.GetComponent<homecontral>();
            ctl.OnBuyResult(flag);
        }
    }
     public void UnlockSnowfieldResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().levelProgress[0][1] = 1;

            // No goldenRabbit here, only 25 bread, 25 milk and 2 key for each themed level.
            UIMidlt.myMidlt.getProfile().bread += 25;
            UIMidlt.myMidlt.getProfile().milk += 25;
            UIMidlt.myMidlt.getProfile().key += 2;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
        }

        // Themed unlocks report to themscontral on themUI(Clone), not to the home screen used by
        // the Challenge and Minute unlocks.
        GameObject ShopU = GameObject.Find("themUI(Clone)");
        if (ShopU != null)
        {
            themscontral ctl = ShopU.GetComponent<themscontral>();
            ctl.OnBuyResult(flag);
        }
    }
     public void UnlockVolcanoResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Volcano is slot 2 of row 0; rewards and recorded value match Snowfield.
            UIMidlt.myMidlt.getProfile().levelProgress[0][2] = 1;

            UIMidlt.myMidlt.getProfile().bread += 25;
            UIMidlt.myMidlt.getProfile().milk += 25;
            UIMidlt.myMidlt.getProfile().key += 2;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
        }

        GameObject ShopU = GameObject.Find("themUI(Clone)");
        if (ShopU != null)
        {
            themscontral ctl = ShopU.GetComponent<themscontral>();
            ctl.OnBuyResult(flag);
        }


    }
     public void UnlockDesertResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().levelProgress[0][3] = 1;

            UIMidlt.myMidlt.getProfile().bread += 25;
            UIMidlt.myMidlt.getProfile().milk += 25;
            UIMidlt.myMidlt.getProfile().key += 2;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
        }

        GameObject ShopU = GameObject.Find("themUI(Clone)");
        if (ShopU != null)
        {
            themscontral ctl = ShopU.GetComponent<themscontral>();
            ctl.OnBuyResult(flag);
        }

    }
     public void UnlockSeabedResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().levelProgress[0][4] = 1;

            UIMidlt.myMidlt.getProfile().bread += 25;
            UIMidlt.myMidlt.getProfile().milk += 25;
            UIMidlt.myMidlt.getProfile().key += 2;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
        }

        GameObject ShopU = GameObject.Find("themUI(Clone)");
        if (ShopU != null)
        {
            themscontral ctl = ShopU.GetComponent<themscontral>();
            ctl.OnBuyResult(flag);
        }

    }
     public void UnlockSwampResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Swamp is index 5 of row 0, the last themed slot, so that row needs at least six
            // entries.
            UIMidlt.myMidlt.getProfile().levelProgress[0][5] = 1;

            UIMidlt.myMidlt.getProfile().bread += 25;
            UIMidlt.myMidlt.getProfile().milk += 25;
            UIMidlt.myMidlt.getProfile().key += 2;

            UIMidlt.myMidlt.getProfile().SaveAll();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
        }

        GameObject ShopU = GameObject.Find("themUI(Clone)");
        if (ShopU != null)
        {
            themscontral ctl = ShopU.GetComponent<themscontral>();
            ctl.OnBuyResult(flag);
        }

    }
     public void UnlockThunderResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Sets the unlock flag and gives 1 thunder. The count is added, not set, so every
            // success callback for this product adds another 1.
            UIMidlt.myMidlt.getProfile().skillUnlocked[0] = true;
            UIMidlt.myMidlt.getProfile().thunder += 1;

            // Calls SaveItem, unlike the level unlocks, which call SaveAll.
            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);

        }

        // Both the battle screen and the shop are checked, so the result reaches whichever is
        // open, or both; each is skipped when Find returns null.
        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockLandmineResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().skillUnlocked[1] = true;
            // Single skill unlocks grant starter charges: landmine 3 here, freeze, shackles and
            // super 2 each, and thunder 1.
            UIMidlt.myMidlt.getProfile().landmine += 3;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockFreezeResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().skillUnlocked[2] = true;
            UIMidlt.myMidlt.getProfile().freeze += 2;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockShacklesResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().skillUnlocked[3] = true;
            UIMidlt.myMidlt.getProfile().shackles += 2;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }


        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockSuperResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().skillUnlocked[4] = true;
            UIMidlt.myMidlt.getProfile().super += 2;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockAllSkillResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // The loop bound is UIMidlt.myMidlt.skillCount rather than a fixed 5, so skillUnlocked
            // must hold at least skillCount entries or the index throws before anything is saved.
            for (int k = 0; k < UIMidlt.myMidlt.skillCount; k++ )
            {
                UIMidlt.myMidlt.getProfile().skillUnlocked[k] = true;
            }

            // The item bonus equals the sum of the five single unlocks: 1 thunder, 3 landmine, 2
            // freeze, 2 shackles and 2 super.
            UIMidlt.myMidlt.getProfile().thunder += 1;
            UIMidlt.myMidlt.getProfile().landmine += 3;
            UIMidlt.myMidlt.getProfile().freeze += 2;
            UIMidlt.myMidlt.getProfile().shackles += 2;
            UIMidlt.myMidlt.getProfile().super += 2;

            UIMidlt.myMidlt.getProfile().SaveItem();

            // Records 10, where five separate skill unlocks would record 4 each, 20 in total.
            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(10);
        }

        GameObject Battle = GameObject.Find("BattleMain");
        if (Battle != null)
        {
            BattleUIController battleCtl = Battle.GetComponent<BattleUIController>();
            battleCtl.OnSkillUnlockResult(flag);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnSkillUnlockResult(flag);
        }


    }
     public void UnlockRedBullResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Tower unlocks only set chargeTowerUnlocked and grant no items or resources.
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[0] = true;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            // Towers report through OnTowerUnlockResult, not OnSkillUnlockResult, and only to the
            // shop; no battle screen is looked up.
            ctl.OnTowerUnlockResult(flag);
        }


    }
     public void UnlockBatteryResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[1] = true;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnTowerUnlockResult(flag);
        }


    }
     public void UnlockLaserResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[2] = true;


            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);

        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnTowerUnlockResult(flag);
        }


    }
     public void UnlockBoomerangLauncherResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[3] = true;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnTowerUnlockResult(flag);
        }


    }
     public void UnlockGeneratorResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[4] = true;


            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);


        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnTowerUnlockResult(flag);
        }


    }
     public void UnlockCoinTreeResultHandler(string result)
    {
        bool flag = false;

        if (result == "0")
        {
            flag = true;
            // Index 5 is the highest tower slot written, so chargeTowerUnlocked needs at least six
            // entries.
            UIMidlt.myMidlt.getProfile().chargeTowerUnlocked[5] = true;

            UIMidlt.myMidlt.getProfile().SaveItem();

            UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);


        }

        GameObject ShopU = GameObject.Find("ShopUI(Clone)");
        if (ShopU != null)
        {
            ShopControl ctl = ShopU.GetComponent<ShopControl>();
            ctl.OnTowerUnlockResult(flag);
        }


    }

	//	处理购买
	public void BuyDailyResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			// The daily pack gives 1000 goldenRabbit, 100 bread, 100 milk and 8 key. That is five
			// times the challenge unlock's goldenRabbit and twice its other amounts.
			UIMidlt.myMidlt.getProfile().goldenRabbit += 1000;
			UIMidlt.myMidlt.getProfile().bread += 100;
			UIMidlt.myMidlt.getProfile().milk += 100;
			UIMidlt.myMidlt.getProfile().key += 8;

			UIMidlt.myMidlt.getProfile().SaveItem();
			
			// 12 is the highest value recorded in this class, shared only with the Extra golden
			// rabbit pack.
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(12);
		}
		
		// Notifies the shop through OnDailyBuyResult and the home screen through the generic
		// OnBuyResult, each only when found, so one flag can reach both.
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			ctl.OnDailyBuyResult(flag);
		}
		
		GameObject homeU = GameObject.Find("homeUI(Clone)");
		if (homeU != null)
		{
			homecontral ctl = homeU.GetComponent<homecontral>();
			ctl.OnBuyResult(flag);
		}		
	}
	
	public void BuySkillResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			// The skill pack adds 5 thunder, 20 landmine and 10 each of freeze, shackles and
			// super, and leaves skillUnlocked untouched.
			UIMidlt.myMidlt.getProfile().thunder += 5;
			UIMidlt.myMidlt.getProfile().landmine += 20;
			UIMidlt.myMidlt.getProfile().freeze += 10;
			UIMidlt.myMidlt.getProfile().shackles += 10;
			UIMidlt.myMidlt.getProfile().super += 10;
			UIMidlt.myMidlt.getProfile().SaveItem();
			
			// Recorded as 6, the same value as the Large golden rabbit pack and the themed level
			// unlocks.
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
		}
		
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			ctl.OnSkillBuyResult(flag);
		}
	}	

	public void BuyGoldenRabbitSmallResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			// The golden rabbit packs give 40, 85, 150 and 320, recorded as 2, 4, 6 and 12.
			// Rabbits per recorded unit therefore rise from 20 to 21.25, 25 and about 26.7.
			UIMidlt.myMidlt.getProfile().goldenRabbit += 40;

			UIMidlt.myMidlt.getProfile().SaveItem();
			
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(2);
		}
		
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			// All four rabbit packs report through the same OnGoldenRabbitBuyResult, so the shop
			// gets only success or failure, not which pack was bought.
			ctl.OnGoldenRabbitBuyResult(flag);
		}
	}	

	
	public void BuyGoldenRabbitMiddleResultHandler(string result)
	{		
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			UIMidlt.myMidlt.getProfile().goldenRabbit += 85;

			UIMidlt.myMidlt.getProfile().SaveItem();
			
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(4);
		}
		
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			ctl.OnGoldenRabbitBuyResult(flag);
		}
	}	

	
	public void BuyGoldenRabbitLargeResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			UIMidlt.myMidlt.getProfile().goldenRabbit += 150;

			UIMidlt.myMidlt.getProfile().SaveItem();
			
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(6);
		}
		
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			ctl.OnGoldenRabbitBuyResult(flag);
		}
	}	
	
	public void BuyGoldenRabbitExtraResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			flag = true;
			// Extra is the largest pack: 320 goldenRabbit, eight times the Small pack's 40 for six
			// times its recorded value.
			UIMidlt.myMidlt.getProfile().goldenRabbit += 320;

			UIMidlt.myMidlt.getProfile().SaveItem();
			
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(12);
		}
		
		GameObject ShopU = GameObject.Find("ShopUI(Clone)");
		if (ShopU != null)
		{
			ShopControl ctl = ShopU.GetComponent<ShopControl>();
			ctl.OnGoldenRabbitBuyResult(flag);
		}
	}
	
	public void BuyReviveResultHandler(string result)
	{
		bool flag = false;
		
		if (result == "0")
		{
			// Revive changes no profile field and saves nothing; it only records 2 and leaves the
			// effect to the battle screen.
			flag = true;
			flag = true;
			
			UIMidlt.myMidlt.getNetUntils().RecordPayInfo(2);
		}
		
		// Only BattleMain is notified, so outside a battle a success is recorded but nothing
		// reacts to the flag here.
		GameObject Battle = GameObject.Find("BattleMain");
		if (Battle != null)
		{
			BattleUIController ctl = Battle.GetComponent<BattleUIController>();
			ctl.OnReviveBuyResult(flag);
		}
	}
}
