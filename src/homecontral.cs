/*
 * Home screen component. It shows item counts and whether the challenge and minute modes are open,
 * refreshes after a purchase result, and replaces itself with the help, level list or shop screen.
 */
using UnityEngine;

public class homecontral : MonoBehaviour
{
	void Start()
	{
		ShowItems();
	}

	//购买结果
	public void OnBuyResult(bool flag)
	{
		SetText("Result", flag ? "Purchase done" : "Purchase failed");
		ShowItems();
	}

	//按钮：说明、关卡列表、商店，各自取代主界面
	private void ShowHelp()
	{
		ShowView(ResAndObj.helpUI);
	}

	private void ShowLevels()
	{
		ShowView(ResAndObj.themUI);
	}

	private void ShowShop()
	{
		ShowView(ResAndObj.ShopUI);
	}

	private void ShowView(GameObject view)
	{
		Instantiate(view);
		// The new screen is made first, and then this home screen is removed.
		Destroy(gameObject);
	}

	//道具数量和模式开放
	private void ShowItems()
	{
		Profile profile = UIMidlt.myMidlt.getProfile();
		SetText("GoldenRabbit", "Golden rabbits: " + profile.goldenRabbit);
		SetText("Bread", "Bread: " + profile.bread);
		SetText("Milk", "Milk: " + profile.milk);
		SetText("Key", "Keys: " + profile.key);
		// A mode counts as open once its first progress entry is above 0.
		SetText("Challenge", "Challenge: " + (profile.levelProgress[1][0] > 0 ? "open" : "locked"));
		SetText("Minute", "Minute: " + (profile.levelProgress[2][0] > 0 ? "open" : "locked"));
	}

	private void SetText(string child, string text)
	{
		tk2dTextMesh textMesh = transform.Find(child).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
