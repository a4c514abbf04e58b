/*
 * Builds the battle scene under the object named BattleMain and stores each part in the shared
 * static fields. It creates the draw layers and an inactive BattlePrefabs holder with the entity
 * and effect templates. Then it adds the top bar, the skill bar, the menus, the dialogs and the
 * lock-on indicator. ReloadBattle loads the current stage's sprite collection and animation by
 * stage name; Obstacle and the entities use these when they are created. Most buttons send their
 * method to BattleMain, but the revive purchase goes to manager, so Init must run before
 * InitBattle.
 */
using UnityEngine;

// The battle's part: layers, prefabs and the BattleUIController's views under BattleMain
public static partial class ResAndObj {
	//Inactive holder of the battle prefabs
	public static Transform battlePrefabs;

	//BattleUIController's views
	public static tk2dTextMesh topGold;
	public static tk2dTextMesh topLives;
	public static tk2dTextMesh topWave;
	public static tk2dTextMesh topTime;
	public static tk2dTextMesh topSpeed;
	public static tk2dTextMesh[] skillTexts;
	public static tk2dTextMesh skillResult;
	public static tk2dTextMesh skillMenu;
	public static tk2dTextMesh actionMenu;
	public static tk2dTextMesh centerBar;
	public static tk2dTextMesh towerSelectDialog;
	public static tk2dTextMesh victoryDialog;
	public static tk2dTextMesh failedDialog;
	public static tk2dTextMesh reviveDialog;
	public static tk2dTextMesh pauseDialog;
	public static GameObject lockOnIndicator;

