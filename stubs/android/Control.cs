// Stands in for the billing SDK's Java class com.dlcx.billing.control.Control: every purchase answers unpaid.
using com.unity3d.player;

namespace com.dlcx.billing.control
{
	public static class Control
	{
		// Set only by tests: then purchases answer paid
		public static bool paid;
		// Yuan by point, as the result handlers record them
		static int[] prices = { 12, 6, 4, 4, 4, 4, 4, 10, 4, 4, 4, 4, 4, 4, 2, 2, 4, 6, 12, 10, 10, 6, 6, 6, 6, 6 };

		public static void doBilling(bool isConfirm, int index, string obj, string function)
		{
			UnityPlayer.UnitySendMessage(obj, function, paid ? getSuccess(index) : getFailure(index));
		}

		public static string getSuccess(int index)
		{
			return "0";
		}

		public static string getFailure(int index)
		{
			return "1";
		}

		public static string getCancel(int index)
		{
			return "2";
		}

		// The player stays in the game
		public static void exit(string obj, string function)
		{
			UnityPlayer.UnitySendMessage(obj, function, getCancelExit());
		}

		public static string getConfirmExit()
		{
			return "exit";
		}

		public static string getCancelExit()
		{
			return "cancel";
		}

		public static string getCancelKeFu()
		{
			return "cancel";
		}

		public static void refresh(string obj, string function)
		{
			UnityPlayer.UnitySendMessage(obj, function, getRefresh());
		}

		public static string getRefresh()
		{
			return "refresh";
		}

		public static int getPrice(int index)
		{
			return prices[index];
		}

		public static bool isOpenKeFu(int countTop)
		{
			return false;
		}

		public static void setUserClick(string date)
		{
		}
	}
}
