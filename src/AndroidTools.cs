/*
 * Bridges a Unity game to Android Java code. Some methods call instance methods on the current
 * Unity activity. Others call static methods on a billing control Java class, passing strings and
 * numbers through unchanged and returning the string, int or bool results. Both class handles live
 * on one lazily created instance, so callers go through Instance.
 */
using UnityEngine;

public class AndroidTools
{
	public AndroidTools()
	{
	}

	/// <summary>
	/// Created on the first read of Instance and reused afterwards; the getter has no locking.
	/// </summary>
	private static AndroidTools _instance;
	/// <summary>
	/// Both Java class handles are built when the instance is constructed, so the first read of
	/// Instance needs these classes to be loadable on the device.
	/// </summary>
	private AndroidJavaClass klass = new AndroidJavaClass ("com.dlcx.billing.control.Control");
	private AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");

	public static AndroidTools Instance {
		get { 
			if (_instance == null) {
				_instance = new AndroidTools ();
			}
			return _instance;
		}
	}

	public void pay (int point, string objname, string result)
	{
		// The activity is fetched on every call rather than cached, so each call reaches whichever
		// activity UnityPlayer currently exposes.
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("pay", point, objname, result);
	}

	public void getIsKeFuNew (string name, string result)
	{
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("getIsKeFuNew", name, result);
	}

	public void openKeFuView ()
	{
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("openKeFuView");
	}
    

	public void doBilling (bool isConfirm, int index, string obj, string function)
	{
		// Logs all four arguments, then forwards them unchanged to the static Java method.
		Debug.LogError (isConfirm + " " + index + " " + obj + " " + function);
		klass.CallStatic ("doBilling", isConfirm, index, obj, function);
	}

	public string getSuccess (int index)
	{
		return klass.CallStatic<string> ("getSuccess", index);
	}

	public string getFailure (int index)
	{
		return klass.CallStatic<string> ("getFailure", index);
	}

	public string getCancel (int index)
	{
		return klass.CallStatic<string> ("getCancel", index);
	}

	public void exit (string obj, string function)
	{
		klass.CallStatic ("exit", obj, function);
	}

	public string getConfirmExit ()
	{
		return klass.CallStatic<string> ("getConfirmExit");
	}

	public string getCancelExit ()
	{
		return klass.CallStatic<string> ("getCancelExit");
	}

	public string getCancelKeFu ()
	{
		return klass.CallStatic<string> ("getCancelKeFu");
	}

	public void refresh (string obj, string function)
	{
		klass.CallStatic ("refresh", obj, function);
	}

	public string getRefresh ()
	{
		return klass.CallStatic<string> ("getRefresh");
	}

	//IAP的数据
	public int getPrice (int index)
	{
		// The result is read back as an int, so the Java method's return type must match.
		return klass.CallStatic<int> ("getPrice", index);
	}

	public bool isOpenKeFu (int countTop)
	{
		return klass.CallStatic<bool> ("isOpenKeFu", countTop);
	}
	public void setUserClick(string date)
	{
		klass.CallStatic ("setUserClick", date);
	}
}
