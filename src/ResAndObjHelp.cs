/*
 * Builds the help screen's object tree in code and returns its root, helpUI, whose HelpContral
 * component is given references to the pages, title bar and arrow buttons as they are made. The
 * four pages (levels, towers, rabbit skills, about us) hang under the root. Only the level page is
 * left active, and the first tab is drawn as the selected one. Every object comes from HelpObject,
 * so each position is local to its parent, and the demo sprites sit under the tower and rabbit
 * pages so they show and hide with those pages.
 */
using UnityEngine;

public static partial class ResAndObj {
	
	//说明界面模板：HelpContral和它找的对象
	static GameObject BuildHelpUI() {
		GameObject view = new GameObject("helpUI");
		HelpContral help = view.AddComponent<HelpContral>();
		
		help.bluebg_obj = HelpObject(view.transform, "bluebg", 0, 0);
		
		//标题：当前页 blue_3 和 about..1
		help.TextTitle = HelpObject(view.transform, "TextTitle", 0, 270);
		string[] titleNames = {"aboutgl", "aboutpt", "aboutrabit", "aboutus"};
		for (int i = 0; i < 4; i++) {
			// Tabs are spaced 220 apart around the centre: i = 0..3 gives x = -330, -110, 110,
			// 330, and the tab buttons below reuse these x values 40 higher.
			GameObject title = HelpObject(help.TextTitle.transform, "title" + (i + 1), -330 + 220 * i, 0, typeof(tk2dSprite));
			title.GetComponent<tk2dSprite>().SetSprite(i == 0 ? "blue_3" : "blue_4");
			GameObject titleName = HelpObject(help.TextTitle.transform, "titlename" + (i + 1), -330 + 220 * i, 0, typeof(tk2dSprite));
			// Only the first tab gets the selected look, blue_3 with name suffix 1 (aboutgl1); the
			// others get blue_4 and suffix 2 (aboutpt2, and so on).
			titleName.GetComponent<tk2dSprite>().SetSprite(titleNames[i] + (i == 0 ? "1" : "2"));
		}
		//标签按钮
		string[] tabs = {"show_gl", "show_pt", "show_rabit", "show_us"};
		for (int i = 0; i < 4; i++) {
			NewButton(help.TextTitle.transform, tabs[i], view, tabs[i], -330 + 220 * i, 40);
		}
		NewButton(view.transform, "OutHelp", view, "OutHelp", 420, 270);
		
		//关卡页
		help.gl_obj = HelpObject(view.transform, "gl", 0, 0);
		help.tramform_glpage = HelpObject(help.gl_obj.transform, "glpage", 0, 0).transform;
		help.textmesh_gl = HelpObject(help.gl_obj.transform, "pagenum", 0, -280, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		help.textmesh_gl.text = "1/4";
		
		//炮塔页：5页，每页两个炮塔图标 TYPE_N
		help.weapon_obj = HelpObject(view.transform, "weapon", 0, 0);
		help.tramform_ptpage = HelpObject(help.weapon_obj.transform, "ptpage", 0, 0).transform;
		string[] towerTypes = {"Eggplant", "Octopus", "BoomerangLauncher", "Laser", "Generator",
			"Battery", "Sprinkler", "Slime", "RedBull", "CoinTree"};
		for (int page = 0; page < 5; page++) {
			// Tower pages lie side by side 960 apart inside ptpage, so page 3 (page = 2) sits at x
			// = 1920.
			GameObject pageObj = HelpObject(help.tramform_ptpage, "page" + (page + 1), 960 * page, 0);
			for (int i = 0; i < 2; i++) {
				// Icons are numbered 1 to 10 across the pages: page = 1, i = 1 gives n = 4, so the
				// icon is named Laser_4 and placed at x = 120 on the second page.
				int n = page * 2 + i + 1;
				GameObject icon = HelpObject(pageObj.transform, towerTypes[n - 1] + "_" + n, -120 + 240 * i, -200,
					typeof(HelpSpriteClick), typeof(tk2dUIItem));
				tk2dUIItem uiItem = icon.GetComponent<tk2dUIItem>();
				// The click message goes to the icon's own object, which carries the
				// HelpSpriteClick added above.
				uiItem.sendMessageTarget = icon;
				uiItem.SendMessageOnClickMethodName = "OnClickChange";
			}
		}
		GameObject textword = HelpObject(help.weapon_obj.transform, "Textword", 200, 40);
		HelpObject(textword.transform, "whichTowerName", 0, 140, typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("weanponname_1");
		HelpObject(textword.transform, "sd", 0, 100, typeof(tk2dClippedSprite));
		HelpObject(textword.transform, "fw", 0, 60, typeof(tk2dClippedSprite));
		HelpObject(textword.transform, "gj", 0, 20, typeof(tk2dClippedSprite));
		HelpObject(textword.transform, "jz", 0, -20, typeof(tk2dClippedSprite));
		HelpObject(textword.transform, "describle", 0, -80, typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("describle_1");
		help.left_obj = NewButton(help.weapon_obj.transform, "left", view, "Pt_pagemult", -420, -200);
		help.left_obj.SetActive(false);
		help.right_obj = NewButton(help.weapon_obj.transform, "right", view, "Pt_pageadd", 420, -200);
		help.weapon_obj.SetActive(false);
		
		//小强页、我们页
		help.rabit_obj = HelpObject(view.transform, "rabit", 0, 0);
		help.rabit_obj.SetActive(false);
		string[] skills = {"Thunder", "Landmine", "Freeze", "Shackles", "Super"};
		for (int i = 0; i < skills.Length; i++) {
			// Five skill buttons 165 apart, at x = -330, -165, 0, 165 and 330; the same string is
			// passed as the name and as the method argument.
			NewButton(help.rabit_obj.transform, "On" + skills[i] + "Clicked", view, "On" + skills[i] + "Clicked", -330 + 165 * i, -200);
		}
		help.us_obj = HelpObject(view.transform, "us", 0, 0);
		help.us_obj.SetActive(false);
		
		//DEMO：炮塔页的在weapon下，小强页的在rabit下，各随其页显示
		Transform demos = HelpObject(help.weapon_obj.transform, "Demos", -240, 40).transform;
		HelpDemo(demos, "Tower", 0);
		Transform bullets = HelpObject(demos, "Bullets", 0, 0).transform;
		for (int i = 0; i < 8; i++) {
			HelpDemo(bullets, "Bullet" + i, 0);
		}
		HelpDemo(demos, "AttackEffect", 0);
		demos = HelpObject(help.rabit_obj.transform, "Demos", -240, 40).transform;
		HelpDemo(demos, "Enemy", -210);
		HelpDemo(demos, "Explosion", 0);
		HelpDemo(demos, "Landmine", 0);
		HelpDemo(demos, "Smoke", 0);
		HelpDemo(demos, "Frost", 0);
		HelpDemo(demos, "MudSlow", 0);
		HelpDemo(demos, "SuperTower", -150);
		HelpDemo(demos, "SuperAttackEffect", -75);
		HelpDemo(demos, "Super", 0);
		foreach (string skill in new string[] {"Thunder", "Freeze", "Shackles"}) {
			for (int i = 0; i < 5; i++) {
				// Thunder0 to Thunder4, and likewise Freeze and Shackles, are spread 40 apart from
				// x = -80 to 80.
				HelpDemo(demos, skill + i, -80 + 40 * i);
			}
		}
		
		return view;
	}
	
	/// <summary>
	/// All the given component types are added when the object is created; x and y are local to the
	/// parent, and z is always 0.
	/// </summary>
	static GameObject HelpObject(Transform parent, string name, float x, float y, params System.Type[] components) {
		GameObject obj = new GameObject(name, components);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}
	
	static void HelpDemo(Transform demos, string name, float x) {
		HelpObject(demos, name, x, 0, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
	}
}
