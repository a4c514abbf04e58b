/*
 * Runs one tower-defense battle as a scene-wide singleton. Start reads the mode, stage and level
 * from UIMidlt.myMidlt.gkstate. GameStart then resets every counter and entity list from mapXml,
 * and InitData preloads tower, bullet and enemy data, so GameStart must run before InitData.
 * FixedUpdate is the clock: while gamePlaying is true it counts down waves, bombs, the boss and
 * the delayed clear, updates every entity and fires scripted guide events. Entities report back
 * through OnDamageableDestroy, LossLife and the gold and item methods, which lead to GameClear or
 * GameOver and write results into Profile. The wave, boss and clear counters share one pattern: -1
 * is idle, a positive value counts down, and reaching 0 fires once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other code reaches the running battle through GetInstance; Awake overwrites the cached instance,
/// so the most recent Awake wins.
/// </summary>
public class GameManager : MonoBehaviour
{
	// Instance
	private static GameManager instance;
	//Map
	public Map map;
	//UI Controller
	public BattleUIController buic;
	//Audio Controller
	public AudioController ac;
	//Purchase Controller
	public PurchaseController pc;
	//Profile
	public Profile profile;
	//Game entities
	public List<Tower> towers;
	public List<Bullet> bullets;
	public List<Enemy> enemys;
	public List<Obstacle> obstacles;
	public Boss boss;
	//Data files
	public XmlReader towerXml;
	public XmlReader bulletXml;
	public XmlReader enemyXml;
	public XmlReader enemyComboXml;
	public XmlReader obstacleXml;
	public XmlReader mapXml;

	/// <summary>
	/// Last speed accepted by SetGameSpeed; Time.timeScale is set to the same value.
	/// </summary>
	private float gameSpeed;
	//Game is playing
	private bool gamePlaying;
	//Guide mode
	private bool guideMode;
	//Flash mode
	private bool flashMode;
	//Game mode
	private int mode;
	/// <summary>
	/// Mode name, one of Theme, Challenge or Minute, used with levelStr and stage as the node path
	/// into mapXml.
	/// </summary>
	private string modeStr;
	/// <summary>
	/// Level index within the stage, after Start has folded challenge and minute numbering into a
	/// stage plus a level; levelStr is Level followed by this number.
	/// </summary>
	private int level;
	private string levelStr;
	private string stage;
	//Real-time values
	private int lives;
	/// <summary>
	/// Fixed steps played since GameStart; guide events fire when their Time node equals this
	/// value.
	/// </summary>
	private int time;
	/// <summary>
	/// Minute mode limit counted in fixed steps, not seconds.
	/// </summary>
	private int timeLimit;
	/// <summary>
	/// Minute mode steps still left; Clock pick-ups add to it and GameClear turns it back into
	/// seconds.
	/// </summary>
	private int timeLeft;
	private int gold;
	private int score;
	private int starNumber;
	/// <summary>
	/// Length of the selectedTowers array, read from the level's TowerNumber node.
	/// </summary>
	private int towerNumber;
	private List<Landmine> landmines;
	/// <summary>
	/// Counts finished child animations so the skill effect object can be destroyed; ThunderAttack
	/// and Revive both use it.
	/// </summary>
	private int thunderCount;
	private int freezeCount;
	private int shacklesCount;
	/// <summary>
	/// bombCounters, bombGrids and bombAcrosses are parallel lists: index i in each describes one
	/// pending bomb, so they are always added to and removed from together.
	/// </summary>
	private List<int> bombCounters;
	private List<Integer2> bombGrids;
	private List<Integer2> bombAcrosses;

	/* About Cultivate Pet */
	private bool cultComplete;

	/* About Boss */
	private bool[] eliteWaves;
	/// <summary>
	/// Wave index whose start begins the boss countdown; -1 means no boss, because NextWave only
	/// compares this value with wave indexes of 0 or more.
	/// </summary>
	private int bossWave;
	private string bossType;
	/// <summary>
	/// Whether the current boss can drop items; set when the boss spawns, if the profile still has
	/// challenge counts for this stage and level.
	/// </summary>
	private bool bossAward;

	/* About selected towers */
	private string[] selectedTowers;

	/* About enemy number */
	private float enemyScopeStart;
	/// <summary>
	/// enemyScopeStart and this increment are passed to map.ToIncubateEnemyTheme, and InitData uses
	/// them to decide how many Scope entries to preload.
	/// </summary>
	private float enemyScopeIncrement;

	/* About wave */
	private int wave;
	/// <summary>
	/// Total waves in theme and challenge modes; also the length of eliteWaves.
	/// </summary>
	private int waveNumber;
	/// <summary>
	/// Steps left until NextWave. At -1 waves are held back until OnDamageableDestroy or NextWave
	/// sets a new value.
	/// </summary>
	private int waveCounter;
	/// <summary>
	/// Lets the escape taunt play at most once per wave; NextWave clears it.
	/// </summary>
	private bool currentWaveEscaped;

	/* For Theme Mode, record the number of currently incubate numbers */
	private int incubateNumber;

	/* About Boss */
	private int bossCounter;

	/* Delay to Game Clear */
	private int clearCounter;

	/* About lock on towers */
	private DamageableEntity lockOn;

	/* About item drop */
	private List<GameObject> itemObjects;
	/// <summary>
	/// Running count of dropped items; its value modulo 100 spreads item depths so overlapping
	/// items do not share one z.
	/// </summary>
	private int itemCounter;

	/* About pick up effects */
	private Queue<GameObject> pickUpObjects;
	/// <summary>
	/// Running count used to name pick-up effects and to stagger their depth, as itemCounter does
	/// for items.
	/// </summary>
	private int pickUpCounter;

	/* Rabbit Speak */
	public static string[][] rabbitSpeakString = new string[][]
	{
		new string[]
		{
			"瞧那怪物SB样，\n呆头呆脑的\n笑屎我了！",
			"嗨，丑怪物，\n你长成这样\n你家人知道吗？",
			"喽喽们，回去\n告诉你们老大，\n让他亲自来见我！",
			"咦！看那个家伙\n长得多丑啊，活着\n真是难为他了。",
			"真是超级\n大笨蛋呀，扭来\n扭去的难看屎啦！"
		},
		new string[]
		{
			"你们都退后，\n我要放大招了！",
			"你这蠢货，\n最后告诉你一遍，\n老子是会技能的！",
			"我那二逼师父\n太蠢了，18般\n武艺就只教会\n了我2个。",
			"其实我有本秘籍，\n不过我还没有\n学会...",
			"孙子，我要是学了\n技能，分分钟\n秒杀你们。"
		},
		new string[]
		{
			"看你玩的这么\n草率，真为你的\n智商捉急。",
			"SB，我要是再被\n咬一口\n你就死定了。",
			"亲，看到我被他们\n欺负，你就一点不\n心疼么？",
			"我勒个去，你是\n干什么吃的？？"
		},
		new string[]
		{
			"你妹的，现在\n知道我的厉害\n了吧！",
			"加油加油！\n打扁这群丑怪物！",
			"都是老手了，\n看你手忙脚乱\n的那样！",
			"其实我不爱吃\n萝卜，因为萝卜\n吃多了会放屁。",
			"全宇宙超级无敌......\n擦，忘词了！",
			"大家都因为我的\n帅气太逼人，拒绝\n和我做朋友。",
			"是不是被我的\n帅气吓到了，\n说实话我以前也被\n自己帅到过！",
			"是不是被我\n强大的气场压的\n喘不过气？",
			"我想我这么不受\n待见，应该是我\n长得帅的缘故。"
		},
		new string[]
		{
			"唉呀妈呀！！\n吓屎老子了！",
			"看不出来你还\n有点智商呢！",
			"哇哈哈，炸死\n你们这帮蠢货！",
			"这个技能太TMD\n贱了，我真是\n天才！",
			"我是不是有点\n太暴力了？可是\n我太喜欢这样了！"
		},
	};
	/// <summary>
	/// Single speech bubble. It is created on first use, then hidden and shown again rather than
	/// destroyed; only GameStart destroys it.
	/// </summary>
	private GameObject rabbitSpeak;

	/* Flash Position */
	private GameObject flash;
	/// <summary>
	/// Segment left by the last finished flash swipe; FixedUpdate tests it against the boss once
	/// and then disables it.
	/// </summary>
	private SegmentTrigger flashTrigger;

	/* Private structure */
	private struct Landmine
	{
		/// <summary>
		/// Grid cell the mine occupies; IfStepLandmine compares grids against it with Equals.
		/// </summary>
		public Integer2 grid;
		public GameObject gameObject;
	}
	// move item attribute
	private struct MoveItem
	{
		/// <summary>
		/// The four values travel together as the single argument of the ItemMove coroutine, which
		/// is started by name.
		/// </summary>
		public GameObject moveItem;
		/// <summary>
		/// Heading in degrees, drawn from 0 to 360; ItemMove mirrors it at the screen edges.
		/// </summary>
		public float moveDirection;
		public float moveSpeed;
		public float moveRotation;
	}

	/** 
	 * Private constructor
	 */
	private GameManager() {}

	/** 
	 * GameManager singleton
	 */
	public static GameManager GetInstance()
	{
		// Falls back to a scene search when called before Awake has run.
		if (instance == null)
			instance = FindObjectOfType(typeof(GameManager)) as GameManager;
		return instance;
	}

	/** 
	 * Awake this object
	 */
	void Awake()
	{
		// These references are set in Awake, so they are ready before any Start method runs,
		// including this class's own Start.
		instance = this;
		buic = gameObject.GetComponent<BattleUIController>();
		ac = ResAndObj.audios.GetComponent<AudioController>();
		//Get purchase manager
		pc = ResAndObj.manager.GetComponent<PurchaseController>();
		//Get profile manager
		profile = ResAndObj.manager.GetComponent<Profile>();
	}
		
	/** 
	 * Start this object
	 */
	void Start()
	{	
		//Initial members
		map = new Map();
		// The lists must exist before GameStart, which loops over them to destroy old entities and
		// then replaces them.
		towers = new List<Tower>();
		bullets = new List<Bullet>();
		enemys = new List<Enemy>();
		obstacles = new List<Obstacle>();

		//Judage cultivate pet complete
		cultComplete = true;
		// cultComplete stays true only if every row of culPetState has a first column of at least
		// 2; the first lower entry ends the scan.
		for (int i = 0; i < profile.culPetState.GetLength(0); i++)
		{
			if (profile.culPetState[i, 0] < 2)
			{
				cultComplete = false;
				break;
			}
		}
			
		//Initial member variables
		gamePlaying = false;
		ResAndObj.InitBattle();

		//Create data files
		towerXml = XmlReader.ReadFrom("TowerData");
		bulletXml = XmlReader.ReadFrom("BulletData");
		enemyXml = XmlReader.ReadFrom("EnemyData");
		enemyComboXml = XmlReader.ReadFrom("EnemyComboData");
		obstacleXml = XmlReader.ReadFrom("ObstacleData");
		mapXml = XmlReader.ReadFrom("MapData");

		// gkstate holds the mode, stage and level numbers in that order.
		int modeNumber = UIMidlt.myMidlt.gkstate[0];
		int stageNumber = UIMidlt.myMidlt.gkstate[1];
		int levelNumber = UIMidlt.myMidlt.gkstate[2];
			
		//Calculate the real stage and level for the mode challenge and minute
		if (modeNumber == 1 || modeNumber == 2)
		{
			// Challenge and minute modes count levels across stages, so this loop walks forward
			// and subtracts each stage's level count. With level counts 10 and 12 for stages 0 and
			// 1, a stored stage 0 level 15 becomes stage 1 level 5.
			while (levelNumber >= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber])
				levelNumber -= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber++];
		}
			
		// Maps stage numbers to the stage names used as XML keys; GetStageNumber does the reverse.
		switch (stageNumber)
		{
		case 0:
			stage = "Rainforest";
			break;
		case 1:
			stage = "Snowfield";
			break;
		case 2:
			stage = "Volcano";
			break;
        case 3:
            stage = "Desert";
            break;
        case 4:
            stage = "Seabed";
            break;
        case 5:
            stage = "Swamp";
            break;
		default:
			Debug.LogError("Invalid stage number: " + stageNumber);
			break;
		}

		// GameStart must run first, because InitData reads the mode, stage, level, waveNumber and
		// enemy scope that GameStart sets.
		GameStart(modeNumber, stage, levelNumber);
		InitData();
		//Show tower select dialog
		buic.ShowTowerSelectDialog();
	}

	/** 
	 * FixedUpdate this object
	 */
	void FixedUpdate()
	{
		// Nothing advances while paused. Guide masks and text, the revive dialog, GameClear and
		// GameOver all clear gamePlaying.
		if (gamePlaying)
		{
			//Generate enemy
			if (waveCounter >= 0)
			{
				// NextWave runs on the step the counter reaches 0. The decrement then leaves the
				// counter at -1 until something sets it again.
				if (waveCounter == 0)
					NextWave();
				waveCounter--;
			}

			// Runs backwards so that RemoveAt on a finished bomb does not skip the next one.
			for (int i = bombCounters.Count - 1; i >= 0; i--)
			{
				if (bombCounters[i] == 0)
				{						
					//Destroy the obstacle
					for (int j = obstacles.Count - 1; j >= 0; j--)
					{
						//Determine whether this obstacle can be destroyed
						bool canBeDestroyed = false;
						// Each cell the obstacle covers is checked against the bomb area widened
						// by one cell on every side. A bomb at (4,3) spanning (2,2) reaches x 3 to
						// 6 and y 2 to 5. The first overlapping cell kills the obstacle and ends
						// its scan. The obstacle loop runs from the end, so lower indexes stay
						// valid if an entry leaves the list.
						for (int x = obstacles[j].GetGrid().x; !canBeDestroyed && x < obstacles[j].GetGrid().x + obstacles[j].GetAcross().x; x++)
						{
							for (int y = obstacles[j].GetGrid().y; !canBeDestroyed && y < obstacles[j].GetGrid().y + obstacles[j].GetAcross().y; y++)
							{
								if (x >= bombGrids[i].x - 1 && x <= bombGrids[i].x + bombAcrosses[i].x
									&& y >= bombGrids[i].y - 1 && y <= bombGrids[i].y + bombAcrosses[i].y)
								{
									obstacles[j].Die();
									canBeDestroyed = true;
								}
							}
						}
					}
					//Remove this tag
					bombCounters.RemoveAt(i);
					bombGrids.RemoveAt(i);
					bombAcrosses.RemoveAt(i);

					//Play sound
					ac.PlaySound(ResAndObj.audioBomb);
				}
				else
					bombCounters[i]--;
			}

			//Towers update
			for (int i = towers.Count - 1; i >= 0; i--)
				towers[i].Update();
			//Bullets update
			for (int i = bullets.Count - 1; i >= 0; i--)
				bullets[i].Update();
			//Enemy update
			for (int i = enemys.Count - 1; i >= 0; i--)
				enemys[i].Update();
			//Obstacle update
			for (int i = obstacles.Count - 1; i >= 0; i--)
				obstacles[i].Update();

			//Boss
			if (mode == 0 || mode == 1)
			{
				// NextWave sets bossCounter to 190 on the boss wave, so the boss appears 190 steps
				// after that wave starts.
				if (bossCounter >= 0)
				{
					if (bossCounter == 0)
					{
						//Set boss grid number
						int bossGrid = mapXml.ReadInt("Status", "Boss", levelStr, stage, modeStr);
						// Speed is forced back to 1 and the top bar's speed control is reset
						// before the boss appears.
						SetGameSpeed(1f);
						buic.ResetTopGameSpeed();
						buic.ClearActionMenu();
						ac.StartCoroutine("FadeOutToBackground", ResAndObj.audioBGBoss);
                        //Destroy an exist boss
                        if (boss != null)
                            boss.Destroy();
						boss = new Boss(bossType, bossGrid);
						//Do this boss need to drop
                        if (profile.bossChallengeCounter[GetStageNumber()][level] > 0)
						{
							// A challenge count is spent only when the award is granted, and the
							// profile is saved at once.
							bossAward = true;
							profile.bossChallengeCounter[GetStageNumber()][level]--;
							profile.SaveBoss();
						}
						else
							bossAward = false;

                        //Magic star
                        flashMode = true;
					}
					bossCounter--;
				}
				//Update Boss
				if (boss != null)
				{
					boss.Update();

                    //Magic star
                    if (flashMode && flashTrigger != null && flashTrigger.IsEnable())
                    {
                        // One swipe deals 1 damage and, if bossAward is set, gives one
                        // DropItemFromBoss roll. The trigger is disabled afterwards whether or not
                        // it hit, so each EndFlash is tested only once.
                        if (flashTrigger.CollideBy(boss.GetCollider()))
                        {
                            //Add an effect
                            GameObject effect = GameEntity.GenerateEffect("CommonSplash", boss.GetPosition(), 2f, true, null);
                            effect.name += " (" + boss.GetName() + ")";
                            // Moves the effect 70 units along negative z, the same offset
                            // OnBossDie uses for its smoke.
                            effect.transform.Translate(0f, 0f, -70f);
                            boss.BeDamaged(1);
                            if (bossAward)
                                DropItemFromBoss(boss.GetPosition());
                        }
                        flashTrigger.SetEnable(false);
                    }
				}
			}

            //Guide Events
            if (mapXml.IsNodeExist("Events", levelStr, stage, modeStr))
            {
                // The event list is read from mapXml on every step. Only events with a Time node
                // can match, because a missing node leaves -1 and time is never negative.
                List<XmlReader> events = mapXml.ReadList("Events", levelStr, stage, modeStr);
                foreach (XmlReader oneEvent in events)
                {
                    int eventTime = -1;
                    if (oneEvent.IsNodeExist("Time"))
                    {
                        eventTime = oneEvent.ReadInt("Time");
                    }
                    //Check event time
                    if (eventTime == time)
                    {
                        // GuideStart and GuideEnd switch guideMode. The mask, text and arrow
                        // checks below are independent, so one event can create several of them.
                        if (oneEvent.IsNodeExist("GuideStart"))
                        {
                            guideMode = true;
                        }
                        else if (oneEvent.IsNodeExist("GuideEnd"))
                        {
                            guideMode = false;
                        }
                        if (oneEvent.IsNodeExist("HollowMask"))
                        {
                            // Masks and text halt FixedUpdate; within this class, only
                            // GamePause(false) or a new GameStart sets gamePlaying back to true.
                            gamePlaying = false;
                            //Instantiate hollow mask
                            GameObject hollowMask = Instantiate(ResAndObj.guideHollowMask) as GameObject;
                            hollowMask.name = "HollowMask";
                            hollowMask.transform.parent = ResAndObj.guide;
                            // Size scales the hollow mask by the same amount in x and y.
                            float size = oneEvent.ReadFloat("Size", "HollowMask");
                            float x = oneEvent.ReadFloat("x", "Position", "HollowMask");
                            float y = oneEvent.ReadFloat("y", "Position", "HollowMask");
                            hollowMask.transform.localPosition = new Vector3(x, y, 0f);
                            hollowMask.transform.localScale = new Vector3(size, size, 1f);
                        }
                        if (oneEvent.IsNodeExist("FullMask"))
                        {
                            gamePlaying = false;
                            //Instantiate full mask
                            GameObject fullMask = Instantiate(ResAndObj.guideFullMask) as GameObject;
                            fullMask.name = "FullMask";
                            fullMask.transform.parent = ResAndObj.guide;
                            fullMask.transform.localPosition = Vector3.zero;
                            fullMask.GetComponent<tk2dUIItem>().OnClick += buic.GuideContinue;
                        }
                        if (oneEvent.IsNodeExist("Text"))
                        {
                            gamePlaying = false;
                            //Instantiate text
                            GameObject text = Instantiate(ResAndObj.guideText) as GameObject;
                            string str = oneEvent.ReadString("Content", "Text");
                            float x = oneEvent.ReadFloat("x", "Position", "Text");
                            float y = oneEvent.ReadFloat("y", "Position", "Text");
                            text.name = "Text";
                            text.transform.parent = ResAndObj.guide;
                            text.transform.localPosition = new Vector3(x, y, -0.1f);
                            text.GetComponent<tk2dTextMesh>().text = str;
                            text.GetComponent<tk2dTextMesh>().Commit();
                        }
                        // The arrow is the only guide element here that does not pause the battle.
                        if (oneEvent.IsNodeExist("Arraw"))
                        {
                            //Instantiate arraw
                            GameObject arraw = Instantiate(ResAndObj.guideArraw) as GameObject;
                            arraw.name = "Arraw";
                            arraw.transform.parent = ResAndObj.guide;
                            float x = oneEvent.ReadFloat("x", "Position", "Arraw");
                            float y = oneEvent.ReadFloat("y", "Position", "Arraw");
                            arraw.transform.localPosition = new Vector3(x, y, -0.1f);
                        }
                        // Only the first event that matches this step is handled.
                        break;
                    }
                }
            }

			// Incremented after the events are checked, so an event with Time 0 fires on the first
			// played step.
			time++;

			//Minute mode
			if (mode == 2)
			{
				// Each played step uses up one unit of timeLeft; GameOver follows when it reaches
				// 0.
				timeLeft--;
				buic.ResetTopTime();
				if (timeLeft <= 0)
					GameOver();
			}
			//Map update
			map.Update();
			//Delay to Game Clear
			if (clearCounter >= 0)
			{
				// NextWave and OnDamageableDestroy set clearCounter to 350 when the battle is won
				// with items still on screen, which leaves 350 steps to collect them before
				// GameClear.
				if (clearCounter == 0)
					GameClear();
				clearCounter--;
			}
		}
	}

	/** 
	 * Quit this mode
	 */
	public void Quit()
	{
		// Time.timeScale is global in Unity, so the speed SetGameSpeed last chose would otherwise
		// carry over after leaving the battle.
		Time.timeScale = 1f;
		ac.StopAllCoroutines();
		ac.SetBackgroundValue();

		Destroy(ResAndObj.battleMain.gameObject);
		UIMidlt.myMidlt.StartCoroutine("LoadLevel");
	}
		
	/** 
	 * Start a new game
	 */
	public void GameStart(int mode, string stage, int level)
	{
		//Set game mode
		this.mode = mode;
		// GameStart serves as both the first setup and the reset used by GameNext and GameRestart,
		// so every per-battle value is assigned here.
		this.stage = stage;
		this.level = level;
		// levelStr, stage and modeStr together form the path to this level's nodes in mapXml.
		levelStr = "Level" + level;
		//Get mode string
		modeStr = string.Empty;
		if (mode == 0)
			modeStr = "Theme";
		else if (mode == 1)
			modeStr = "Challenge";
		else if (mode == 2)
			modeStr = "Minute";
		else
			Debug.LogError("Invalid game mode: " + mode);

		//Set initial values
		gamePlaying = true;
		SetGameSpeed(1f);
		ClearSkillObjects();
		bombCounters = new List<int>();
		bombGrids = new List<Integer2>();
		bombAcrosses = new List<Integer2>();
		// wave starts at -1 because NextWave increments it before use, so the first wave is 0.
		wave = -1;
		time = 0;
		// The first wave starts 300 steps after play begins.
		waveCounter = 300;
		gold = mapXml.ReadInt("InitGold", levelStr, stage, modeStr);
		towerNumber = mapXml.ReadInt("TowerNumber", levelStr, stage, modeStr);
		/* Select towers */
		if (selectedTowers == null)
		{
			// An existing selection is kept, so a plain restart reuses the chosen towers; GameNext
			// and GameRestart set it to null to force a new choice.
			selectedTowers = new string[towerNumber];
		}
		ClearLockOn();
		clearCounter = -1;
		//Flash disable
		flashMode = false;
		//Reset entity counters
		Tower.count = 0;
		Bullet.count = 0;
		Enemy.count = 0;
		Obstacle.count = 0;
			
		//Initial different mode values
		if (mode == 0 || mode == 1)
		{
			// Ten lives is the default and also the minimum GameClear needs for three stars.
			lives = 10;
			score = 0;
            //Rabbit's lives
            if (mapXml.IsNodeExist("Lives", "Rabbit", levelStr, stage, modeStr))
                lives = mapXml.ReadInt("Lives", "Rabbit", levelStr, stage, modeStr);
			waveNumber = mapXml.ReadInt("WaveNumber", levelStr, stage, modeStr);

			// These defaults apply when the level has no EnemyScope node or lacks one of its
			// children.
			enemyScopeStart = 0f;
			enemyScopeIncrement = 2f;
			if (mapXml.IsNodeExist("EnemyScope", levelStr, stage, modeStr))
			{
				if (mapXml.IsNodeExist("Start", "EnemyScope", levelStr, stage, modeStr))
					enemyScopeStart = mapXml.ReadFloat("Start", "EnemyScope", levelStr, stage, modeStr);
				if (mapXml.IsNodeExist("Increment", "EnemyScope", levelStr, stage, modeStr))
					enemyScopeIncrement = mapXml.ReadFloat("Increment", "EnemyScope", levelStr, stage, modeStr);
            }
			
			//Boss
			bossCounter = -1;
			//Used for record elite wave
			eliteWaves = new bool[waveNumber];
            //Get elite waves
            if (mapXml.IsNodeExist("EliteWaves", levelStr, stage, modeStr))
            {
                List<XmlReader> eliteWavesList;
                eliteWavesList = mapXml.ReadList("EliteWaves", levelStr, stage, modeStr);
                foreach (XmlReader eliteWave in eliteWavesList)
				{
                    // Each listed value is a wave index and must lie between 0 and waveNumber - 1.
                    eliteWaves[eliteWave.ReadInt()] = true;
                }
            }
            //Get boss wave
            bossWave = -1;
            if (mapXml.IsNodeExist("Boss", levelStr, stage, modeStr))
            {
                bossType = mapXml.ReadString("Type", "Boss", levelStr, stage, modeStr);
                bossWave = mapXml.ReadInt("Wave", "Boss", levelStr, stage, modeStr);
            }
		}
		else if (mode == 2)
		{
			//Calculate time limit
			timeLimit = Mathf.CeilToInt(mapXml.ReadInt("Time", levelStr, stage, modeStr) / Time.fixedDeltaTime);
			timeLeft = timeLimit;
		}
		else
		{
			Debug.LogError("Invalid game mode: " + mode);
		}

		//Clear gameobjects
		while (towers.Count > 0)
			towers[0].Destroy();
		// Each entity's Destroy must take that entity out of its list, or the while loop above
		// would not end. The new list then drops any remaining references.
		towers = new List<Tower>();
		while (bullets.Count > 0)
			bullets[0].Destroy();
		bullets = new List<Bullet>();
		while (enemys.Count > 0)
			enemys[0].Destroy();
		enemys = new List<Enemy>();
		while (obstacles.Count > 0)
			obstacles[0].Destroy();
		obstacles = new List<Obstacle>();
        //Destroy an exist boss
        if (boss != null)
            boss.Destroy();
        // Cleared so that NextWave and FixedUpdate treat the new battle as having no boss.
        boss = null;
		//Stop boss and item coroutines
		StopCoroutine("OnBossDie");
		// StopCoroutine with a string stops coroutines this object started with the same string,
		// as ItemMove and OverRabbitSpeak are.
		StopCoroutine("ItemMove");
		StopCoroutine("ItemFireWork");
		// Items left on screen are destroyed outright rather than returned to the pool.
		if (itemObjects != null)
		{
			foreach (GameObject itemObject in itemObjects)
				Destroy(itemObject);
			itemObjects = null;
		}
        //Stop rabbit speaking
        StopCoroutine("OverRabbitSpeak");
        if (rabbitSpeak != null)
            Destroy(rabbitSpeak);

		//Reload backgrounds, decorations and grasses
		ResAndObj.ReloadBattle();
		//Free up unused assets
		Resources.UnloadUnusedAssets();

		//Clear member
		buic.StopAllCoroutines();
		buic.ClearActionMenu();
		buic.ClearCenterBar();
		buic.ResetTopBar();
		buic.ResetSkillBar();
		buic.SkillMenuClose();
		buic.InitDialog();
		ac.StopAllCoroutines();
		ac.SetBackgroundValue();
		ac.PlayBackground(ResAndObj.audioBGStage);
		// The map is built last, after the UI and audio have been reset.
		map.BuildLevel(mode, stage, level);
	}

	/// <summary>
	/// Shows the loading page for one frame, then moves gkstate on to the next level and starts it
	/// with a fresh tower selection.
	/// </summary>
	public IEnumerator GameNext()
	{
		UIMidlt.myMidlt.loadingPage.SetActive(true);
		yield return 0;
		UIMidlt.myMidlt.loadingPage.SetActive(false);

		//Increment level
		UIMidlt.myMidlt.gkstate[2]++;

		int modeNumber = UIMidlt.myMidlt.gkstate[0];
		int stageNumber = UIMidlt.myMidlt.gkstate[1];
		string stageStr = string.Empty;
		int levelNumber = UIMidlt.myMidlt.gkstate[2];

		// Same cross-stage fold as in Start; the stage advances once the incremented level passes
		// that stage's level count.
		if (modeNumber == 1 || modeNumber == 2)
		{
			while (levelNumber >= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber])
				levelNumber -= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber++];
		}

		switch (stageNumber)
		{
		case 0:
			stageStr = "Rainforest";
			break;
		case 1:
			stageStr = "Snowfield";
			break;
		case 2:
			stageStr = "Volcano";
			break;
        case 3:
            stageStr = "Desert";
            break;
        case 4:
            stageStr = "Seabed";
            break;
        case 5:
            stageStr = "Swamp";
            break;
		default:
			Debug.LogError("Invalid stage number: " + stageNumber);
			break;
		}

		//Towers reset
		selectedTowers = null;

		//Next level
		GameStart(modeNumber, stageStr, levelNumber);
		// The dialog replaces the selection that was cleared above.
		buic.ShowTowerSelectDialog();
	}

	/// <summary>
	/// Replays the current gkstate level. The tower selection is kept unless the level's events
	/// include a TowerSelect guide.
	/// </summary>
	public IEnumerator GameRestart()
	{
        UIMidlt.myMidlt.loadingPage.SetActive(true);
        yield return 0;
        UIMidlt.myMidlt.loadingPage.SetActive(false);

		//Towers reset if tower select guide
		bool towerSelectGuide = false;
		// Reads the current level's strings before GameStart reassigns them to the same values.
		if (mapXml.IsNodeExist("Events", levelStr, stage, modeStr))
		{
            List<XmlReader> events = mapXml.ReadList("Events", levelStr, stage, modeStr);
            foreach (XmlReader oneEvent in events)
            {
                if (oneEvent.IsNodeExist("TowerSelect"))
                {
                    towerSelectGuide = true;
                    break;
                }
            }
		}
		if (towerSelectGuide)
			selectedTowers = null;
		int modeNumber = UIMidlt.myMidlt.gkstate[0];
		int stageNumber = UIMidlt.myMidlt.gkstate[1];
		string stageStr = string.Empty;
		int levelNumber = UIMidlt.myMidlt.gkstate[2];

		if (modeNumber == 1 || modeNumber == 2)
		{
			while (levelNumber >= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber])
				levelNumber -= UIMidlt.myMidlt.levelCount[modeNumber][stageNumber++];
		}
			
		switch (stageNumber)
		{
		case 0:
			stageStr = "Rainforest";
			break;
		case 1:
			stageStr = "Snowfield";
			break;
		case 2:
			stageStr = "Volcano";
			break;
        case 3:
            stageStr = "Desert";
            break;
        case 4:
            stageStr = "Seabed";
            break;
        case 5:
            stageStr = "Swamp";
            break;
		default:
			Debug.LogError("Invalid stage number: " + stageNumber);
			break;
		}

		//Next level
		GameStart(modeNumber, stageStr, levelNumber);
		//Close pause dialog and reopen tower select if guide
		gamePlaying = false;
		// GameStart has just set gamePlaying to true, and it is cleared again above, so the
		// restarted battle waits for GamePause(false).
		if (towerSelectGuide)
			buic.ShowTowerSelectDialog();
	}

	/** 
	 * Pause game
	 */
	public void GamePause(bool pause)
	{
		gamePlaying = !pause;
	}

	/** 
	 * Is game playing
	 */
	public bool IsGamePlaying()
	{
		return gamePlaying;
	}

	/** 
	 * On game clear
	 */
	public void GameClear()
	{
        // Scores the finished battle, shows the victory screen and writes stars, best results and
        // unlocks to the profile. It is reached from NextWave, OnDamageableDestroy or the
        // clearCounter delay.
        gamePlaying = false;
        // allThreeStars turns false when fewer than three stars are earned or when the stars do
        // not beat the stored record, so the endless unlocks are checked only on a first
        // three-star clear.
        bool allThreeStars = true;
		//Calculate star number
		starNumber = 0;
		if (mode == 0 || mode == 1)//Theme and Challenge mode
		{
			// Ten or more lives give 3 stars, 5 to 9 give 2, and fewer give 1.
			if (lives >= 10)
				starNumber = 3;
			else if (lives >= 5)
			{
				starNumber = 2;
				allThreeStars = false;
			}
			else
			{
				starNumber = 1;
				allThreeStars = false;
			}
			//Calculate score
			score += gold;
			// Each tower adds half its total spend, rounded down. A level 1 tower with a Level0
			// price of 100 and a Level1 price of 180 adds 140.
			int towerValue = 0;
			foreach (Tower tower in towers)
			{
				float towerStep = 0;
				for (int i = 0; i < tower.GetLevel() + 1; i++)
                    towerStep += DataDictionary.GetInstance().GetInt(towerXml, "Price", "Level" + i, tower.GetEntityType());
				towerValue += Mathf.FloorToInt(towerStep * 0.5f);
			}
			score += towerValue;
			//Calculate star and score in profile
			buic.ClearActionMenu();
			buic.ShowVictory();
			ac.StopBackground();
			ac.PlaySound(ResAndObj.audioVictory);
			if (mode == 0)
			{
				// Theme records are indexed by stage and level; the other modes use stage 0 and a
				// running number across stages.
				if (score > profile.levelBestResult[mode][GetStageNumber()][level])
					profile.levelBestResult[mode][GetStageNumber()][level] = score;
				if (starNumber > profile.levelStars[mode][GetStageNumber()][level])
					profile.levelStars[mode][GetStageNumber()][level] = starNumber;
				else
					allThreeStars = false;
				//Update obstacle clear state
				if (obstacles == null || obstacles.Count <= 0)
				{
					if (!profile.levelObstacleClear[mode][GetStageNumber()][level])
						profile.levelObstacleClear[mode][GetStageNumber()][level] = true;
				}
			}
			else
			{
				//Calculate number by stage level
				int number = 0;
				// number counts every level of earlier stages plus this level; with stage counts
				// 10 and 12, stage 1 level 3 gives 13.
				for (int i = 0; i < UIMidlt.myMidlt.stageCount; i++)
				{
					if (GetStageNumber() > i)
						number += UIMidlt.myMidlt.levelCount[mode][i];
					else if (GetStageNumber() == i)
						number += level;
				}
				if (score > profile.levelBestResult[mode][0][number])
					profile.levelBestResult[mode][0][number] = score;
				if (starNumber > profile.levelStars[mode][0][number])
					profile.levelStars[mode][0][number] = starNumber;
				else
					allThreeStars = false;
				//Update obstacle clear state
				if (obstacles == null || obstacles.Count <= 0)
				{
					if (!profile.levelObstacleClear[mode][0][number])
						profile.levelObstacleClear[mode][0][number] = true;
				}
			}
			//Record highscore, update ranklist then
			if (score > profile.highscore)
			{
				// uploadType is set to 1 here and to 2 in minute mode before UploadHighscore
				// starts.
				profile.highscore = score;
				UIMidlt.myMidlt.uploadType = 1;
				UIMidlt.myMidlt.StartCoroutine("UploadHighscore");
			}
			
			//Unlock next level
			if (mode == 0)
			{
				//Normal level
				if (level < UIMidlt.myMidlt.levelCount[mode][GetStageNumber()] - 1
				    && level > profile.levelProgress[mode][GetStageNumber()] - 2)
					profile.levelProgress[mode][GetStageNumber()] = level + 2;
				//Special level
				int[] specialLevels = new int[] {10, 11, 12, 11, 11, 12};
				// The normal unlock above sets progress to level + 2 unless this is the stage's
				// last level or progress is already further; clearing level 4 with progress 5
				// gives 6. This check opens the next stage at progress 1, if it is still locked,
				// once the cleared level is at specialLevels[stage] - 1 or later; for stage 0 that
				// is level 9.
				if (level >= specialLevels[GetStageNumber()] - 1
				    && GetStageNumber() < UIMidlt.myMidlt.stageCount - 1
				    && profile.levelProgress[mode][GetStageNumber() + 1] <= 0)
					profile.levelProgress[mode][GetStageNumber() + 1] = 1;
			}
			else
			{

				//Get number
				int totalNumber = 0;
				// Flat level number across stages, together with the total level count for the
				// unlock rule.
				int number = 0;
				for (int i = 0; i < UIMidlt.myMidlt.stageCount; i++)
				{
					totalNumber += UIMidlt.myMidlt.levelCount[mode][i];
					if (GetStageNumber() > i)
						number += UIMidlt.myMidlt.levelCount[mode][i];
					else if (GetStageNumber() == i)
						number += level;
				}
				// Same rule as theme mode but on the flat number, so the last level across all
				// stages unlocks nothing.
				if (number < totalNumber - 1
				    && number > profile.levelProgress[mode][0] - 2)
					profile.levelProgress[mode][0] = number + 2;
			}
			
			//Unlock endless level
			if (allThreeStars)
			{
				//Unlock normal endless level
				if (profile.levelProgress[1][0] <= 0)
				{
					// Counts three-star theme levels across all stages; 40 of them open
					// levelProgress[1][0].
					int threeStarsCount = 0;
					for (int i = 0; i < profile.levelStars[0].Length; i++)
					{
						for (int j = 0; j < profile.levelStars[0][i].Length; j++)
						{
							if (profile.levelStars[0][i][j] >= 3)
								threeStarsCount++;
						}
					}
					if (threeStarsCount >= 40)
						profile.levelProgress[1][0] = 1;
				}
				//Unlock challenge endless level
				else if (profile.levelProgress[2][0] <= 0)
				{
					// Reached only once levelProgress[1][0] is open, so one clear opens at most
					// one of the two. Here 70 three-star levels across theme and challenge open
					// levelProgress[2][0].
					int threeStarsCount = 0;
					for (int i = 0; i < profile.levelStars[0].Length; i++)
					{
						for (int j = 0; j < profile.levelStars[0][i].Length; j++)
						{
							if (profile.levelStars[0][i][j] >= 3)
								threeStarsCount++;
						}
					}
					for (int i = 0; i < profile.levelStars[1].Length; i++)
					{
						for (int j = 0; j < profile.levelStars[1][i].Length; j++)
						{
							if (profile.levelStars[1][i][j] >= 3)
								threeStarsCount++;
						}
					}
					if (threeStarsCount >= 70)
						profile.levelProgress[2][0] = 1;
				}
			}

			//Save profiles
			profile.SaveAll();
		}
		else if (mode == 2)//Minute mode
		{
			// Converts the remaining steps back to whole seconds, rounding up; 10 or more seconds
			// give 3 stars and 5 to 9 give 2.
			int remainSeconds = Mathf.CeilToInt(timeLeft * Time.fixedDeltaTime);
			if (remainSeconds >= 10)
				starNumber = 3;
			else if (remainSeconds >= 5)
			{
				starNumber = 2;
				allThreeStars = false;
			}
			else
			{
				starNumber = 1;
				allThreeStars = false;
			}
			buic.ClearActionMenu();
			buic.ShowVictory();
			ac.StopBackground();
			ac.PlaySound(ResAndObj.audioVictory);
			int number = 0;
			for (int i = 0; i < UIMidlt.myMidlt.stageCount; i++)
			{
				if (GetStageNumber() > i)
					number += UIMidlt.myMidlt.levelCount[mode][i];
				else if (GetStageNumber() == i)
					number += level;
			}
			// The minute mode best result is the number of seconds left, not a score.
			if (remainSeconds > profile.levelBestResult[mode][0][number])
			{
				profile.levelBestResult[mode][0][number] = remainSeconds;
				UIMidlt.myMidlt.uploadType = 2;
				UIMidlt.myMidlt.StartCoroutine("UploadHighscore");
			}
			if (starNumber > profile.levelStars[mode][0][number])
				profile.levelStars[mode][0][number] = starNumber;
			else
				allThreeStars = false;
			//Update obstacle clear state
			if (obstacles == null || obstacles.Count <= 0)
			{
				if (!profile.levelObstacleClear[mode][0][number])
					profile.levelObstacleClear[mode][0][number] = true;
			}
			//Unlock next level
			int totalNumber = 0;
			// number is rebuilt from zero, alongside totalNumber, for the unlock rule.
			number = 0;
			for (int i = 0; i < UIMidlt.myMidlt.stageCount; i++)
			{
				totalNumber += UIMidlt.myMidlt.levelCount[mode][i];
				if (GetStageNumber() > i)
					number += UIMidlt.myMidlt.levelCount[mode][i];
				else if (GetStageNumber() == i)
					number += level;
			}
			if (number < totalNumber - 1 && number > profile.levelProgress[mode][0] - 2)
				profile.levelProgress[mode][0] = number + 2;
			
			//Save profiles
			profile.SaveAll();
		}
		else
		{
			Debug.LogError("Invalid game mode: " + mode);
			return;
		}
	}
	
	/** 
	 * Game over 
	 */
	public void GameOver()
	{
		// Stops play and shows the failed screen. It is called when all waves end with a live boss
		// or when minute time runs out.
		gamePlaying = false;
		buic.ClearActionMenu();
		buic.ShowFailed();
		ac.StopBackground();
		ac.PlaySound(ResAndObj.audioFailed);
	}
		
	/** 
	 * Loss life 
	 */
	public void LossLife(int n)
	{
		// Lives can drop below 0. At 0 or less play stops and the revive dialog appears; GameOver
		// is not called here, and Revive restores 10 lives.
		lives -= n;
		if (lives <= 0)
		{
			gamePlaying = false;
            buic.ShowReviveDialog();
		}
        //Rabbit speak
        if (!currentWaveEscaped)
        {
            bool skillUnlocked = false;
            // Uses taunt category 2 if any of the first five skills is unlocked, otherwise
            // category 1.
            for (int i = 0; i < 5; i++)
            {
                if (profile.skillUnlocked[i])
                {
                    skillUnlocked = true;
                    break;
                }
            }
            if (skillUnlocked)
                StartRabbitSpeak(2);
            else
                StartRabbitSpeak(1);
            currentWaveEscaped = true;
        }
		buic.ResetTopLife();
		ac.PlaySound(ResAndObj.audioEscape);
	}

	/** 
	 * Go to the next wave 
	 */
	public void NextWave()
	{
		// wave is incremented first, so every comparison below uses the new index.
		wave++;

        if (mode == 0 || mode == 1)
		{
			//All wave incubated
			if (wave >= waveNumber)
			{
				// All waves are done. A live boss means defeat; otherwise the battle clears now,
				// or 350 steps later if items are still on screen.
				if (boss == null || boss.IsDead())
                {
                    //Other items remain
                    if (itemObjects != null && itemObjects.Count > 0)
                        clearCounter = 350;
                    else
                        GameClear();
                }
                else
					GameOver();
			}
			else
			{
				// Spawning is handed to the map. incubateNumber is reset and then changed through
				// IncubateNumberIncrease and IncubateNumberDecrease; OnDamageableDestroy compares
				// it with map.GetRouteNumber().
				map.ToIncubateEnemyTheme(wave, enemyScopeStart, enemyScopeIncrement, eliteWaves[wave]);
				incubateNumber = 0;
				//Every wave count down a boss shows
				if (wave == bossWave)
					bossCounter = 190;
				buic.ResetTopWave();
				//Last wave hint
				if (wave == waveNumber - 1)
				{
					// Stopping before starting keeps only one ShowCenterLast running.
					buic.StopCoroutine("ShowCenterLast");
					buic.StartCoroutine("ShowCenterLast");
					ac.PlaySound(ResAndObj.audioLast);
				}
                //Random rabbit speaking
                if ((rabbitSpeak == null) || !rabbitSpeak.activeSelf)
                {
                    // Gives a 20% chance of a category 0 taunt, but only when the bubble is not
                    // already showing.
                    if (Random.value < 0.2f)
                        StartRabbitSpeak(0);
                }
                // Lets the next escape in this wave trigger a taunt.
                currentWaveEscaped = false;
			}
		}
		else if (mode == 2)
		{
			// Minute mode waves are timed only; they do not wait for enemies to be cleared.
			map.ToIncubateEnemyMinute(stage, level, wave);
			// FixedUpdate decrements the counter right after this call, so the next wave comes
			// exactly 625 steps later.
			waveCounter = 625;
		}
	}

	/** 
	 * On damageable specific callback.
	 */
	public void OnDamageableDestroy(DamageableEntity damageable)
	{
        //Unset lock on
        if (IsLockOn(damageable))
			ClearLockOn();
        // This is the only place in this class that removes enemies and obstacles from their
        // lists; a lock on the destroyed entity is dropped first.
        if (damageable is Enemy)
        {
            enemys.Remove((Enemy)damageable);
			//Game mode handle
			if (mode == 0 || mode == 1)
			{
                //Generate next wave
                if (enemys.Count <= 0 && incubateNumber >= map.GetRouteNumber())
                {
            		// In theme and challenge modes the next wave is queued 300 steps ahead once no
            		// enemies remain and incubateNumber has reached the map's route count. Until
            		// then waveCounter stays at -1.
            		waveCounter = 300;
                    //Rabbit speak
                    if ((rabbitSpeak == null) || !rabbitSpeak.activeSelf)
                    {
                        if (Random.value < 0.2f)
                            StartRabbitSpeak(3);
                    }
                }
			}
            else if (mode == 2)
            {
                //GameClear?
                if (gamePlaying && enemys.Count <= 0 && map.GetRouteNumber() <= 0)
                {
                    //Other items remain
                    if (itemObjects != null && itemObjects.Count > 0)
                        clearCounter = 350;
                    else
                        GameClear();
                }
            }
        }
		else if (damageable is Obstacle)
		{
			obstacles.Remove((Obstacle)damageable);
			//Last obstacle destroyed then starts show message
			if (obstacles.Count <= 0)
			{
				// The message starts only when the last obstacle is gone; stopping it first avoids
				// running two at once.
				buic.StopCoroutine("ShowCenterObstacleClear");
				buic.StartCoroutine("ShowCenterObstacleClear");
			}
		}
		else
			Debug.LogError("Invalid damageable entity type: " + damageable.GetType());
	}

	/** 
	 * Lock on a specific tower or cancel lock on
	 */
	public void SetLockOn(DamageableEntity damageable)
	{
		// Selecting the locked entity again cancels the lock, and any other entity replaces it.
		// damageable must not be null, because Equals is called on it.
		if (damageable.Equals(lockOn))
		{
			lockOn = null;
			buic.HideLockOnIndicator();
		}
		else
		{
			lockOn = damageable;
			buic.SetLockOnIndicator(lockOn);
		}
	}

	/**
	 * Incubate number increase.
	 */
	public void IncubateNumberIncrease(int index)
	{
        // This is the count OnDamageableDestroy compares with the route number before it queues
        // the next theme wave.
        incubateNumber++;
	}

    /**
     * Incubate number decrease.
     */
    public void IncubateNumberDecrease(int index)
    {
        incubateNumber--;
    }

	/** 
	 * Get gold number 
	 */
	public int GetGold()
	{
		return gold;
	}
	/** 
	 * Cost gold
	 */
	public bool Cost(int gold)
	{
		// Refuses without spending when gold is short: with 50 gold, Cost(80) returns false and
		// leaves 50.
		if (this.gold < gold)
			return false;
		this.gold -= gold;
		OnGoldChanged();
		return true;
	}
	/** 
	 * Add gold
	 */
	public void AddGold(int gold)
	{
		this.gold += gold;
		OnGoldChanged();
	}
	/** 
	 * Get score 
	 */
	public int GetScore()
	{
		return score;
	}
	/** 
	 * Add score 
	 */
	public void AddScore(int score)
	{
		// Running score; GameClear later adds leftover gold and half the tower spend.
		this.score += score;
	}
	/** 
	 * Get star number 
	 */
	public int GetStarNumber()
	{
		return starNumber;
	}
	/** 
	 * Get lives
	 */
	public int GetLives()
	{
		return lives;
	}
	/**
	 * Clear skill objects
	 */
	public void ClearSkillObjects()
	{
		// Landmines are the only objects cleared here. Their GameObjects are destroyed and the
		// list is dropped, so BuriedLandmine creates a new one.
		if (landmines != null)
		{
			foreach (Landmine landmine in landmines)
				Destroy(landmine.gameObject);
		}
		landmines = null;
	}
	/** 
	 * Get towers number 
	 */
	public int GetTowerNumber()
	{
		return towerNumber;
	}
		
	/** 
	 * Is specific entity lock on
	 */
	public bool IsLockOn(DamageableEntity entity)
	{
		// Reference comparison; when no lock is set, nothing matches.
		if (lockOn != null && entity == lockOn)
			return true;
		return false;
	}

	/** 
	 * Clear lock on
	 */
	public void ClearLockOn()
	{
		lockOn = null;
		buic.HideLockOnIndicator();
	}

	/** 
	 * Drop an item 
	 */
	public void DropItem(Vector2 position)
	{
		// Drop an item by general mode
		string type = string.Empty;
		int weights = 1;
		// Each check draws a new Random.value, so the chances chain: GoldenRabbit 0.5%, Milk about
		// 0.995%, Bread about 0.985%, and no item otherwise.
		if (0.005f > Random.value)
			type = "GoldenRabbit";
		else if (0.01f > Random.value)
			type = "Milk";
		else if (0.01f > Random.value)
			type = "Bread";

		if (type != string.Empty)
		{
			// A pooled item is reused when available; a new one is made only when the pool returns
			// null.
			GameObject item = GameObjectPool.GetInstance().Borrow("Item");
			if (item == null)
			{
				item = Instantiate(ResAndObj.item) as GameObject;
				item.transform.parent = ResAndObj.items;
			}

			// The name holds the type and the weights joined by an underscore, such as Milk_1.
			item.name = type + "_" + weights;
			// Depth steps by -0.01 per item and wraps every 100 items, so z stays between 0 and
			// -0.99.
			item.transform.localPosition = new Vector3(position.x, position.y, (itemCounter % 100) * -0.01f);
			item.GetComponent<tk2dSprite>().SetSprite(type);
			item.GetComponent<tk2dUIItem>().OnClickUIItem += buic.OnItemClicked;
			//To moving
			float moveSpeed = Random.value * 10f;
			float moveRotation = (Random.value * 2f - 1f) * 0.5f;
			float moveDirection = Random.value * 360f;
			StartCoroutine("ItemMove", new MoveItem() {
				moveItem = item,
				moveSpeed = moveSpeed,
				moveRotation = moveRotation,
				moveDirection = moveDirection});

			if (itemObjects == null)
				itemObjects = new List<GameObject>();
			// Tracked so that GameStart can remove leftover items and the clear logic can wait
			// while any remain.
			itemObjects.Add(item);

			itemCounter++;
		}
	}

	/** 
	 * Drop item form boss 
	 */
	public void DropItemFromBoss(Vector2 position)
	{
		// Called from the flash hit in FixedUpdate only when bossAward is set; it drops one golden
		// rabbit 1% of the time.
		if (0.01f > Random.value)
		{
			string type = "GoldenRabbit";
			int weights = 1;

			GameObject item = GameObjectPool.GetInstance().Borrow("Item");
			if (item == null)
			{
				item = Instantiate(ResAndObj.item) as GameObject;
				item.transform.parent = ResAndObj.items;
			}
			
			item.name = type + "_" + weights;
            // Keeps the item at least 30 units inside the right edge at 1536.
            if (position.x + 30f >= 1536f)
            {
                position.x = 1536f - 30f;
            }
			item.transform.localPosition = new Vector3(position.x, position.y, (itemCounter % 100) * -0.01f);
			item.GetComponent<tk2dSprite>().SetSprite(type);
			item.GetComponent<tk2dUIItem>().OnClickUIItem += buic.OnItemClicked;
			//To moving
			float moveSpeed = Random.value * 10f;
			float moveRotation = (Random.value * 2f - 1f) * 0.5f;
			float moveDirection = Random.value * 360f;
			StartCoroutine("ItemMove", new MoveItem() {
				moveItem = item,
				moveSpeed = moveSpeed,
				moveRotation = moveRotation,
				moveDirection = moveDirection});
			
			if (itemObjects == null)
				itemObjects = new List<GameObject>();
			itemObjects.Add(item);
			
			itemCounter++;
		}
	}

	/** 
	 * On boss die 
	 */
	public IEnumerator OnBossDie(int bossIndex)
	{
		// The position is captured here because the boss is destroyed at the end.
		Vector2 position = boss.gameObject.transform.localPosition;
		//Effect shows
		for (int i = 0; i < 150; i++)
		{
			// Over 150 frames, one smoke puff per frame appears at an offset of up to 200 units in
			// x and y.
			Vector2 offset = new Vector2((Random.value * 2f - 1f) * 100f * 2f, (Random.value * 2f - 1f) * 100f * 2f);
			GameEntity.GenerateEffect("AppearSmoke", offset + position, 1f, true).transform.Translate(0f, 0f, -70f);
			yield return 0;
		}

		//Item drop
        if (position.x + 30f >= 1536f)
        {
            position.x = 1536f - 30f;
        }
		// A rewarded boss bursts into 20 golden rabbits of weight 10 at the clamped position.
		if (bossAward)
            ItemFireWork("GoldenRabbit", 20, 10, position);
		//Boss object destory
		boss.Destroy();

		//Show success picture
		buic.StartCoroutine("ShowBossClear", bossIndex);
		ac.StartCoroutine("FadeOutToBackground", ResAndObj.audioBGStage);
	}

	/** 
	 * Item firework 
	 */
	public void ItemFireWork(string type, int number, int weights, Vector2 position)
	{
		// Unknown types and negative weights are rejected before anything spawns; a number of 0
		// spawns nothing.
		if (type != "GoldenRabbit" && type != "Milk" && type != "Bread")
		{
			Debug.LogError("Invalid item type: " + type);
			return;
		}
		if (weights < 0)
		{
			Debug.LogError("Invalid item weights: " + weights);
			return;
		}
		for (int i = 0; i < number; i++)
		{
			GameObject item = GameObjectPool.GetInstance().Borrow("Item");
			if (item == null)
			{
				item = Instantiate(ResAndObj.item) as GameObject;
				item.transform.parent = ResAndObj.items;
			}
			
			item.name = type + "_" + weights;
			item.transform.localPosition = new Vector3(position.x, position.y, (itemCounter % 100) * -0.01f);
			item.GetComponent<tk2dSprite>().SetSprite(type);
			item.GetComponent<tk2dUIItem>().OnClickUIItem += buic.OnItemClicked;
			//To moving
			float moveSpeed = Random.value * 10f;
			float moveRotation = (Random.value * 2f - 1f) * 0.5f;
			float moveDirection = Random.value * 360f;
			StartCoroutine("ItemMove", new MoveItem() {
				moveItem = item,
				moveSpeed = moveSpeed,
				moveRotation = moveRotation,
				moveDirection = moveDirection});
			
			if (itemObjects == null)
				itemObjects = new List<GameObject>();
			itemObjects.Add(item);
			
			itemCounter++;
		}
	}

	/** 
	 * Item move 
	 */
	private IEnumerator ItemMove(MoveItem moveItem)
	{
		GameObject item = moveItem.moveItem;
		float speed = moveItem.moveSpeed;
		float direction = moveItem.moveDirection;
		float rotation = moveItem.moveRotation;


		// Speed falls by 0.1 each frame, so an item starting at speed 5 moves for about 50 frames.
		while (speed > 0f)
		{
			// Stops early once the item has been destroyed or deactivated.
			if ((item == null) || (!item.activeSelf))
				break;

            //Screen-horizon-coordinate inverse check
			if (item.transform.localPosition.x - 30f < -128f
			    || item.transform.localPosition.x + 30f > 1664f)
				direction = 180 - direction;
            //Screen-vertical-coordinate inverse check
			if (item.transform.localPosition.y - 30f < 0
			    || item.transform.localPosition.y + 30f > 896f)
				direction = -direction;

			// Outside x -128 to 1664 or y 0 to 896, with a 30-unit margin, the heading is
			// mirrored. 180 - d reverses horizontal motion and -d reverses vertical motion, so 30
			// degrees becomes 150 or -30.
			item.transform.Translate(speed * Mathf.Cos(direction * Mathf.Deg2Rad), speed * Mathf.Sin(direction * Mathf.Deg2Rad), 0, Space.World);
			// Spin is scaled by speed, so the rotation slows to a stop along with the motion.
			item.transform.Rotate(0, 0, rotation * speed);

			speed -= 0.1f;

			yield return 0;
		}
	}

	/** 
	 * Pick up an item 
	 */
	public void PickUpItem(Vector2 position, int number, string type)
	{
		// Applies the pickup, then shows a floating effect. Gold and Clock change battle values,
		// and a Clock adds its number as seconds converted to steps. The other types are added to
		// the profile and saved.
		if (type == "PickUpGold")
			gold += number;
		else if (type == "Clock")
			timeLeft += Mathf.CeilToInt(number / Time.fixedDeltaTime);
		else if (type == "GoldenRabbit")
		{
			profile.goldenRabbit += number;
			profile.SaveItem();
		}
		else if (type == "Bread")
		{
			profile.bread += number;
			profile.SaveItem();
		}
		else if (type == "Milk")
		{
			profile.milk += number;
			profile.SaveItem();
		}
		else if (type == "Key")
		{
			profile.key += number;
			profile.SaveItem();
		}
		else
		{
			// Unknown types log an error and return before any effect is shown.
			Debug.LogError("Invalid item type: " + type);
			return;
		}

		//Add a pick up effect
		GameObject pickUp = GameObjectPool.GetInstance().Borrow("PickUp");
		if (pickUp == null)
			pickUp = Instantiate(ResAndObj.pickUp) as GameObject;
		pickUp.name = "PickUp" + pickUpCounter;
		pickUp.transform.parent = ResAndObj.pickUps;
		// Depth is staggered as with items, wrapping every 100 pick-ups.
		pickUp.transform.localPosition = new Vector3(position.x, position.y, (pickUpCounter % 100) * -0.01f);
		GameObject item = pickUp.transform.FindChild("Item").gameObject;
		item.GetComponent<tk2dSprite>().SetSprite(ResAndObj.battleUICollection, type);
		pickUp.GetComponentInChildren<NumberShower>().Show(number);
		//Fade out gradually
		pickUp.GetComponent<PickUpController>().StartCoroutine("ToFadeOutDestroy");
		//Recycle the oldest pick up effect
		if (pickUpObjects == null)
			pickUpObjects = new Queue<GameObject>();
		else if (pickUpObjects.Count > 50)
		{
			// With more than 50 effects queued, the oldest is stopped mid-fade, its alpha and
			// renderers are restored so it looks whole when reused, and it is returned to the
			// pool.
			GameObject delObject = pickUpObjects.Dequeue();
			delObject.GetComponent<PickUpController>().StopCoroutine("ToFadeOutDestroy");
			Color color = delObject.GetComponent<tk2dSprite>().color;
			color.a = 1f;
			foreach (tk2dSprite sprite in delObject.GetComponentsInChildren<tk2dSprite>())
				sprite.color = color;
			foreach (MeshRenderer renderer in delObject.GetComponentsInChildren<MeshRenderer>())
				renderer.enabled = true;
			GameObjectPool.GetInstance().Return("PickUp", delObject);
		}
		// Every effect is queued, including ones that finish their fade on their own.
		pickUpObjects.Enqueue(pickUp);
		pickUpCounter++;
		
		//Update buic
		if (type == "PickUpGold")
			OnGoldChanged();
		else if (type == "Clock")
			buic.ResetTopTime();
		//Play sound
		else
			ac.PlaySound(ResAndObj.audioPickUp);
	}

	public void AddBomb(Integer2 grid, Integer2 across)
	{
		// Each bomb goes off 60 steps later in FixedUpdate; grid and across give its starting cell
		// and span.
		bombCounters.Add(60);
		bombGrids.Add(grid);
		bombAcrosses.Add(across);
	}

	public void BuriedLandmine(Integer2 newGrid)
	{
		// Marks the cell BePlanted; IfStepLandmine sets it back to Land when the mine goes off.
		map.SetGridType(newGrid, (int)Map.GridType.BePlanted);
		if (landmines == null)
			landmines = new List<Landmine>();
		GameObject landmine = Instantiate(ResAndObj.landmine) as GameObject;
		landmine.name = "Landmine";
		landmine.transform.parent = ResAndObj.backMapLayer;
		landmine.transform.localPosition = Map.GetPositionByGrid(newGrid);
		landmines.Add(new Landmine() {grid = newGrid, gameObject = landmine});

		profile.landmine--;
	}

	public bool IfStepLandmine(Integer2 grid)
	{
		if (landmines != null)
		{
            for (int i = 0; i < landmines.Count; i++)
			{
				// Only the first mine on the grid is triggered, and the method returns true. Its
				// GameObject stays until the explosion animation completes.
				if (grid.Equals(landmines[i].grid))
				{
					map.SetGridType(grid, (int)Map.GridType.Land);
					GameObject landmine = landmines[i].gameObject;
					landmines.RemoveAt(i);
					tk2dSpriteAnimator landmineAnimator = landmine.GetComponent<tk2dSpriteAnimator>();
					landmineAnimator.Play();
					// The delegate captures this landmine, so each explosion destroys its own
					// object.
					landmineAnimator.AnimationCompleted = delegate (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
					{
						Destroy(landmine);
					};
					return true;
				}
			}
		}
		return false;
	}

	public void ThunderAttack()
	{
		//Skill animation
		thunderCount = 0;
		GameObject thunder = Instantiate(ResAndObj.thunder) as GameObject;
		thunder.transform.parent = ResAndObj.frontEffectLayer;
		thunder.transform.localPosition = new Vector3(768, 512, 0);
		for (int i = 0; i < thunder.transform.childCount; i++)
		{
			tk2dSpriteAnimator animator = thunder.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
			// Child i of n starts 1 - i/n into its clip; with 4 children they start at 1, 0.75,
			// 0.5 and 0.25.
			animator.PlayFrom(1f * (1f - (float)i / thunder.transform.childCount));
			animator.AnimationCompleted = delegate (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
			{
				// The effect is destroyed once childCount - 1 callbacks have fired.
				if (++thunderCount >= thunder.transform.childCount - 1)
					Destroy(thunder);
			};
		}
		//Skill effect
		for (int i = enemys.Count - 1; i >= 0; i--)
			if (!enemys[i].IsElite())
				enemys[i].Die();

		//Profile
		profile.thunder--;
		// Every non-elite enemy has been killed by the backward loop above, and elite enemies are
		// spared; the profile thunder count is then spent and saved.
		profile.SaveItem();

        //Rabbit speak
        StartRabbitSpeak(4);

		//Play sound
		ac.PlaySound(ResAndObj.audioTowers["Battery"]);
	}

	public void FreezeAttack()
	{
		//Skill animation
		freezeCount = 0;
		GameObject freeze = Instantiate(ResAndObj.freeze) as GameObject;
		freeze.transform.parent = ResAndObj.frontEffectLayer;
		freeze.transform.localPosition = new Vector3(768, 512, 0);
		for (int i = 0; i < freeze.transform.childCount; i++)
		{
			tk2dSpriteAnimator animator = freeze.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
			// Same staggering as the thunder, over half the span: 0.5 times (1 - i/n).
			animator.PlayFrom(0.5f * (1f - (float)i / freeze.transform.childCount));
			animator.AnimationCompleted = delegate (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
			{
				if (++freezeCount >= freeze.transform.childCount - 1)
					Destroy(freeze);
			};
		}
		//Skill effect
		foreach (Enemy e in enemys)
		{
			Buff buff = new Buff((int)GameEntity.BuffType.Freeze, 400, 100);
			// A Frost effect is created and the buff added only when UpdateBuff returns false.
			bool isDuplicated = e.UpdateBuff(buff);
			if (!isDuplicated)
			{
				GameObject effect = GameEntity.GenerateEffect("Frost", e.GetPosition(), e.GetSize(), true, e);
				effect.name += " (" + e.GetName() + ")";
				Vector3 offset = new Vector3(0, -50, 0);
				// The effect follows the enemy, 50 units below its position.
				effect.GetComponent<FollowEntity>().offset = offset;
				effect.transform.Translate(offset);
				buff.SetEffect(effect);
				e.AddBuff(buff);
			}
		}

		//Profile item
		profile.freeze--;
		profile.SaveItem();

        //Rabbit speak
        StartRabbitSpeak(4);

		//Play sound
		ac.PlaySound(ResAndObj.audioTowers["Sprinkler"]);
	}

	public void ShacklesAttack()
	{
		//Skill animation
		shacklesCount = 0;
		GameObject shackles = Instantiate(ResAndObj.shackles) as GameObject;
		shackles.transform.parent = ResAndObj.frontEffectLayer;
		shackles.transform.localPosition = new Vector3(768, 512, 0);
		for (int i = 0; i < shackles.transform.childCount; i++)
		{
			tk2dSpriteAnimator animator = shackles.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
			// Children start at random offsets instead of staggered ones.
			animator.PlayFrom(1f * Random.value);
			animator.AnimationCompleted = delegate (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
			{
				if (++shacklesCount >= shackles.transform.childCount - 1)
					Destroy(shackles);
			};
		}
		//Skill effect
		foreach (Enemy e in enemys)
		{
			// Uses the Freeze buff type with arguments 800 and 50, shown with a MudSlow effect.
			Buff buff = new Buff((int)GameEntity.BuffType.Freeze, 800, 50);
			bool isDuplicated = e.UpdateBuff(buff);
			if (!isDuplicated)
			{
				GameObject effect = GameEntity.GenerateEffect("MudSlow", e.GetPosition(), e.GetSize(), true, e);
				effect.name += " (" + e.GetName() + ")";
				Vector3 offset = new Vector3(0, -50, 0);
				effect.GetComponent<FollowEntity>().offset = offset;
				effect.transform.Translate(offset);
				buff.SetEffect(effect);
				e.AddBuff(buff);
			}
		}
		//Profile item
		profile.shackles--;
		profile.SaveItem();
        //Rabbit speak
        StartRabbitSpeak(4);
		//Play sound
		ac.PlaySound(ResAndObj.audioTowers["Slime"]);
	}

	public void SuperAttack()
	{
		//Skill effect
		foreach (Tower t in towers)
		{
			// Every tower gets a Super buff with a follow effect 50 units above it, plus a
			// Freeze-type buff with no effect.
			Buff buff = new Buff((int)GameEntity.BuffType.Super, 600, 50);
			bool isDuplicated = t.UpdateBuff(buff);
			if (!isDuplicated)
			{
				GameObject effect = GameEntity.GenerateEffect("Super", t.GetPosition(), t.GetSize(), true, t);
				effect.name += " (" + t.GetName() + ")";
				Vector3 offset = new Vector3(0, 50, 0);
				effect.GetComponent<FollowEntity>().offset = offset;
				effect.transform.Translate(offset);
				buff.SetEffect(effect);
				t.AddBuff(buff);
			}
			//Update cool-down buff
			buff = new Buff((int)GameEntity.BuffType.Freeze, 600, 50);
			isDuplicated = t.UpdateBuff(buff);
			if (!isDuplicated)
				t.AddBuff(buff);
		}

		//Profile item
		profile.super--;
		profile.SaveItem();

        //Rabbit speak
        StartRabbitSpeak(4);

		//Play sound
		ac.PlaySound(ResAndObj.audioTowers["RedBull"]);
		// Both sounds are played together.
		ac.PlaySound(ResAndObj.audioTowers["Battery"]);
	}

    public void Revive()
    {
        // Restores 10 lives and plays the thunder clear of non-elite enemies, but spends no
        // profile item; gamePlaying is not changed here.
        lives = 10;

        thunderCount = 0;
        GameObject thunder = Instantiate(ResAndObj.thunder) as GameObject;
        thunder.transform.parent = ResAndObj.frontEffectLayer;
        thunder.transform.localPosition = new Vector3(768, 512, 0);
        for (int i = 0; i < thunder.transform.childCount; i++)
        {
            tk2dSpriteAnimator animator = thunder.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
            animator.PlayFrom(1f * (1f - (float)i / thunder.transform.childCount));
            animator.AnimationCompleted = delegate (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
            {
                if (++thunderCount >= thunder.transform.childCount - 1)
                    Destroy(thunder);
            };
        }
        for (int i = enemys.Count - 1; i >= 0; i--)
            if (!enemys[i].IsElite())
                enemys[i].Die();

        buic.ResetTopLife();

        //Play sound
        ac.PlaySound(ResAndObj.audioTowers["Battery"]);
    }

	/// <summary>
	/// type selects a category in rabbitSpeakString: 0 at a random wave start, 1 or 2 on an escape,
	/// 3 when a wave is cleared, and 4 after a skill.
	/// </summary>
	public void StartRabbitSpeak(int type)
	{
		//Not speak under minute mode
		if (mode == 2)
			return;
		if (rabbitSpeak == null)
		{
			rabbitSpeak = Instantiate(ResAndObj.speak) as GameObject;
			rabbitSpeak.name = "RabbitSpeak";
			rabbitSpeak.transform.parent = ResAndObj.speaks;
			Integer2 rabbitGrid = map.GetRabbitGrid();
            Vector3 initPosition = Map.GetPositionByGrid(rabbitGrid);
			Vector3 textPosition = new Vector3(0, 0, 0);
			Vector3 triangleRotation = new Vector3(0, 0, 0);
			// The bubble sits 200 units from the rabbit: to the right when its grid x is below 9,
			// above when its grid y is below 5. The text and pointer are flipped to match.
			if (rabbitGrid.x < 9)
			{
                initPosition.x += 200;
				triangleRotation.y = 180;
			}
			else
				initPosition.x -= 200;
			if (rabbitGrid.y < 5)
			{
                initPosition.y += 200;
				textPosition.y = -40;
			}
			else
			{
                initPosition.y -= 200;
				textPosition.y = 40;
				triangleRotation.x = 180;
			}
			rabbitSpeak.transform.localPosition = initPosition;
			rabbitSpeak.transform.FindChild("Bubble").localPosition = textPosition;
			rabbitSpeak.transform.FindChild("Bubble").localRotation = Quaternion.Euler(triangleRotation);
		}
		else
		{
			// A reused bubble is shown again, and its hide timer is restarted below.
			rabbitSpeak.SetActive(true);
			//Stop overtiming
			StopCoroutine("OverRabbitSpeak");
		}
		//Change text
		tk2dTextMesh text = rabbitSpeak.GetComponentInChildren<tk2dTextMesh>();
		// Random.Range with int bounds excludes the upper bound, so any line in the category can
		// be chosen.
		text.text = rabbitSpeakString[type][Random.Range(0, rabbitSpeakString[type].Length)];
		text.Commit();

		StartCoroutine("OverRabbitSpeak");
	}

	private IEnumerator OverRabbitSpeak()
	{
		//RabbitSpeak show
		for (int i = 0; i < 250; i++)
			yield return 0;

		// Hides the bubble after 250 frames; StartRabbitSpeak restarts this timer on each call.
		rabbitSpeak.SetActive(false);
	}

	public bool IsRabbitSpeaking()
	{
		return (rabbitSpeak != null) && (rabbitSpeak.activeSelf);
	}

	/** 
	 * Get mode 
	 */
	public int GetMode()
	{
		return mode;
	}
	/** 
	 * Get mode string
	 */
	public string GetModeStr()
	{
		return modeStr;
	}
	/** 
	 * Get stage type
	 */
	public string GetStage()
	{
		return stage;
	}
	/** 
	 * Get stage number
	 */
	public int GetStageNumber()
	{
		// Returns -1 for an unknown stage; callers use the result to index profile arrays.
		int stageNumber = -1;
		if (stage == "Rainforest")
			stageNumber = 0;
		else if (stage == "Snowfield")
			stageNumber = 1;
		else if (stage == "Volcano")
			stageNumber = 2;
        else if (stage == "Desert")
            stageNumber = 3;
        else if (stage == "Seabed")
            stageNumber = 4;
        else if (stage == "Swamp")
            stageNumber = 5;
		else
			Debug.LogError("Invalid stage: " + stage);
		return stageNumber;
	}
	/** 
	 * Get level 
	 */
	public int GetLevel()
	{
		return level;
	}
	/** 
	 * Get level string
	 */
	public string GetLevelStr()
	{
		return levelStr;
	}
	/** 
	 * Get selected towers 
	 */
	public string[] GetSelectedTowers()
	{
		return selectedTowers;
	}
	/** 
	 * Set game speed 
	 */
	public void SetGameSpeed(float speed)
	{
		// Only 0.5, 1, 2 and 4 are accepted. Time.timeScale also makes FixedUpdate run more often
		// in real time, so every step counter here runs faster at higher speeds.
		if (speed == 0.5f || speed == 1f || speed == 2f || speed == 4f)
		{
			this.gameSpeed = speed;
			Time.timeScale = speed;
		}
		else
			Debug.LogError("Invalid game speed: " + speed);
	}

	public float GetGameSpeed()
	{
		return gameSpeed;
	}

	/** 
	 * Get time left 
	 */
	public int GetTimeLeft()
	{
		return timeLeft;
	}
	/** 
	 * Get time limit 
	 */
	public int GetTimeLimit()
	{
		return timeLimit;
	}
	/** 
	 * Get current lock on entity 
	 */
	public DamageableEntity GetLockOn()
	{
		return lockOn;
	}

	/** 
	 * Get wave 
	 */
	public int GetWave()
	{
	    return wave;
	}

	/** 
	 * Get wave number
	 */
	public int GetWaveNumber()
	{
		return waveNumber;
	}

	/** 
	 * Is in guide mode 
	 */
	public bool IsGuideMode()
	{
		return guideMode;
	}

	/** 
	 * Set guide mode 
	 */
	public void SetGuideMode(bool on)
	{
		guideMode = on;
	}

	/** 
	 * Is in flash mode 
	 */
	public bool IsFlashMode()
	{
		return flashMode;
	}

	/** 
	 * End flash mode 
	 */
	public void EndFlashMode()
	{
		// Ends flash mode and removes the swipe object; a later SetFlash creates a new one.
		flashMode = false;
		Destroy(flash);
	}
		
	/** 
	 * Is cult complete 
	 */
	public bool IsCultComplete()
	{
		return cultComplete;
	}

	/** 
	 * Set flash 
	 */
	public void SetFlash(Vector2 start, Vector2 end)
	{
		if (flash == null)
		{
			flash = Instantiate(ResAndObj.flash) as GameObject;
			flash.name = "Flash";
			flash.transform.parent = ResAndObj.flashes;
        }

		flash.SetActive(true);
        
		// Length of the swipe. From (0,0) to (30,40) it is 50, centred at (15,20), drawn 20 units
		// thick and rotated to the angle between the two points.
		float flashLength = Mathf.Pow(Mathf.Pow(end.x - start.x, 2) + Mathf.Pow(end.y - start.y, 2), 0.5f);
		flash.transform.localPosition = new Vector3((start.x + end.x) / 2, (start.y + end.y) / 2, 0);
		flash.transform.localScale = new Vector3(flashLength, 20, 1);
		flash.transform.localRotation = Quaternion.Euler(0f, 0f, ToolSet.AngleOfPoints2D(end, start));
	}

	/** 
	 * Set flash disable then change the route 
	 */
	public void EndFlash(Vector2 start, Vector2 end)
	{
		if (flash == null)
			return;

		flash.SetActive(false);

		// One trigger segment is reused for every swipe; FixedUpdate tests it against the boss on
		// the next step and disables it.
		if (flashTrigger == null)
			flashTrigger = new SegmentTrigger(start, end);
        else
        {
            flashTrigger.SetEnable(true);
            flashTrigger.SetPosition(start);
            flashTrigger.SetEnd(end);
        }
	}

	/** 
	 * Remove gameObject from item objects 
	 */
	public void RemoveItemObject(GameObject gameObject)
	{
		itemObjects.Remove(gameObject);
	}

	private void OnGoldChanged()
	{
		//Show or hide towers upgrade
		foreach (Tower t in towers)
		{
			// Towers below level 3 show the hint when gold covers the next level's price; a level
			// 2 tower with 150 gold and a Level3 price of 200 shows no hint.
			if (t.GetLevel() < 3) {
				int upgradePrice = DataDictionary.GetInstance().GetInt(towerXml, "Price", "Level" + (t.GetLevel() + 1), t.GetEntityType());
				t.ShowUpgradeHint(gold >= upgradePrice);
			}
			else
				t.ShowUpgradeHint(false);
		}
		//Refresh buic
		buic.OnGoldChanged();
	}
		
	/** 
	 * Init data files into dictionary
	 */
	private void InitData()
	{
		// The results of the GetInt, GetChar and GetList calls below are discarded; the calls are
		// made to load entries into DataDictionary before play.
		DataDictionary dd = DataDictionary.GetInstance();
		//Init towers
		List<string> towerNames = dd.GetList(towerXml);
		foreach (string towerName in towerNames)
		{
			//Init level 0, 1, 2
			for (int i = 0; i < 3; i++)
				Tower.LoadData(towerName, i);
		}
        //Init bullets
        List<string> bulletNames = dd.GetList(bulletXml);
        foreach (string bulletName in bulletNames)
        {
            //Init level 0, 1, 2
            for (int i = 0; i < 3; i++)
                Bullet.LoadData(bulletName, i);
        }

		//Init enemy production and hit point
		//While theme and challenge mode
		if (mode == 0 || mode == 1)
		{
			// Theme and challenge modes preload seven enemy types, including S.
			char[] enemyTypes = {
				'A', 'B', 'C', 'D', 'E', 'F', 'S'
			};
			//Load all enemy data
			foreach (char anEnemyType in enemyTypes)
				Enemy.LoadData(anEnemyType, stage);
			//Calculate enemy numbers
			int enemyNumber = Mathf.CeilToInt(enemyScopeStart + (waveNumber - 1) * enemyScopeIncrement);
			// Scopes 0 through enemyNumber inclusive are read from the Theme branch in both theme
			// and challenge modes. Start 0, increment 2 and 20 waves give 38, so 39 scopes are
			// loaded.
			for (int i = 0; i <= enemyNumber; i++)
			{
				List<string> groups = dd.GetList(enemyComboXml, "Groups", "Scope" + i, "Theme");
				foreach (string group in groups)
				{
					dd.GetInt(enemyComboXml, "Number", group, "Groups", "Scope" + i, "Theme");
					dd.GetChar(enemyComboXml, "Classification", group, "Groups", "Scope" + i, "Theme");
				}
				foreach (char anEnemyType in enemyTypes)
					dd.GetInt(enemyComboXml, anEnemyType.ToString(), "HitPoint", "Scope" + i, "Theme");
			}
		}
		//While minute mode
		else if (mode == 2)
		{
			// Minute mode preloads twelve enemy types, and only this level's groups.
			char[] enemyTypes = {
				'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L'
			};
			//Load hit point of all enemy type
			foreach (char anEnemyType in enemyTypes)
			{
				Enemy.LoadData(anEnemyType, stage);
				dd.GetInt(enemyXml, "HitPoint", anEnemyType.ToString(), stage, "Minute");
			}
			//Load a level production for minute mode
			List<string> groups = dd.GetList(enemyComboXml, "Level" + level, stage, "Minute");
			foreach (string group in groups)
			{
				dd.GetChar(enemyComboXml, "Classification", group, "Level" + level, stage, "Minute");
				dd.GetInt(enemyComboXml, "Number", group, "Level" + level, stage, "Minute");
			}
		}
		else
		{
			Debug.LogError("Invalid game mode: " + mode);
			return;
		}
	}
}
