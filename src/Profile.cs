/*
 * A MonoBehaviour that loads the player's progress, items, unlocks and sound settings from
 * PlayerPrefs in Awake, and writes them back when asked. Each stored value has its own key, made
 * of a name and its indexes: stars for mode 1, stage 2, level 5 are under levelStars1_2_5.
 * Booleans are stored as 1 or 0. SaveItem and SaveBoss each write one part, and SaveAll writes the
 * rest and then calls both. The arrays are created only in Awake, so the save methods need Awake
 * to have run first.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
	//关卡进度：开放的关卡数 [mode][stage]（模式1、2用stage 0）
	public int[][] levelProgress;
	//星级、最好成绩、障碍清除 [mode][stage][level]（模式1、2用[mode][0][number]）
	public int[][][] levelStars;
	public int[][][] levelBestResult;
	public bool[][][] levelObstacleClear;
	//Boss掉落剩余次数 [stage][level]
	public int[][] bossChallengeCounter;
	//宠物培养状态 [pet, 2]
	public int[,] culPetState;
	//技能解锁：thunder landmine freeze shackles super
	public bool[] skillUnlocked;
	//充能塔解锁：RedBull Battery Laser BoomerangLauncher Generator CoinTree
	public bool[] chargeTowerUnlocked;
	//道具数量
	public int thunder;
	public int landmine;
	public int freeze;
	public int shackles;
	public int super;
	public int goldenRabbit;
	public int bread;
	public int milk;
	public int key;
	public int highscore;
	//音量与开关
	public float bgvalue;
	public float musicvalue;
	public bool bgmusicflag;
	public bool musicflag;

	/// <summary>
	/// These bounds decide which keys are loaded and saved: 3 modes, 6 stages and 60 level slots
	/// each. Awake and SaveAll loop over the same ranges.
	/// </summary>
	const int modeCount = 3;
	const int stageCount = 6;
	const int levelMax = 60;

	void Awake()
	{
		//读取存档，首次运行用默认值
		levelProgress = new int[modeCount][];
		levelStars = new int[modeCount][][];
		levelBestResult = new int[modeCount][][];
		levelObstacleClear = new bool[modeCount][][];
		for (int m = 0; m < modeCount; m++)
		{
			levelProgress[m] = new int[stageCount];
			levelStars[m] = new int[stageCount][];
			levelBestResult[m] = new int[stageCount][];
			levelObstacleClear[m] = new bool[stageCount][];
			for (int s = 0; s < stageCount; s++)
			{
				//第一关开放
				levelProgress[m][s] = PlayerPrefs.GetInt("levelProgress" + m + "_" + s, m == 0 && s == 0 ? 1 : 0);
				levelStars[m][s] = new int[levelMax];
				levelBestResult[m][s] = new int[levelMax];
				levelObstacleClear[m][s] = new bool[levelMax];
				for (int l = 0; l < levelMax; l++)
				{
					levelStars[m][s][l] = PlayerPrefs.GetInt("levelStars" + m + "_" + s + "_" + l, 0);
					levelBestResult[m][s][l] = PlayerPrefs.GetInt("levelBestResult" + m + "_" + s + "_" + l, 0);
					// Any stored value other than 1 reads as false.
					levelObstacleClear[m][s][l] = PlayerPrefs.GetInt("levelObstacleClear" + m + "_" + s + "_" + l, 0) == 1;
				}
			}
		}

		bossChallengeCounter = new int[stageCount][];
		for (int s = 0; s < stageCount; s++)
		{
			bossChallengeCounter[s] = new int[levelMax];
			for (int l = 0; l < levelMax; l++)
				bossChallengeCounter[s][l] = PlayerPrefs.GetInt("bossChallengeCounter" + s + "_" + l, 3);
		}

		// Four pets with two values each; SaveAll uses the same 4 by 2 bounds.
		culPetState = new int[4, 2];
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 2; j++)
				culPetState[i, j] = PlayerPrefs.GetInt("culPetState" + i + "_" + j, 0);

		skillUnlocked = new bool[5];
		for (int i = 0; i < skillUnlocked.Length; i++)
			skillUnlocked[i] = PlayerPrefs.GetInt("skillUnlocked" + i, 0) == 1;
		chargeTowerUnlocked = new bool[6];
		for (int i = 0; i < chargeTowerUnlocked.Length; i++)
			chargeTowerUnlocked[i] = PlayerPrefs.GetInt("chargeTowerUnlocked" + i, 0) == 1;

		thunder = PlayerPrefs.GetInt("thunder", 0);
		landmine = PlayerPrefs.GetInt("landmine", 0);
		freeze = PlayerPrefs.GetInt("freeze", 0);
		shackles = PlayerPrefs.GetInt("shackles", 0);
		super = PlayerPrefs.GetInt("super", 0);
		goldenRabbit = PlayerPrefs.GetInt("goldenRabbit", 0);
		bread = PlayerPrefs.GetInt("bread", 0);
		milk = PlayerPrefs.GetInt("milk", 0);
		key = PlayerPrefs.GetInt("key", 0);
		highscore = PlayerPrefs.GetInt("highscore", 0);

		// Both volumes default to 1, and both sound switches default to on.
		bgvalue = PlayerPrefs.GetFloat("bgvalue", 1f);
		musicvalue = PlayerPrefs.GetFloat("musicvalue", 1f);
		bgmusicflag = PlayerPrefs.GetInt("bgmusicflag", 1) == 1;
		musicflag = PlayerPrefs.GetInt("musicflag", 1) == 1;
	}

	//保存道具数量和解锁
	public void SaveItem()
	{
		for (int i = 0; i < skillUnlocked.Length; i++)
			PlayerPrefs.SetInt("skillUnlocked" + i, skillUnlocked[i] ? 1 : 0);
		for (int i = 0; i < chargeTowerUnlocked.Length; i++)
			PlayerPrefs.SetInt("chargeTowerUnlocked" + i, chargeTowerUnlocked[i] ? 1 : 0);

		PlayerPrefs.SetInt("thunder", thunder);
		PlayerPrefs.SetInt("landmine", landmine);
		PlayerPrefs.SetInt("freeze", freeze);
		PlayerPrefs.SetInt("shackles", shackles);
		PlayerPrefs.SetInt("super", super);
		PlayerPrefs.SetInt("goldenRabbit", goldenRabbit);
		PlayerPrefs.SetInt("bread", bread);
		PlayerPrefs.SetInt("milk", milk);
		PlayerPrefs.SetInt("key", key);
		PlayerPrefs.SetInt("highscore", highscore);
		// Save writes the pending values to storage after the whole batch has been set.
		PlayerPrefs.Save();
	}

	//保存Boss掉落次数
	public void SaveBoss()
	{
		for (int s = 0; s < stageCount; s++)
			for (int l = 0; l < levelMax; l++)
				PlayerPrefs.SetInt("bossChallengeCounter" + s + "_" + l, bossChallengeCounter[s][l]);
		PlayerPrefs.Save();
	}

	//保存全部
	public void SaveAll()
	{
		for (int m = 0; m < modeCount; m++)
		{
			for (int s = 0; s < stageCount; s++)
			{
				PlayerPrefs.SetInt("levelProgress" + m + "_" + s, levelProgress[m][s]);
				for (int l = 0; l < levelMax; l++)
				{
					PlayerPrefs.SetInt("levelStars" + m + "_" + s + "_" + l, levelStars[m][s][l]);
					PlayerPrefs.SetInt("levelBestResult" + m + "_" + s + "_" + l, levelBestResult[m][s][l]);
					PlayerPrefs.SetInt("levelObstacleClear" + m + "_" + s + "_" + l, levelObstacleClear[m][s][l] ? 1 : 0);
				}
			}
		}

		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 2; j++)
				PlayerPrefs.SetInt("culPetState" + i + "_" + j, culPetState[i, j]);

		PlayerPrefs.SetFloat("bgvalue", bgvalue);
		PlayerPrefs.SetFloat("musicvalue", musicvalue);
		PlayerPrefs.SetInt("bgmusicflag", bgmusicflag ? 1 : 0);
		PlayerPrefs.SetInt("musicflag", musicflag ? 1 : 0);

		// SaveBoss and SaveItem each call Save, so SaveAll writes to storage twice.
		SaveBoss();
		SaveItem();
	}
}
