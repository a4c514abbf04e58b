// Stands in for the Java class com.unity3d.player.UnityPlayer and the game's activity (currentActivity).
using com.dlcx.billing.control;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static GameActivity currentActivity = new GameActivity();

		public static void UnitySendMessage(string obj, string method, string arg)
		{
			GameObject.Find(obj).SendMessage(method, arg);
		}
	}

	public class GameActivity
	{
		// Unpaid ("1") unless a test set Control.paid
		public void pay(int point, string obj, string method)
		{
			UnityPlayer.UnitySendMessage(obj, method, Control.paid ? "0" : "1");
		}

		// No new message from customer service
		public void getIsKeFuNew(string name, string result)
		{
			UnityPlayer.UnitySendMessage(name, result, "0");
		}

		public void openKeFuView()
		{
			Debug.Log("openKeFuView");
		}
	}
}
