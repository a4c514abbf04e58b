/*
 * Shop screen component that writes skill counts, unlock states and the golden rabbit count into
 * its child text meshes. It does this at start and again after every purchase result callback,
 * each of which also shows success or failure in the Result child.
 */
using UnityEngine;

public class ShopControl : MonoBehaviour
{
	/// <summary>
	/// Each name is both a child object's name and an index into the profile arrays, so this order
	/// must match skillCounts and skillUnlocked, and chargeTowers must match chargeTowerUnlocked.
	/// </summary>
	private string[] skills = {"Thunder", "Landmine", "Freeze", "Shackles", "Super"};
	private string[] chargeTowers = {"RedBull", "Battery", "Laser", "BoomerangLauncher", "Generator", "CoinTree"};

	void Start()
	{
		ShowItems();
	}

	public void OnSkillUnlockResult(bool flag)
	{
		ShowResult(flag);
	}

	public void OnTowerUnlockResult(bool flag)
	{
		ShowResult(flag);
	}

	public void OnDailyBuyResult(bool flag)
	{
		ShowResult(flag);
	}

	public void OnSkillBuyResult(bool flag)
	{
		ShowResult(flag);
	}

	public void OnGoldenRabbitBuyResult(bool flag)
	{
		ShowResult(flag);
	}

	//返回主界面
	private void BackHome()
	{
		UIMidlt.myMidlt.BackFromHelp();
		Destroy(gameObject);
	}

	//购买结果
	private void ShowResult(bool flag)
	{
		SetText("Result", flag ? "Purchase done" : "Purchase failed");
		ShowItems();
	}

	//技能数量和解锁、充能塔解锁、金兔子
	private void ShowItems()
	{
		Profile profile = UIMidlt.myMidlt.getProfile();
		int[] skillCounts = {profile.thunder, profile.landmine, profile.freeze, profile.shackles, profile.super};
		for (int i = 0; i < skills.Length; i++)
			SetText(skills[i], skills[i] + ": " + skillCounts[i] + (profile.skillUnlocked[i] ? " unlocked" : " locked"));
		for (int i = 0; i < chargeTowers.Length; i++)
			SetText(chargeTowers[i], chargeTowers[i] + ": " + (profile.chargeTowerUnlocked[i] ? "unlocked" : "locked"));
		SetText("GoldenRabbit", "Golden rabbits: " + profile.goldenRabbit);
	}

	private void SetText(string child, string text)
	{
		// If a child is missing from the screen, Find returns null and this line throws.
		tk2dTextMesh textMesh = transform.Find(child).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