	public static void InitBattle() {
		// GameObject.Find returns null when there is no BattleMain, and reading .transform then
		// throws.
		battleMain = GameObject.Find("BattleMain").transform;

		//Layers
		backgroundLayer = NewChild(battleMain, "BackgroundLayer").transform;
		roadLayer = NewChild(battleMain, "RoadLayer").transform;
		backMapLayer = NewChild(battleMain, "BackMapLayer").transform;
		frontMapLayer = NewChild(battleMain, "FrontMapLayer").transform;
		frontEffectLayer = NewChild(battleMain, "FrontEffectLayer").transform;
		items = NewChild(battleMain, "Items").transform;
		pickUps = NewChild(battleMain, "PickUps").transform;
		speaks = NewChild(battleMain, "Speaks").transform;
		flashes = NewChild(battleMain, "Flashes").transform;
		guide = NewChild(battleMain, "Guide").transform;
		assistLayer = NewChild(battleMain, "AssistLayer").transform;

		// The BattleUI collection is loaded only here. The stage collections are replaced in
		// ReloadBattle.
		battleUICollection = Resources.Load<tk2dSpriteCollectionData>("BattleUI");

		//Prefabs
		GameObject holder = NewChild(battleMain, "BattlePrefabs");
		// The holder is deactivated before any template is added, so every prefab below is
		// inactive in the hierarchy.
		holder.SetActive(false);
		battlePrefabs = holder.transform;

		background = NewChild(battlePrefabs, "Background");
		background.AddComponent<tk2dSprite>();

		rabbit = NewChild(battlePrefabs, "Rabbit");
		rabbit.AddComponent<tk2dSprite>();
		rabbit.AddComponent<tk2dSpriteAnimator>();

		road = NewChild(battlePrefabs, "Road");
		road.AddComponent<tk2dSprite>();

		startPoint = NewChild(battlePrefabs, "StartPoint");
		startPoint.AddComponent<tk2dSprite>().SetSprite("StartPoint");

		portal = NewChild(battlePrefabs, "Portal");
		portal.AddComponent<tk2dSprite>();

		item = NewChild(battlePrefabs, "Item");
		item.AddComponent<tk2dSprite>();
		item.AddComponent<tk2dUIItem>();

		//Pick up: its item's sprite and a number shower
		pickUp = NewChild(battlePrefabs, "PickUp");
		pickUp.AddComponent<tk2dSprite>();
		pickUp.AddComponent<MeshRenderer>();
		pickUp.AddComponent<PickUpController>();
		GameObject pickUpItem = NewChild(pickUp.transform, "Item");
		// The item sprite sits 40 left of the pick-up's center and the number sits 40 right.
		pickUpItem.transform.localPosition = new Vector3(-40f, 0f, 0f);
		pickUpItem.AddComponent<tk2dSprite>();
		pickUpItem.AddComponent<MeshRenderer>();
		GameObject pickUpNumber = NewChild(pickUp.transform, "Number");
		pickUpNumber.transform.localPosition = new Vector3(40f, 0f, 0f);
		pickUpNumber.AddComponent<NumberShower>();
		pickUpNumber.AddComponent<MeshRenderer>();
		// Number0 is the single digit sprite created under Number.
		GameObject number0 = NewChild(pickUpNumber.transform, "Number0");
		number0.AddComponent<tk2dSprite>();
		number0.AddComponent<MeshRenderer>();

		// Unlike the skill animations, the landmine is one sprite with an animator, not a row of
		// strikes.
		landmine = NewChild(battlePrefabs, "Landmine");
		landmine.AddComponent<tk2dSprite>().SetSprite("Landmine");
		landmine.AddComponent<tk2dSpriteAnimator>();

		//Skill animations: five strikes each
		thunder = NewSkillAnimation("Thunder");
		freeze = NewSkillAnimation("Freeze");
		shackles = NewSkillAnimation("Shackles");

		speak = NewChild(battlePrefabs, "Speak");
		NewChild(speak.transform, "Bubble").AddComponent<tk2dTextMesh>();

		flash = NewChild(battlePrefabs, "Flash");
		flash.AddComponent<tk2dSprite>().SetSprite("Flash");

		//Guide
		guideHollowMask = NewChild(battlePrefabs, "HollowMask");
		guideHollowMask.AddComponent<tk2dSprite>().SetSprite("HollowMask");
		guideHollowMask.AddComponent<tk2dUIItem>();
		guideFullMask = NewChild(battlePrefabs, "FullMask");
		guideFullMask.AddComponent<tk2dSprite>().SetSprite("FullMask");
		guideFullMask.AddComponent<tk2dUIItem>();
		guideText = NewChild(battlePrefabs, "Text");
		guideText.AddComponent<tk2dTextMesh>();
		guideArraw = NewChild(battlePrefabs, "Arraw");
		guideArraw.AddComponent<tk2dSprite>().SetSprite("Arraw");
		guideArraw.AddComponent<AutoScale>();

		//Entities
		tower = NewChild(battlePrefabs, "Tower");
		tower.AddComponent<tk2dSprite>();
		tower.AddComponent<tk2dSpriteAnimator>();
		tower.AddComponent<tk2dUIItem>();
		NewChild(tower.transform, "UpgradeHint").AddComponent<tk2dSprite>().SetSprite("UpgradeHint");

		bullet = NewChild(battlePrefabs, "Bullet");
		bullet.AddComponent<tk2dSprite>();
		bullet.AddComponent<tk2dSpriteAnimator>();

		enemy = NewChild(battlePrefabs, "Enemy");
		enemy.AddComponent<tk2dSprite>();
		enemy.AddComponent<tk2dSpriteAnimator>();
		enemy.AddComponent<tk2dUIItem>();

		obstacle = NewChild(battlePrefabs, "Obstacle");
		obstacle.AddComponent<tk2dSprite>();
		obstacle.AddComponent<tk2dUIItem>();

		boss = NewChild(battlePrefabs, "Boss");
		boss.AddComponent<tk2dSprite>();
		boss.AddComponent<tk2dSpriteAnimator>();

		effect = NewChild(battlePrefabs, "Effect");
		effect.AddComponent<tk2dSprite>();
		effect.AddComponent<tk2dSpriteAnimator>();
		effect.AddComponent<FollowEntity>();

		//Top bar
		Transform topBar = NewChild(battleMain, "TopBar").transform;
		// The bars use z -100 and the dialogs use -110, so the dialogs are nearer along z.
		topBar.localPosition = new Vector3(768f, 960f, -100f);
		topGold = NewText(topBar, "Gold", -600f, 0f);
		topLives = NewText(topBar, "Lives", -300f, 0f);
		topTime = NewText(topBar, "Time", -300f, 0f);
		topWave = NewText(topBar, "Wave", 0f, 0f);
		topSpeed = NewText(topBar, "Speed", 600f, 0f);
		string[] speeds = new string[] {"x0.5", "x1", "x2", "x4"};
		// The speed buttons differ only in name and place: x0.5 at 300, x1 at 400, x2 at 500 and
		// x4 at 600, all 60 below the bar. All of them call OnSpeedClicked.
		for (int i = 0; i < speeds.Length; i++)
			NewButton(topBar, speeds[i], battleMain.gameObject, "OnSpeedClicked", 300f + i * 100f, -60f);
		NewButton(topBar, "Pause", battleMain.gameObject, "OnPauseClicked", 300f, 0f);

		//Skill bar
		Transform skillBar = NewChild(battleMain, "SkillBar").transform;
		skillBar.localPosition = new Vector3(768f, 40f, -100f);
		string[] skills = new string[] {"Thunder", "Landmine", "Freeze", "Shackles", "Super"};
		skillTexts = new tk2dTextMesh[skills.Length];
		// (i - 2) × 300 centers the five buttons on the bar at -600, -300, 0, 300 and 600. Their
		// text meshes are kept in skillTexts in the same order as skills.
		for (int i = 0; i < skills.Length; i++)
			skillTexts[i] = NewButton(skillBar, skills[i], battleMain.gameObject, "OnSkillClicked", (i - 2) * 300f, 0f).GetComponent<tk2dTextMesh>();
		skillResult = NewText(skillBar, "Result", 0f, 60f);
		skillMenu = NewText(battleMain, "SkillMenu", 768f, 160f);
		// The skill menu, action menu and center bar all start hidden.
		skillMenu.gameObject.SetActive(false);

		//Tower's action menu, centre bar
		actionMenu = NewText(battleMain, "ActionMenu", 768f, 512f);
		actionMenu.gameObject.SetActive(false);
		centerBar = NewText(battleMain, "CenterBar", 768f, 512f);
		centerBar.gameObject.SetActive(false);

		//Dialogs
		Transform dialogs = NewChild(battleMain, "Dialogs").transform;
		dialogs.localPosition = new Vector3(768f, 512f, -110f);
		//Their buttons are children: active only while it is open
		towerSelectDialog = NewText(dialogs, "TowerSelect", 0f, 0f);
		NewButton(towerSelectDialog.transform, "Confirm", battleMain.gameObject, "OnTowerSelectConfirm", 0f, -120f);
		victoryDialog = NewText(dialogs, "Victory", 0f, 0f);
		NewButton(victoryDialog.transform, "Next", battleMain.gameObject, "GameNext", -200f, -60f);
		NewRestartAndQuit(victoryDialog);
		failedDialog = NewText(dialogs, "Failed", 0f, 0f);
		NewRestartAndQuit(failedDialog);
		reviveDialog = NewText(dialogs, "Revive", 0f, 0f);
		// Buying a revive goes to manager, while giving up calls GameOver on BattleMain.
		NewButton(reviveDialog.transform, "BuyRevive", manager, "BuyRevive", -100f, -60f);
		NewButton(reviveDialog.transform, "GiveUp", battleMain.gameObject, "GameOver", 100f, -60f);
		pauseDialog = NewText(dialogs, "Paused", 0f, 0f);
		// Only the pause dialog gets text here; NewText leaves the other dialogs' text unset.
		pauseDialog.text = "Paused";
		NewButton(pauseDialog.transform, "Resume", battleMain.gameObject, "OnResumeClicked", -200f, -60f);
		NewRestartAndQuit(pauseDialog);

		//Lock-on indicator
		lockOnIndicator = NewChild(battleMain, "LockOn");
		// The sprite is picked by name from battleUICollection, so this needs the load above to
		// have run.
		lockOnIndicator.AddComponent<tk2dSprite>().SetSprite(battleUICollection, "LockOn");
		lockOnIndicator.SetActive(false);
	}

