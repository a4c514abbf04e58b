/*
 * Shared static references to the manager, the prefab holder, audio and menu views, all built in
 * code by Init. Init takes the manager from UIMidlt.myMidlt, so that object has to exist first. It
 * creates an inactive Prefabs object holding the menu views, the help view and the Sound source,
 * loads the audio clips, and adds the menu, purchase and level buttons. Each button uses
 * tk2dUIItem's send-message settings, so clicking it calls the named method on its target object
 * by name. A button's method name must therefore match a method on that target.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class ResAndObj {
	
	//===== 菜单 (Init) =====
	public static GameObject manager;
	/// <summary>
	/// Objects parented here are inactive in the hierarchy while they stay under it.
	/// </summary>
	public static Transform prefabs;
	//音频
	public static Transform audios;
	public static Transform backgroundAudio;
	public static Transform soundAudio;
	public static AudioClip audioBGStage;
	public static AudioClip audioBGBoss;
	public static AudioClip audioBomb;
	public static AudioClip audioEscape;
	public static AudioClip audioFailed;
	public static AudioClip audioLast;
	public static AudioClip audioPickUp;
	public static AudioClip audioVictory;
	public static Dictionary<string, AudioClip> audioTowers;
	//界面
	public static GameObject homeUI;
	public static GameObject themUI;
	public static GameObject ShopUI;
	public static GameObject helpUI;
	public static GameObject loadingPage;
	
	//===== 战斗 (InitBattle, ReloadBattle) =====
	public static Transform battleMain;
	//层
	public static Transform backgroundLayer;
	public static Transform roadLayer;
	public static Transform backMapLayer;
	public static Transform frontMapLayer;
	public static Transform frontEffectLayer;
	public static Transform items;
	public static Transform pickUps;
	public static Transform speaks;
	public static Transform flashes;
	public static Transform guide;
	public static Transform assistLayer;
	public static tk2dSpriteCollectionData battleUICollection;
	public static tk2dSpriteCollectionData stageMapCollection;
	public static tk2dSpriteAnimation stageAnimation;
	//预制
	public static GameObject background;
	public static GameObject rabbit;
	public static GameObject road;
	public static GameObject startPoint;
	public static GameObject portal;
	public static GameObject item;
	public static GameObject pickUp;
	public static GameObject landmine;
	public static GameObject thunder;
	public static GameObject freeze;
	public static GameObject shackles;
	public static GameObject speak;
	public static GameObject flash;
	public static GameObject guideHollowMask;
	public static GameObject guideFullMask;
	public static GameObject guideText;
	public static GameObject guideArraw;
	public static GameObject tower;
	public static GameObject bullet;
	public static GameObject enemy;
	public static GameObject obstacle;
	public static GameObject boss;
	public static GameObject effect;
	
	public static void Init() {
		manager = UIMidlt.myMidlt.gameObject;
		
		//预制的容器，不激活
		GameObject prefabsObj = new GameObject("Prefabs");
		prefabsObj.SetActive(false);
		prefabs = prefabsObj.transform;
		
		//音频
		audios = new GameObject("Audios", typeof(AudioController)).transform;
		backgroundAudio = new GameObject("Background", typeof(AudioSource)).transform;
		backgroundAudio.parent = audios;
		backgroundAudio.GetComponent<AudioSource>().loop = true;
		soundAudio = new GameObject("Sound", typeof(AudioSource)).transform;
		soundAudio.parent = prefabs;
		
		// Resources.Load gives null for a missing clip, and that null is stored as it is.
		audioBGStage = Resources.Load<AudioClip>("Audios/BGStage");
		audioBGBoss = Resources.Load<AudioClip>("Audios/BGBoss");
		audioBomb = Resources.Load<AudioClip>("Audios/Bomb");
		audioEscape = Resources.Load<AudioClip>("Audios/Escape");
		audioFailed = Resources.Load<AudioClip>("Audios/Failed");
		audioLast = Resources.Load<AudioClip>("Audios/Last");
		audioPickUp = Resources.Load<AudioClip>("Audios/PickUp");
		audioVictory = Resources.Load<AudioClip>("Audios/Victory");
		audioTowers = new Dictionary<string, AudioClip>();
		// One clip per tower type, keyed by type name; a repeated name would make Dictionary.Add
		// throw.
		string[] towerTypes = {"Eggplant", "Octopus", "BoomerangLauncher", "Generator", "Battery",
			"Sprinkler", "Slime", "RedBull", "Laser", "CoinTree"};
		foreach (string towerType in towerTypes) {
			audioTowers.Add(towerType, Resources.Load<AudioClip>("Audios/" + towerType));
		}
		
		//菜单界面
		homeUI = BuildMenuView("homeUI", typeof(homecontral),
			"Result", "GoldenRabbit", "Bread", "Milk", "Key", "Challenge", "Minute");
		themUI = BuildMenuView("themUI", typeof(themscontral),
			"Result", "Rainforest", "Snowfield", "Volcano", "Desert", "Seabed", "Swamp");
		ShopUI = BuildMenuView("ShopUI", typeof(ShopControl),
			"Result", "Thunder", "Landmine", "Freeze", "Shackles", "Super",
			"RedBull", "Battery", "Laser", "BoomerangLauncher", "Generator", "CoinTree", "GoldenRabbit");
		//菜单按钮：界面切换和购买
		NewButton(homeUI.transform, "Help", homeUI, "ShowHelp", 300, 0);
		NewButton(homeUI.transform, "Levels", homeUI, "ShowLevels", 300, -40);
		NewButton(homeUI.transform, "Shop", homeUI, "ShowShop", 300, -80);
		// Purchase buttons go to a column at x 600 and are spaced 40 apart.
		PurchaseButtons(homeUI, "BuyDaily", "UnlockChallenge", "UnlockMinute");
		NewButton(themUI.transform, "Back", themUI, "BackHome", 300, 0);
		PurchaseButtons(themUI, "UnlockSnowfield", "UnlockVolcano", "UnlockDesert", "UnlockSeabed", "UnlockSwamp");
		//关卡按钮：Level_模式_场景_关卡
		int[][] levelCount = UIMidlt.myMidlt.levelCount;
		// x is 100 per level, and each mode and stage pair gets its own row, with six stage rows
		// per mode. Mode 1, stage 2, level 3 sits at (300, -300 - 40 × 8), which is (300, -620).
		for (int mode = 0; mode < levelCount.Length; mode++) {
			for (int stage = 0; stage < levelCount[mode].Length; stage++) {
				for (int level = 0; level < levelCount[mode][stage]; level++) {
					NewButton(themUI.transform, "Level_" + mode + "_" + stage + "_" + level, themUI, "OnLevelClicked",
						100 * level, -300 - 40 * (mode * 6 + stage));
				}
			}
		}
		NewButton(ShopUI.transform, "Back", ShopUI, "BackHome", 300, 0);
		PurchaseButtons(ShopUI, "UnlockThunder", "UnlockLandmine", "UnlockFreeze", "UnlockShackles", "UnlockSuper",
			"UnlockAllSkill", "UnlockRedBull", "UnlockBattery", "UnlockLaser", "UnlockBoomerangLauncher",
			"UnlockGenerator", "UnlockCoinTree", "BuyDaily", "BuySkill", "BuyGoldenRabbitSmall",
			"BuyGoldenRabbitMiddle", "BuyGoldenRabbitLarge", "BuyGoldenRabbitExtra");
		helpUI = BuildHelpUI();
		// The help view is built first and then moved under the inactive Prefabs.
		helpUI.transform.parent = prefabs;
		
		//加载页
		loadingPage = new GameObject("LoadingPage", typeof(tk2dTextMesh));
		loadingPage.GetComponent<tk2dTextMesh>().text = "Loading...";
		loadingPage.SetActive(false);
	}
	
	//按钮：带tk2dUIItem和文字的子对象，点击时向target发送method
	public static GameObject NewButton(Transform parent, string name, GameObject target, string method, float x, float y) {
		// The button's label is its own name, and its tk2dUIItem sends method to target when
		// clicked.
		GameObject button = new GameObject(name, typeof(tk2dUIItem), typeof(tk2dTextMesh));
		button.transform.parent = parent;
		button.transform.localPosition = new Vector3(x, y, 0);
		tk2dUIItem item = button.GetComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		button.GetComponent<tk2dTextMesh>().text = name;
		return button;
	}
	
	//购买按钮：名字即Manager上PurchaseController的方法
	static void PurchaseButtons(GameObject view, params string[] purchases) {
		for (int i = 0; i < purchases.Length; i++) {
			// Every purchase button targets manager, so this can only run after Init has set
			// manager.
			NewButton(view.transform, purchases[i], manager, purchases[i], 600, -40 * i);
		}
	}
	
	//菜单界面模板：控制脚本和它显示的文字
	static GameObject BuildMenuView(string name, System.Type controller, params string[] texts) {
		// One text child per name, stacked 40 units apart: the third name sits at y -80.
		GameObject view = new GameObject(name, controller);
		view.transform.parent = prefabs;
		for (int i = 0; i < texts.Length; i++) {
			GameObject text = new GameObject(texts[i], typeof(tk2dTextMesh));
			text.transform.parent = view.transform;
			text.transform.localPosition = new Vector3(0, -40 * i, 0);
		}
		return view;
	}
}
