/*
 * Level list screen that shows which stages are open. It turns a clicked level button's name into
 * gkstate and starts the battle, and it can go back home.
 */
using UnityEngine;

public class themscontral : MonoBehaviour
{
	private string[] stages = {"Rainforest", "Snowfield", "Volcano", "Desert", "Seabed", "Swamp"};

	void Start()
	{
		ShowStages();
	}

	//返回主界面
	private void BackHome()
	{
		UIMidlt.myMidlt.BackFromHelp();
		Destroy(gameObject);
	}

	//关卡按钮：按名字里的模式、场景、关卡进入，未开放的由LoadBattle挡下
	private void OnLevelClicked(tk2dUIItem item)
	{
		// A button named x_2_1_0 sets gkstate to {2, 1, 0}; the first part is ignored, and a part
		// that is not a number throws.
		string[] numbers = item.name.Split('_');
		for (int i = 0; i < 3; i++)
			UIMidlt.myMidlt.gkstate[i] = int.Parse(numbers[i + 1]);
		// The coroutine runs on UIMidlt, so it keeps going after LoadBattle destroys this screen.
		UIMidlt.myMidlt.StartCoroutine("LoadBattle");
	}

	//购买结果
	public void OnBuyResult(bool flag)
	{
		SetText("Result", flag ? "Purchase done" : "Purchase failed");
		ShowStages();
	}

	//开放的场景
	private void ShowStages()
	{
		Profile profile = UIMidlt.myMidlt.getProfile();
		for (int i = 0; i < stages.Length; i++)
			SetText(stages[i], stages[i] + ": " + (profile.levelProgress[0][i] > 0 ? "open" : "locked"));
	}

	private void SetText(string child, string text)
	{
		tk2dTextMesh textMesh = transform.Find(child).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