	public static void ReloadBattle() {
		string stage = GameManager.GetInstance().GetStage();
		// Both the map collection and the animation are loaded from Resources under the stage
		// name, replacing the previous stage's. GameManager's stage must already be set.
		stageMapCollection = Resources.Load<tk2dSpriteCollectionData>(stage);
		stageAnimation = Resources.Load<tk2dSpriteAnimation>(stage);
	}

	private static GameObject NewChild(Transform parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		// The child is placed at its parent's origin.
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	private static tk2dTextMesh NewText(Transform parent, string name, float x, float y) {
		GameObject text = NewChild(parent, name);
		text.transform.localPosition = new Vector3(x, y, 0f);
		// Returns the text mesh, so callers reach its object through .gameObject or .transform.
		return text.AddComponent<tk2dTextMesh>();
	}

	//GameManager's GameRestart and Quit
	private static void NewRestartAndQuit(tk2dTextMesh dialog) {
		// Restart sits at the center and Quit to its right. Callers put their other buttons on the
		// same row 60 below, such as Next at -200.
		NewButton(dialog.transform, "Restart", battleMain.gameObject, "GameRestart", 0f, -60f);
		NewButton(dialog.transform, "Quit", battleMain.gameObject, "Quit", 200f, -60f);
	}

	private static GameObject NewSkillAnimation(string name) {
		GameObject skill = NewChild(battlePrefabs, name);
		for (int i = 0; i < 5; i++) {
			GameObject strike = NewChild(skill.transform, name + i);
			// Five strikes 300 apart around the center, from x -600 to x 600.
			strike.transform.localPosition = new Vector3((i - 2) * 300f, 0f, 0f);
			strike.AddComponent<tk2dSpriteAnimator>();
		}
		return skill;
	}
}
