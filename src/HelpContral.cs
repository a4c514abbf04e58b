/*
 * Runs a help screen with four tabs chosen by about_state (0 levels, 1 towers, 2 enemies, 3 about
 * us). Each tab switch turns the matching panel GameObjects on and off and recolours the tab
 * titles. Every frame, touch swipes and mouse drags page through the level pages (1–4) or tower
 * pages (1–5) by tweening a scroll Transform in 960-unit steps, and Escape leaves the screen.
 * Opening the tower tab, or picking a tower with lookptinfo, reads that tower's Level0 stats from
 * the TowerData and BulletData readers, sets up a looping attack demo that FixedUpdate advances
 * through UpdateDemo, and fills four clipped stat bars. The enemy tab caches its demo objects in
 * show_rabit, and the On...Clicked methods then run one looping coroutine at a time that walks a
 * demo enemy and plays an effect on it; show_pt and show_rabit must run before the code that uses
 * the references they fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 说明界面帮助控制类脚本
/// </summary>
public class HelpContral : MonoBehaviour {
	
	//界面状态
	public static HelpContral helpinstance;
	/// <summary>
	/// Panels for each tab; the show_* methods keep exactly one of gl_obj, weapon_obj, rabit_obj
	/// and us_obj active, with bluebg_obj shown only on the levels and about-us tabs.
	/// </summary>
	public GameObject gl_obj;
	public GameObject rabit_obj;
	public GameObject weapon_obj;
	public GameObject us_obj;
	public GameObject bluebg_obj;
	/// <summary>
	/// Tower-page arrow buttons; they are hidden at the ends of the 1–5 page range and shown again
	/// when paging moves away from an end.
	/// </summary>
	public GameObject left_obj;
	public GameObject right_obj;
	
	/// <summary>
	/// 当前描述的什么对象。0为关卡，1为武器，2为怪物，3为我们
	/// </summary>
	private int about_state = 0;
	
	/// <summary>
	/// 游戏说明界面ScrollView
	/// </summary>
	public Transform tramform_glpage;
	/// <summary>
	/// Scroll containers for the tower pages and the level pages; page n is reached by tweening to
	/// local x = 960 - 960 * n, so page 1 sits at 0 and page 3 at -1920.
	/// </summary>
	public Transform tramform_ptpage;

	/// <summary>
	/// 关卡页
	/// </summary>
	private int gl_page = 1;

	/// <summary>
	/// 炮塔页
	/// </summary>
	private int pt_page = 1;
	
	/// <summary>
	/// 设置关卡界面页数显示
	/// </summary>
	public tk2dTextMesh textmesh_gl;
	
	/// <summary>
	/// 定义当前页用什么颜色写页名
	/// </summary>
	public GameObject TextTitle;

	/// <summary>
	/// demo敌兔
	/// </summary>
	private GameObject demoEnemy;

	/// <summary>
	/// demo炸弹
	/// </summary>
	private GameObject demoExplosion;

	/// <summary>
	/// demo地雷
	/// </summary>
	private GameObject demoLandmine;

	/// <summary>
	/// demo烟雾
	/// </summary>
	private GameObject demoSmoke;

	/// <summary>
	/// demo冰弹
	/// </summary>
	private GameObject demoFrost;

	/// <summary>
	/// demo泥潭
	/// </summary>
	private GameObject demoMudSlow;

	/// <summary>
	/// demo闪电
	/// </summary>
	private GameObject[] demoThunder;

	/// <summary>
	/// demo冰冻
	/// </summary>
	private GameObject[] demoFreeze;

	/// <summary>
	/// demo枷锁
	/// </summary>
	private GameObject[] demoShackles;

	/// <summary>
	/// demo李子攻击塔
	/// </summary>
	private GameObject demoSuperTower;

	/// <summary>
	/// demo李子攻击特效
	/// </summary>
	private GameObject demoSuperAttackEffect;

	/// <summary>
	/// demo李子大招
	/// </summary>
	private GameObject demoSuper;

	/// <summary>
	/// demo敌兔初始位置
	/// </summary>
	private Vector3 demoEnemyOffset;

	/// <summary>
	/// demo炮塔的类型
	/// </summary>
	private string towerType;

	/// <summary>
	/// demo子弹的类型
	/// </summary>
	private string bulletType;

	/// <summary>
	/// demo炮塔
	/// </summary>
	private GameObject demoTower;

	/// <summary>
	/// demo子弹
	/// </summary>
	private GameObject[] demoBullets;

	/// <summary>
	/// demo攻击效果
	/// </summary>
	private GameObject demoAttackEffect;

	/// <summary>
	/// 是否有子弹
	/// </summary>
	private bool demoIsBullet;

	/// <summary>
	/// 是否为辅助塔
	/// </summary>
	private bool demoIsAssist;

	/// <summary>
	/// 攻速
	/// </summary>
	private int demoAttackSpeed;

	/// <summary>
	/// 范围
	/// </summary>
	private float demoRange;

	/// <summary>
	/// 攻击
	/// </summary>
	private int demoDamage;

	/// <summary>
	/// 价格
	/// </summary>
	private int demoPrice;

	/// <summary>
	/// 子弹速度
	/// </summary>
	private int demoBulletSpeed;

	/// <summary>
	/// 子弹转动角度
	/// </summary>
	private float demoBulletRotation;

	/// <summary>
	/// 子弹动画开关
	/// </summary>
	private bool demoBulletAnimation;

	/// <summary>
	/// 冷却计数
	/// </summary>
	private int demoCooldown;

	/// <summary>
	/// 最大攻速
	/// </summary>
	private float maxAttackSpeed;

	/// <summary>
	/// 最大范围
	/// </summary>
	private float maxRange;

	/// <summary>
	/// 最大攻击
	/// </summary>
	private float maxDamage;

	/// <summary>
	/// 最大价格
	/// </summary>
	private float maxPrice;

	/// <summary>
	/// tower数据
	/// </summary>
	private XmlReader towerData;
	 
	/// <summary>
	/// bullet数据
	/// </summary>
	private XmlReader bulletData;
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Start()
	{
		// Static handle to the most recently started instance, so other scripts can reach this
		// screen.
		helpinstance = this;

		// Both readers are loaded once here and queried on every tower selection, so Start must
		// have run before show_pt or lookptinfo.
		towerData = XmlReader.ReadFrom("TowerData");
		bulletData = XmlReader.ReadFrom("BulletData");

		// Default tower, so opening the tower tab before any tower is picked still has data to
		// show.
		towerType = "Eggplant";
		// Fixed denominators for the four stat bars. For example, an AttackSpeed of 20 fills the
		// speed bar to 20 / 40 = 0.5, and a Price of 110 fills the price bar to 110 / 220 = 0.5.
		maxAttackSpeed = 40;
		maxRange = 2.5f;
		maxDamage = 60;
		maxPrice = 220;
	}
	
	/// <summary>
	/// 帧更新
	/// </summary>
	void Update()
	{
		// Both input paths are polled every frame, so on a device with touch and mouse either one
		// can turn the page.
		MobileInput();
		DesktopInput();

		// 用ESC退出游戏
		if (Input.GetKey(KeyCode.Escape))
		{

			// GetKey is true on every frame the key is held, and OutHelp destroys this object and
			// hands control back through UIMidlt.
			OutHelp();
		}
	}
	
	/// <summary>
	/// 时钟更新
	/// </summary>
	void FixedUpdate()
	{
		// The tower demo only advances while the tower tab is showing. Because it runs in
		// FixedUpdate, demoCooldown counts fixed time steps, not rendered frames.
		if (about_state == 1)
		{
			UpdateDemo();
		}
	}

	#region 界面切换交互
	
	/// <summary>
	/// 设置界面标题
	/// </summary>
	private void DefineTitleColor()
	{
		// Gathers every tk2dSprite under the title root and restyles each one by its object name.
		tk2dSprite[] tk2dsprites = TextTitle.GetComponentsInChildren<tk2dSprite>();

		Array.ForEach(tk2dsprites, delegate(tk2dSprite tk2dsprite) {

			switch (tk2dsprite.name)
			{
				case "title1":

					// For each tab index k, the sprite "title(k+1)" gets "blue_3" when that tab is
					// selected and "blue_4" otherwise, and "titlename(k+1)" switches between its
					// "...1" (selected) and "...2" (unselected) variants. Sprites with other names
					// are left unchanged.
					if (about_state == 0)
						tk2dsprite.SetSprite("blue_3");
					else
						tk2dsprite.SetSprite("blue_4");

					break;
				case "title2":

					if (about_state == 1)
						tk2dsprite.SetSprite("blue_3");
					else
						tk2dsprite.SetSprite("blue_4");

					break;
				case "title3":

					if (about_state == 2)
						tk2dsprite.SetSprite("blue_3");
					else
						tk2dsprite.SetSprite("blue_4");

					break;
				case "title4":

					if (about_state == 3)
						tk2dsprite.SetSprite("blue_3");
					else
						tk2dsprite.SetSprite("blue_4");

					break;
				case "titlename1":

					if (about_state == 0)
						tk2dsprite.SetSprite("aboutgl1");
					else 
						tk2dsprite.SetSprite("aboutgl2");

					break;

				case "titlename2":

					if (about_state == 1)
						tk2dsprite.SetSprite("aboutpt1");
					else 
						tk2dsprite.SetSprite("aboutpt2");

					break;

				case "titlename3":

					if (about_state == 2)
						tk2dsprite.SetSprite("aboutrabit1");
					else
						tk2dsprite.SetSprite("aboutrabit2");

					break;

				case "titlename4":

					if (about_state == 3)
						tk2dsprite.SetSprite("aboutus1");
					else
						tk2dsprite.SetSprite("aboutus2");

					break;
			}
		});
	}

	/// <summary>
	/// 关卡说明按钮
	/// </summary>
	public void show_gl()
	{
		// Panels and titles are only rewritten when the tab actually changes, so pressing the
		// current tab's button again does nothing.
		if (about_state != 0)
		{
			about_state = 0;
			//设置标题颜色
			DefineTitleColor();

			//页面显示状态
			bluebg_obj.SetActive(true);
			rabit_obj.SetActive(false);
			weapon_obj.SetActive(false);
			us_obj.SetActive(false);
			gl_obj.SetActive(true);
		}	
	}
	
	/// <summary>
	/// 炮塔说明按钮
	/// </summary>
	public void show_pt()
	{
		// Only the panel switch is guarded. The demo setup below runs on every call, which
		// restarts the demo for the current towerType even when the tab was already open.
		if (about_state != 1)
		{
			about_state = 1;//1是炮塔
			//设置标题颜色
			DefineTitleColor();

			//页面显示状态
			bluebg_obj.SetActive(false);
			rabit_obj.SetActive(false);
			gl_obj.SetActive(false);
			us_obj.SetActive(false);
			weapon_obj.SetActive(true);
		}

		// 界面DEMO初始化
		if (demoTower == null)
		{
			// Demo objects are looked up by hierarchy path once and then cached, so they must
			// exist and be active in the scene the first time this runs.
			demoTower = GameObject.Find("Demos/Tower");
		}

		if (demoBullets == null)
		{
			// Bullet i always travels at i * 45 degrees in UpdateDemo, so the array index also
			// fixes the direction: 0 is +x, 2 is +y, 4 is -x.
			demoBullets = new GameObject[8];
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i] = GameObject.Find("Demos/Bullets/Bullet" + i);
			}
		}

		if (demoAttackEffect == null)
		{
			demoAttackEffect = GameObject.Find("Demos/AttackEffect");
		}

		// 炮塔属性获取
		demoIsBullet = towerData.IsNodeExist("Bullet", towerType);
		demoIsAssist = towerData.IsNodeExist("Assist", towerType);
		demoAttackSpeed = towerData.ReadInt("AttackSpeed", "Level0", towerType);
		// Range is stored scaled by 100, so a stored 150 becomes 1.5 and fills 1.5 / 2.5 = 0.6 of
		// the range bar.
		demoRange = towerData.ReadFloat("Range", "Level0", towerType) / 100f;
		demoPrice = towerData.ReadInt("Price", "Level0", towerType);
		// Clears any completion handler from the previously shown tower, so an old "hide when
		// finished" callback cannot hide an effect that should loop, such as Generator's.
		demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = null;

		// The branches are tried in order: bullet towers, assist towers, Generator, then every
		// other area-attack tower. A tower with both Bullet and Assist nodes is therefore treated
		// as a bullet tower.
		if (demoIsBullet)
		{
			// Octopus fires all eight bullets, one every 45 degrees.
			if (towerType == "Octopus")
			{
				for (int i = 0; i < 8; i++)
				{
					demoBullets[i].SetActive(true);
				}
			}
			else if (towerType == "BoomerangLauncher")
			{
				// BoomerangLauncher ends up with bullets 0 and 4 active, which fly in opposite
				// directions along x.
				demoBullets[0].SetActive(true);
				demoBullets[4].SetActive(true);
				for (int i = 1; i < 8; i++)
				{
					demoBullets[i].SetActive(i == 4);
				}
			}
			else
			{
				// Every other bullet tower fires only bullet 0, straight along +x.
				demoBullets[0].SetActive(true);
				for (int i = 1; i < 8; i++)
				{
					demoBullets[i].SetActive(false);
				}
			}

			demoAttackEffect.SetActive(false);
			// The bullet's own type name comes from the tower data. Damage and speed are then read
			// from BulletData under that type, not under the tower.
			bulletType = towerData.ReadString("Type", "Bullet", towerType);
			demoDamage = bulletData.ReadInt("Damage", "Level0", bulletType);
			demoBulletSpeed = bulletData.ReadInt("Speed", "Level0", bulletType);
			// Rotation is optional per bullet type; without the node the bullet does not spin
			// while flying.
			demoBulletRotation = 0f;
			if (bulletData.IsNodeExist("Rotation", bulletType))
			{
				demoBulletRotation = bulletData.ReadFloat("Rotation", bulletType);
			}
			// When the Animation node exists, the bullet plays a clip named after its type;
			// otherwise it shows a still sprite of that name.
			demoBulletAnimation = bulletData.IsNodeExist("Animation", bulletType);

			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			for (int i = 0; i < demoBullets.Length; i++)
			{
				if (demoBullets[i].activeSelf)
				{
					// Only active bullets are configured. The animator is stopped in the
					// still-sprite case so a clip left over from the previous tower cannot
					// overwrite the sprite.
					if (demoBulletAnimation)
					{
						demoBullets[i].GetComponent<tk2dSpriteAnimator>().Play(bulletType);
					}
					else
					{
						demoBullets[i].GetComponent<tk2dSpriteAnimator>().Stop();
						demoBullets[i].GetComponent<tk2dSprite>().SetSprite(bulletType);
					}
					
					// Bullets start at the origin of their parent with no rotation; UpdateDemo
					// sends them back to the origin on every shot.
					demoBullets[i].transform.localPosition = Vector3.zero;
					demoBullets[i].transform.localRotation = Quaternion.identity;
				}
			}
		}
		else if (demoIsAssist)
		{
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			// Assist towers show only an area effect at 1.5x scale on the tower, and their damage
			// is 0, which leaves the damage bar empty.
			demoAttackEffect.SetActive(true);
			demoAttackEffect.transform.localScale = Vector3.one * 1.5f;
			demoAttackEffect.transform.localPosition = Vector3.zero;
			demoDamage = 0;

			// Assist towers play their "Common" clip instead of "Attack", and the effect clip name
			// comes from the Level0 AttackArea Effect node.
			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Common", 0);
			string type = towerData.ReadString("Effect", "AttackArea", "Level0", towerType);
			// The effect hides itself when its clip finishes; UpdateDemo reactivates and replays
			// it on each cooldown.
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(type, 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) {
				demoAttackEffect.SetActive(false);
			};
		}
		else if (towerType == "Generator")
		{
			// Generator's lightning is stretched twice as wide and shifted 64 units along +x. No
			// completion handler is set here, so the first play stays visible until UpdateDemo
			// attaches one that replays it.
			demoAttackEffect.transform.localScale = new Vector3(2f, 1f, 1f);
			demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			demoAttackEffect.SetActive(true);
			// Non-bullet towers take damage from the tower data itself rather than from
			// BulletData.
			demoDamage = towerData.ReadInt("Damage", "Level0", towerType);

			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("Lightning", 0);
		}
		else
		{
			// The AttackArea type chooses how the effect is placed: "Sector" is scaled 2x and
			// pushed 64 units forward, "Elongated" is stretched only along x and pushed forward,
			// and any other type is centred on the tower at 1.5x.
			string type = towerData.ReadString("Type", "AttackArea", "Level0", towerType);
			if (type == "Sector")
			{
				demoAttackEffect.transform.localScale = Vector3.one * 2f;
				demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			}
			else if (type == "Elongated")
			{
				demoAttackEffect.transform.localScale = new Vector3(2f, 1f, 1f);
				demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			}
			else
			{
				demoAttackEffect.transform.localScale = Vector3.one * 1.5f;
				demoAttackEffect.transform.localPosition = Vector3.zero;
			}
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			demoAttackEffect.SetActive(true);
			demoDamage = towerData.ReadInt("Damage", "Level0", towerType);

			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			// The effect clip name is read separately from the area type, so the shape and the
			// animation can vary independently.
			string effectName = towerData.ReadString("Effect", "AttackArea", "Level0", towerType);
			
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(effectName, 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) {
				demoAttackEffect.SetActive(false);
			};
		}
		// Cooldown in fixed steps, using integer division: an AttackSpeed of 40 gives 10000 / 16 =
		// 625, then 625 / 40 = 15 steps. Larger speeds mean shorter waits, and AttackSpeed must be
		// nonzero or the division throws.
		demoCooldown = 10000 / 16 / demoAttackSpeed;
		
		// Each bar's clipTopRight x is the stat divided by its maximum. Values above the maximum
		// give a fraction over 1.
		GameObject.Find("Textword/sd").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoAttackSpeed / maxAttackSpeed, 1f);
		GameObject.Find("Textword/fw").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoRange / maxRange, 1f);
		// demoDamage is an int, but dividing by the float maxDamage keeps the fraction, so a
		// damage of 30 gives 0.5 rather than 0.
		GameObject.Find("Textword/gj").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoDamage / maxDamage, 1f);
		GameObject.Find("Textword/jz").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoPrice / maxPrice, 1f);
	}
	
	/// <summary>
	/// 小强说明按钮
	/// </summary>
	public void show_rabit()
	{
		// Stops whichever enemy demo coroutine is running before the tab is reset; the string form
		// matches the string-started coroutines in the On...Clicked methods.
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");

		if (about_state != 2)
		{
			about_state = 2;
			//设置标题颜色
			DefineTitleColor();

			//页面显示状态
			bluebg_obj.SetActive(false);
			weapon_obj.SetActive(false);
			gl_obj.SetActive(false);
			us_obj.SetActive(false);
			rabit_obj.SetActive(true);
		}
		
		// 界面DEMO初始化
		if (demoEnemy == null)
		{
			// The enemy's start position is captured only on first lookup, and every demo cycle
			// resets the enemy to it. Reading it after the enemy had moved would shift every later
			// run.
			demoEnemy = GameObject.Find("Demos/Enemy");
			demoEnemyOffset = demoEnemy.transform.localPosition;
		}
		if (demoExplosion == null)
		{
			demoExplosion = GameObject.Find("Demos/Explosion");
		}
		if (demoLandmine == null)
		{
			demoLandmine = GameObject.Find("Demos/Landmine");
		}
		if (demoSmoke == null)
		{
			demoSmoke = GameObject.Find("Demos/Smoke");
		}
		if (demoFrost == null)
		{
			demoFrost = GameObject.Find("Demos/Frost");
		}
		if (demoMudSlow == null)
		{
			demoMudSlow = GameObject.Find("Demos/MudSlow");
		}
		if (demoSuperTower == null)
		{
			demoSuperTower = GameObject.Find("Demos/SuperTower");
		}
		if (demoSuperAttackEffect == null)
		{
			demoSuperAttackEffect = GameObject.Find("Demos/SuperAttackEffect");
		}
		if (demoSuper == null)
		{
			demoSuper = GameObject.Find("Demos/Super");
		}
		if (demoThunder == null)
		{
			demoThunder = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i] = GameObject.Find("Demos/Thunder" + i);
			}
		}
		if (demoFreeze == null)
		{
			demoFreeze = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i] = GameObject.Find("Demos/Freeze" + i);
			}
		}
		if (demoShackles == null)
		{
			demoShackles = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i] = GameObject.Find("Demos/Shackles" + i);
			}
		}
		
		// Entering or re-entering the tab hides every demo object, so nothing stays visible until
		// one of the On...Clicked methods starts a demo.
		demoEnemy.SetActive(false);
		demoExplosion.SetActive(false);
		demoLandmine.SetActive(false);
		demoSmoke.SetActive(false);
		demoFrost.SetActive(false);
		demoMudSlow.SetActive(false);
		demoSuperTower.SetActive(false);
		demoSuperAttackEffect.SetActive(false);
		demoSuper.SetActive(false);
		for (int i = 0; i < 5; i++)
		{
			demoThunder[i].SetActive(false);
		}
		for (int i = 0; i < 5; i++)
		{
			demoFreeze[i].SetActive(false);
		}
		for (int i = 0; i < 5; i++)
		{
			demoShackles[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// 我们说明按钮
	/// </summary>
	public void show_us()
	{
		// Same guarded panel switch as the other tabs, with the blue background shown behind the
		// about-us panel.
		if (about_state != 3){
			about_state = 3;
			//设置标题颜色
			DefineTitleColor();

			//页面显示状态
			weapon_obj.SetActive(false);
			gl_obj.SetActive(false);
			rabit_obj.SetActive(false);
			bluebg_obj.SetActive(true);
			us_obj.SetActive(true);
		}	
	}

	/// <summary>
	/// 设置说明界面
	/// </summary>
	public void lookptinfo(string spname)
	{
		//设置对应炮塔编号
		int num = Convert.ToInt32(spname.Substring(spname.IndexOf("_") + 1));
		// spname has the form "<towerType>_<number>". For "Eggplant_2", towerType becomes
		// "Eggplant" and num becomes 2, which selects the "describle_2" and "weanponname_2"
		// sprites below. A name without "_" or with a non-numeric suffix throws.
		towerType = spname.Substring(0, spname.IndexOf("_"));
		// Repeats the demo setup from show_pt for the newly chosen tower. It uses demoTower,
		// demoBullets and demoAttackEffect, so show_pt must have run first to cache them.
		demoIsBullet = towerData.IsNodeExist("Bullet", towerType);
		demoIsAssist = towerData.IsNodeExist("Assist", towerType);
		demoAttackSpeed = towerData.ReadInt("AttackSpeed", "Level0", towerType);
		demoRange = towerData.ReadFloat("Range", "Level0", towerType) / 100f;
		demoPrice = towerData.ReadInt("Price", "Level0", towerType);
		demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = null;
		
		if (demoIsBullet)
		{
			if (towerType == "Octopus")
			{
				for (int i = 0; i < 8; i++)
				{
					demoBullets[i].SetActive(true);
				}
			}
			else if (towerType == "BoomerangLauncher")
			{
				demoBullets[0].SetActive(true);
				demoBullets[4].SetActive(true);
				for (int i = 1; i < 8; i++)
				{
					demoBullets[i].SetActive(i == 4);
				}
			}
			else
			{
				demoBullets[0].SetActive(true);
				for (int i = 1; i < 8; i++)
				{
					demoBullets[i].SetActive(false);
				}
			}
			
			demoAttackEffect.SetActive(false);
			bulletType = towerData.ReadString("Type", "Bullet", towerType);
			demoDamage = bulletData.ReadInt("Damage", "Level0", bulletType);
			demoBulletSpeed = bulletData.ReadInt("Speed", "Level0", bulletType);
			demoBulletRotation = 0f;
			if (bulletData.IsNodeExist("Rotation", bulletType))
			{
				demoBulletRotation = bulletData.ReadFloat("Rotation", bulletType);
			}
			demoBulletAnimation = bulletData.IsNodeExist("Animation", bulletType);
			
			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			for (int i = 0; i < demoBullets.Length; i++)
			{
				if (demoBullets[i].activeSelf)
				{
					if (demoBulletAnimation)
					{
						demoBullets[i].GetComponent<tk2dSpriteAnimator>().Play(bulletType);
					}
					else
					{
						demoBullets[i].GetComponent<tk2dSpriteAnimator>().Stop();
						demoBullets[i].GetComponent<tk2dSprite>().SetSprite(bulletType);
					}
					
					demoBullets[i].transform.localPosition = Vector3.zero;
					demoBullets[i].transform.localRotation = Quaternion.identity;
				}
			}
		}
		else if (demoIsAssist)
		{
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			demoAttackEffect.SetActive(true);
			demoAttackEffect.transform.localScale = Vector3.one * 1.5f;
			demoAttackEffect.transform.localPosition = Vector3.zero;
			demoDamage = 0;
			
			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Common", 0);
			string type = towerData.ReadString("Effect", "AttackArea", "Level0", towerType);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(type, 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) {
				demoAttackEffect.SetActive(false);
			};
		}
		else if (towerType == "Generator")
		{
			demoAttackEffect.transform.localScale = new Vector3(2f, 1f, 1f);
			demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			demoAttackEffect.SetActive(true);
			demoDamage = towerData.ReadInt("Damage", "Level0", towerType);
			
			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("Lightning", 0);
		}
		else
		{
			string type = towerData.ReadString("Type", "AttackArea", "Level0", towerType);
			if (type == "Sector")
			{
				demoAttackEffect.transform.localScale = Vector3.one * 2f;
				demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			}
			else if (type == "Elongated")
			{
				demoAttackEffect.transform.localScale = new Vector3(2f, 1f, 1f);
				demoAttackEffect.transform.localPosition = new Vector3(64f, 0f, 0f);
			}
			else
			{
				demoAttackEffect.transform.localScale = Vector3.one * 1.5f;
				demoAttackEffect.transform.localPosition = Vector3.zero;
			}
			for (int i = 0; i < demoBullets.Length; i++)
			{
				demoBullets[i].SetActive(false);
			}
			demoAttackEffect.SetActive(true);
			demoDamage = towerData.ReadInt("Damage", "Level0", towerType);
			
			demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
			string effectName = towerData.ReadString("Effect", "AttackArea", "Level0", towerType);
			
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(effectName, 0);
			demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) {
				demoAttackEffect.SetActive(false);
			};
		}
		// Resets the shot timer with the new tower's speed so the next shot follows its rate,
		// using the same formula as in show_pt.
		demoCooldown = 10000 / 16 / demoAttackSpeed;
		// Swaps the description text and tower name sprites under "Textword" to the images
		// numbered by the suffix parsed from spname.
		tk2dSprite[] tk2dsprites = GameObject.Find("Textword").GetComponentsInChildren<tk2dSprite>();

		Array.ForEach(tk2dsprites, delegate(tk2dSprite tk2dsprite) {
			switch (tk2dsprite.name)
			{
				case "describle":
					tk2dsprite.SetSprite("describle_" + num);
					break;
				case "whichTowerName":
					tk2dsprite.SetSprite("weanponname_" + num);
					break;
			}
		});

		// The stat bars are recomputed from the new tower's values against the same fixed maxima
		// as in show_pt.
		GameObject.Find("Textword/sd").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoAttackSpeed / maxAttackSpeed, 1f);
		GameObject.Find("Textword/fw").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoRange / maxRange, 1f);
		GameObject.Find("Textword/gj").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoDamage / maxDamage, 1f);
		GameObject.Find("Textword/jz").GetComponent<tk2dClippedSprite>().clipTopRight = new Vector2(demoPrice / maxPrice, 1f);
	}

	/// <summary>
	/// 返回button
	/// </summary>
	public void OutHelp()
	{
		// Unity's Destroy takes effect at the end of the frame, so the BackFromHelp call after it
		// still runs.
		Destroy(this.gameObject);
		UIMidlt.myMidlt.BackFromHelp();
	}

	/// <summary>
	/// 手机输入
	/// </summary>
	private Vector2 m_screenpos = new Vector2();
	private void MobileInput()
	{

		// Only one-finger gestures are read; a touch that ends while other fingers are down is
		// ignored.
		if (Input.touchCount > 0)
		{
			if (Input.touchCount == 1)
			{

				if (Input.touches[0].phase == TouchPhase.Began)
				{
					m_screenpos = Input.touches[0].position;
				}

				// The swipe is judged only when the finger lifts, from the start position stored
				// at Began to the end position.
				if (Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled)
				{
					Vector2 toScreenPos = Input.touches[0].position;
					// Only swipes with more horizontal than vertical travel turn pages; mostly
					// vertical swipes do nothing.
					if (Mathf.Abs(m_screenpos.x - toScreenPos.x) > Mathf.Abs(m_screenpos.y - toScreenPos.y))
					{
						// A finger that moved right (start x smaller than end x) goes back one
						// page, in the same direction as a positive mouse drag in DesktopInput.
						if (m_screenpos.x - toScreenPos.x < 0) //左
						{

							if (about_state == 0)
							{
								// Level pages stop at 1, and the "n/4" label is rebuilt and
								// committed so the text mesh refreshes.
								if (gl_page > 1)
								{
									gl_page--;
									textmesh_gl.text = gl_page.ToString() + "/4";
									textmesh_gl.Commit();
									// A 0.5 second tween moves the level container to x = 960 -
									// 960 * page; stepping from page 3 to page 2 targets -960.
									StartCoroutine(ToolSet.coTweenTransformTo(tramform_glpage, 0.5f, new Vector3(960 - 960 * gl_page, 0, 0), Vector3.one));
								}
							}
							else if (about_state == 1)
							{
								if (pt_page > 1)
								{
									pt_page--;

									// Reaching page 1 hides the left arrow. Any other step back
									// means the last page has been left, so the right arrow is
									// shown.
									if (pt_page == 1)
									{
										left_obj.SetActive(false);
									}
									else
									{
										right_obj.SetActive(true);
									}
									StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
								}
							}
						}
						else if (m_screenpos.x - toScreenPos.x > 0) //右
						{
							// A leftward swipe moves forward, capped at 4 level pages or 5 tower
							// pages; the other tabs ignore swipes.
							if (about_state == 0)
							{
								if (gl_page < 4)
								{
									gl_page++;
									textmesh_gl.text = gl_page.ToString() + "/4";
									textmesh_gl.Commit();
									StartCoroutine(ToolSet.coTweenTransformTo(tramform_glpage, 0.5f, new Vector3(960 - 960 * gl_page, 0, 0), Vector3.one));
								}
							}
							else if (about_state == 1)
							{
								if (pt_page < 5)
								{
									pt_page++;
									// Reaching page 5 hides the right arrow; any other step
									// forward shows the left arrow because the first page has been
									// left.
									if (pt_page == 5)
									{
										right_obj.SetActive(false);
									}
									else
									{
										left_obj.SetActive(true);
									}
									StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 游戏说明界面炮塔说明页面右切换button
	/// </summary>
	public void Pt_pageadd()
	{
		// Same forward step as a leftward swipe, for the on-screen right arrow.
		if (pt_page < 5)
		{
			pt_page++;
			if (pt_page == 5)
			{
				right_obj.SetActive(false);
			}
			else
			{
				left_obj.SetActive(true);
			}
			StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
		}
	}

	/// <summary>
	/// 游戏说明界面炮塔说明页面左切换button
	/// </summary>
	public void Pt_pagemult()
	{
		// Same backward step as a rightward swipe, for the on-screen left arrow.
		if (pt_page > 1)
		{
			pt_page--;
			if (pt_page == 1)
			{
				left_obj.SetActive(false);
			}
			else
			{
				right_obj.SetActive(true);
			}
			StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
		}
	}

	/// <summary>
	/// 电脑输入
	/// </summary>
	private void DesktopInput()
	{
		// Horizontal mouse movement this frame; paging happens only while the left button is held.
		float mouseX = Input.GetAxis("Mouse X");

		if (mouseX != 0 && Input.GetMouseButton(0))
		{
			// Every frame with nonzero movement steps one page, so a single long drag can move
			// through several pages, within the page limits.
			if (mouseX > 0)
			{
				if (about_state == 0)
				{
					if (gl_page > 1)
					{
						gl_page--;
						textmesh_gl.text = gl_page.ToString() + "/4";
						textmesh_gl.Commit();
						StartCoroutine(ToolSet.coTweenTransformTo(tramform_glpage, 0.5f, new Vector3(960 - 960 * gl_page, 0, 0), Vector3.one));
					}
				}
				else if (about_state == 1)
				{
					if (pt_page > 1)
					{
						pt_page--;

						if (pt_page == 1)
						{
							left_obj.SetActive(false);
						}
						else
						{
							right_obj.SetActive(true);
						}
						StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
					}
				}
			}
			else if (mouseX < 0)
			{
				if (about_state == 0)
				{
					if (gl_page < 4)
					{
						gl_page++;
						textmesh_gl.text = gl_page.ToString() + "/4";
						textmesh_gl.Commit();
						StartCoroutine(ToolSet.coTweenTransformTo(tramform_glpage, 0.5f, new Vector3(960 - 960 * gl_page, 0, 0), Vector3.one));
					}
				}
				else if (about_state == 1)
				{
					if (pt_page < 5)
					{
						pt_page++;
						if (pt_page == 5)
						{
							right_obj.SetActive(false);
						}
						else
						{
							left_obj.SetActive(true);
						}
						StartCoroutine(ToolSet.coTweenTransformTo(tramform_ptpage, 0.5f, new Vector3(960 - 960 * pt_page, 0, 0), Vector3.one));
					}
				}
			}
		}
	}

	#endregion

	#region 界面DEMO交互
	
	/// <summary>
	/// 述职炮塔模拟游戏
	/// </summary>
	private void UpdateDemo()
	{
		// When the cooldown runs out, a new shot starts and the timer reloads; otherwise bullets
		// keep flying and the timer counts down by one fixed step.
		if (demoCooldown <= 0)
		{
			if (demoIsBullet)
			{
				// Bullet towers replay their attack clip and send every active bullet back to the
				// origin for the next volley.
				demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
				for (int i = 0; i < 8; i++)
				{
					if (demoBullets[i].activeSelf)
					{
						demoBullets[i].transform.localPosition = Vector3.zero;
					}
				}
			}
			else if (demoIsAssist)
			{
				// Assist towers restart the clip already set on the effect by show_pt or
				// lookptinfo and hide it again when it finishes. Their tower keeps playing its
				// "Common" clip.
				demoAttackEffect.SetActive(true);
				demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
				demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
				{
					demoAttackEffect.SetActive(false);
				};
			}
			else
			{
				demoTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(towerType + "Attack", 0);
				demoAttackEffect.SetActive(true);
				demoAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
				// Generator's lightning is given a handler that plays it again when it finishes,
				// so it loops continuously; other towers' effects hide themselves after one play.
				if (towerType != "Generator")
				{
					demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
					{
						demoAttackEffect.SetActive(false);
					};
				}
				else
				{
					demoAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
					{
						demoAttackEffect.GetComponent<tk2dSpriteAnimator>().Play();
					};
				}
			}
			// Uses the same reload formula as show_pt and lookptinfo, so shots happen every 10000
			// / 16 / AttackSpeed fixed steps.
			demoCooldown = 10000 / 16 / demoAttackSpeed;
		}
		else
		{
			if (demoIsBullet)
			{
					for (int i = 0; i < 8; i++)
					{
					if (demoBullets[i].activeSelf)
						{
							// Moves bullet i by demoBulletSpeed along the angle i * 45 degrees in
							// world space each step. With speed 10, bullet 4 moves (-10, 0) and
							// bullet 2 moves (0, 10).
							demoBullets[i].transform.Translate(
								demoBulletSpeed * Mathf.Cos(45 * i * Mathf.Deg2Rad), 
								demoBulletSpeed * Mathf.Sin(45 * i * Mathf.Deg2Rad), 
								0, Space.World);
							// Applies the per-step spin from the bullet data around the world z
							// axis, so rotation builds up over the bullet's flight.
							demoBullets[i].transform.Rotate(
								0, 0, demoBulletRotation, Space.World);
						}
					}
			}
			demoCooldown--;
		}
	}
	
	/// <summary>
	/// 在小强界面点击雷电炮状态机
	/// </summary>
	private void OnThunderClicked()
	{
		// All five enemy demos are stopped before one starts, so only one coroutine drives the
		// shared demo objects. They are started by name because StopCoroutine(string) only stops
		// coroutines started with the string form.
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");
		StartCoroutine("OnThunderClickedBody");
	}
	
	/// <summary>
	/// Each pass of the outer loop is one 200-frame cycle, and the cycle repeats until the
	/// coroutine is stopped.
	/// </summary>
	private IEnumerator OnThunderClickedBody()
	{
		while (true)
		{
			// Each cycle starts by putting the enemy back at its cached start position with its
			// walk clip playing, and hiding every other demo object.
			demoEnemy.SetActive(true);
			demoEnemy.GetComponent<tk2dSpriteAnimator>().Play();
			demoEnemy.transform.localPosition = demoEnemyOffset;
			demoExplosion.SetActive(false);
			demoLandmine.SetActive(false);
			demoSmoke.SetActive(false);
			demoFrost.SetActive(false);
			demoMudSlow.SetActive(false);
			demoSuperTower.SetActive(false);
			demoSuperAttackEffect.SetActive(false);
			demoSuper.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i].SetActive(false);
			}
			// One iteration per rendered frame (yield return 0): the enemy walks for frames 0–99,
			// the effect fires at frame 100, and frames 101–199 leave the effect time to play.
			for (int i = 0; i < 200; i++)
			{
				if (i < 100)
				{
					// 2.1 world units per frame for 100 frames moves the enemy 210 units to the
					// right of its start.
					demoEnemy.transform.Translate(2.1f, 0f, 0f, Space.World);
				}
				else if (i == 100)
				{
					demoEnemy.SetActive(false);
					demoSmoke.SetActive(true);
					demoSmoke.GetComponent<tk2dSpriteAnimator>().Play();
					demoSmoke.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
					{
						demoSmoke.SetActive(false);
					};
					// The five thunder sprites start at clip times 1.0, 0.8, 0.6, 0.4 and 0.2, so
					// they are out of step with one another instead of flashing together.
					for (int j = 0; j < 5; j++)
					{
						demoThunder[j].SetActive(true);
						demoThunder[j].GetComponent<tk2dSpriteAnimator>().PlayFrom(1f - (float)j / 5);
						// A per-iteration copy is captured because a C# for loop shares one
						// variable j across iterations; a closure over j would read its final
						// value of 5 when the clip finishes.
						GameObject thunder = demoThunder[j];
						demoThunder[j].GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
						{
							thunder.SetActive(false);
						};
					}
				}
				yield return 0;
			}
		}
	}

	/// <summary>
	/// 在小强界面点击地雷炮状态机
	/// </summary>
	private void OnLandmineClicked()
	{
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");
		StartCoroutine("OnLandmineClickedBody");
	}

	private IEnumerator OnLandmineClickedBody()
	{
		while (true)
		{
			demoEnemy.SetActive(true);
			demoEnemy.GetComponent<tk2dSpriteAnimator>().Play();
			demoEnemy.transform.localPosition = demoEnemyOffset;
			demoExplosion.SetActive(false);
			// Unlike the other demos, the landmine is visible from the start of the cycle and
			// disappears at frame 100 when the explosion and smoke appear.
			demoLandmine.SetActive(true);
			demoSmoke.SetActive(false);
			demoFrost.SetActive(false);
			demoMudSlow.SetActive(false);
			demoSuperTower.SetActive(false);
			demoSuperAttackEffect.SetActive(false);
			demoSuper.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i].SetActive(false);
			}
			for (int i = 0; i < 200; i++)
			{
				if (i < 100)
				{
					demoEnemy.transform.Translate(2.1f, 0f, 0f, Space.World);
				}
				else if (i == 100)
				{
					demoEnemy.SetActive(false);
					demoLandmine.SetActive(false);
					demoSmoke.SetActive(true);
					demoSmoke.GetComponent<tk2dSpriteAnimator>().Play();
					demoSmoke.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
					{
						demoSmoke.SetActive(false);
					};
					demoExplosion.SetActive(true);
					demoExplosion.GetComponent<tk2dSpriteAnimator>().Play();
					demoExplosion.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate (tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
					{
						demoExplosion.SetActive(false);
					};
				}
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// 在小强界面点击冰封炮状态机
	/// </summary>
	private void OnFreezeClicked()
	{
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");
		StartCoroutine("OnFreezeClickedBody");
	}
	
	private IEnumerator OnFreezeClickedBody()
	{
		while (true)
		{
			demoEnemy.SetActive(true);
			demoEnemy.GetComponent<tk2dSpriteAnimator>().Play();
			demoEnemy.transform.localPosition = demoEnemyOffset;
			demoExplosion.SetActive(false);
			demoLandmine.SetActive(false);
			demoSmoke.SetActive(false);
			demoFrost.SetActive(false);
			demoMudSlow.SetActive(false);
			demoSuperTower.SetActive(false);
			demoSuperAttackEffect.SetActive(false);
			demoSuper.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i].SetActive(false);
			}
			for (int i = 0; i < 200; i++)
			{
				if (i < 100)
				{
					demoEnemy.transform.Translate(2.1f, 0f, 0f, Space.World);
				}
				else if (i == 100)
				{
					// The freeze demo leaves the enemy visible and stopped after frame 100, with
					// the frost overlay staying on until the next cycle resets it.
					demoFrost.SetActive(true);
					for (int j = 0; j < 5; j++)
					{
						demoFreeze[j].SetActive(true);
						// Freeze sprites start at clip times 1.0, 0.9, 0.8, 0.7 and 0.6, a tighter
						// spread than the thunder demo's.
						demoFreeze[j].GetComponent<tk2dSpriteAnimator>().PlayFrom(1f - (float)j / 10);
						GameObject freeze = demoFreeze[j];
						demoFreeze[j].GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
						{
							freeze.SetActive(false);
						};
					}
				}
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// 在小强界面点击泥潭炮状态机
	/// </summary>
	private void OnShacklesClicked()
	{
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");
		StartCoroutine("OnShacklesClickedBody");
	}
	
	private IEnumerator OnShacklesClickedBody()
	{
		while (true)
		{
			demoEnemy.SetActive(true);
			demoEnemy.GetComponent<tk2dSpriteAnimator>().Play();
			demoEnemy.transform.localPosition = demoEnemyOffset;
			demoExplosion.SetActive(false);
			demoLandmine.SetActive(false);
			demoSmoke.SetActive(false);
			demoFrost.SetActive(false);
			demoMudSlow.SetActive(false);
			demoSuperTower.SetActive(false);
			demoSuperAttackEffect.SetActive(false);
			demoSuper.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i].SetActive(false);
			}
			for (int i = 0; i < 200; i++)
			{
				if (i < 100)
				{
					demoEnemy.transform.Translate(2.1f, 0f, 0f, Space.World);
				}
				else if (i == 100)
				{
					demoMudSlow.SetActive(true);
					// The mud patch is placed under the enemy's position at frame 100 and then
					// moves along with it.
					demoMudSlow.transform.localPosition = demoEnemy.transform.localPosition;
					demoMudSlow.GetComponent<tk2dSpriteAnimator>().Play();
					for (int j = 0; j < 5; j++)
					{
						demoShackles[j].SetActive(true);
						demoShackles[j].GetComponent<tk2dSpriteAnimator>().PlayFrom(1f - (float)j / 10);
						GameObject shackles = demoShackles[j];
						demoShackles[j].GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
						{
							shackles.SetActive(false);
						};
					}
				}
				else
				{
					// After the hit, the enemy and the mud advance 1 unit per frame instead of
					// 2.1, so the enemy visibly slows down; frames 101–199 add 99 units.
					demoEnemy.transform.Translate(1f, 0f, 0f, Space.World);
					demoMudSlow.transform.Translate(1f, 0f, 0f, Space.World);
				}
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// 在小强界面点击李子炮状态机
	/// </summary>
	private void OnSuperClicked()
	{
		StopCoroutine("OnThunderClickedBody");
		StopCoroutine("OnLandmineClickedBody");
		StopCoroutine("OnFreezeClickedBody");
		StopCoroutine("OnShacklesClickedBody");
		StopCoroutine("OnSuperClickedBody");
		StartCoroutine("OnSuperClickedBody");
	}
	
	private IEnumerator OnSuperClickedBody()
	{
		while (true)
		{
			// The super demo shows no enemy. Only the super tower, its attack effect and the super
			// effect take part.
			demoEnemy.SetActive(false);
			demoExplosion.SetActive(false);
			demoLandmine.SetActive(false);
			demoSmoke.SetActive(false);
			demoFrost.SetActive(false);
			demoMudSlow.SetActive(false);
			demoSuperTower.SetActive(true);
			demoSuperAttackEffect.SetActive(true);
			demoSuper.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				demoThunder[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoFreeze[i].SetActive(false);
			}
			for (int i = 0; i < 5; i++)
			{
				demoShackles[i].SetActive(false);
			}
			// A 400-frame cycle: normal attacks at frames 0, 80 and 160, the super effect at frame
			// 161, then faster attacks at frames 200, 250, 300 and 350.
			for (int i = 0; i < 400; i++)
			{
				if (i < 161)
				{
					// Before frame 161, the tower attacks every 80 frames, and each attack effect
					// hides itself when its clip ends.
					if (i % 80 == 0)
					{
						demoSuperTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
						demoSuperAttackEffect.SetActive(true);
						demoSuperAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
						demoSuperAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
						{
							demoSuperAttackEffect.SetActive(false);
						};
					}
				}
				else if (i == 161)
				{
					// The super effect is switched on once per cycle and stays visible until the
					// next cycle's reset hides it.
					demoSuper.SetActive(true);
					demoSuper.GetComponent<tk2dSpriteAnimator>().Play();
				}
				else
				{
					// After the super, the attack interval drops from 80 frames to 50.
					if (i % 50 == 0)
					{
						demoSuperTower.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
						demoSuperAttackEffect.SetActive(true);
						demoSuperAttackEffect.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
						demoSuperAttackEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
						{
							demoSuperAttackEffect.SetActive(false);
						};
					}
				}
				// Yielding 0 resumes the coroutine on the next frame, so this demo's timing
				// depends on frame rate, unlike the tower demo that runs on fixed steps.
				yield return 0;
			}
		}
	}
	
	#endregion
}
