/*
 * Persistent manager of the game's screens. At game start, StartGame makes a Manager object
 * holding this component together with Profile and PurchaseController. Awake publishes it as
 * myMidlt and initialises ResAndObj, and Start shows the home screen. Screens swap by
 * instantiating prefabs, and gkstate, set by the level list, decides which level LoadBattle opens.
 */
using System.Collections;
using UnityEngine;

public class UIMidlt : MonoBehaviour
{
	public static UIMidlt myMidlt;
	//选中的模式、场景、关卡
	public int[] gkstate = new int[3];
	//每个模式、场景的关卡数（与MapData一致）
	public int[][] levelCount = new int[][] {
		new int[] {10, 1, 1, 1, 1, 1},
		new int[] {1, 1, 0, 0, 0, 0},
		new int[] {2, 1, 0, 0, 0, 0}
	};
	public int stageCount = 6;
	public int skillCount = 5;
	//加载页
	public GameObject loadingPage;
	//上传类型：1最高分，2限时模式成绩
	public int uploadType;

	private NetUntils netUntils = new NetUntils();

	//游戏入口
	[RuntimeInitializeOnLoadMethod]
	static void StartGame()
	{
		new GameObject("Manager", typeof(UIMidlt), typeof(Profile), typeof(PurchaseController));
	}

	void Awake()
	{
		myMidlt = this;
		ResAndObj.Init();
		loadingPage = ResAndObj.loadingPage;
	}

	void Start()
	{
		Instantiate(ResAndObj.homeUI);
	}

	public Profile getProfile()
	{
		return GetComponent<Profile>();
	}

	public NetUntils getNetUntils()
	{
		return netUntils;
	}

	//从帮助返回主界面
	public void BackFromHelp()
	{
		Instantiate(ResAndObj.homeUI);
	}

	//战斗结束后回到关卡列表
	public IEnumerator LoadLevel()
	{
		loadingPage.SetActive(true);
		yield return 0;
		// The loading page stays up for a single frame.
		loadingPage.SetActive(false);

		Instantiate(ResAndObj.themUI);
	}

	//进入gkstate选中的关卡
	public IEnumerator LoadBattle()
	{
		//未开放的关卡不进入，关卡列表提示
		if (!IsLevelOpen())
		{
			GameObject result = GameObject.Find("themUI(Clone)/Result");
			if (result != null)
				result.GetComponent<tk2dTextMesh>().text = "Level locked";
			yield break;
		}
		loadingPage.SetActive(true);
		yield return 0;
		loadingPage.SetActive(false);

		// Whichever of these screens exist are destroyed before BattleMain is built.
		string[] views = {"homeUI(Clone)", "themUI(Clone)", "ShopUI(Clone)", "helpUI(Clone)"};
		foreach (string view in views)
		{
			GameObject viewObj = GameObject.Find(view);
			if (viewObj != null)
				Destroy(viewObj);
		}
		new GameObject("BattleMain", typeof(BattleUIController), typeof(GameManager));
	}

	//主题模式按场景开放；挑战、限时模式按各场景连起来的序号开放
	private bool IsLevelOpen()
	{
		int[] progress = getProfile().levelProgress[gkstate[0]];
		if (gkstate[0] == 0)
			return gkstate[2] < progress[gkstate[1]];
		int number = gkstate[2];
		for (int i = 0; i < gkstate[1]; i++)
			number += levelCount[gkstate[0]][i];
		return number < progress[0];
	}

	//上传成绩
	public IEnumerator UploadHighscore()
	{
		Profile profile = getProfile();
		if (uploadType == 1)
		{
			netUntils.UploadHighscore(uploadType, profile.highscore.ToString());
		}
		else if (uploadType == 2)
		{
			//限时模式各关的最好成绩
			int number = 0;
			for (int i = 0; i < stageCount; i++)
				number += levelCount[2][i];
			string[] results = new string[number];
			// levelCount[2] sums to 3, so three best results from stage row 0 are sent as one
			// comma-joined string; any other uploadType sends nothing.
			for (int i = 0; i < number; i++)
				results[i] = profile.levelBestResult[2][0][i].ToString();
			netUntils.UploadHighscore(uploadType, string.Join(",", results));
		}
		yield return 0;
	}
}
