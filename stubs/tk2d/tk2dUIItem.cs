// Stands in for 2D Toolkit's tk2dUIItem: a button that the host clicks.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;

	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	// The host's click: both events, then the method sent to the target
	public void SimulateClick()
	{
		if (OnClick != null)
			OnClick();
		if (OnClickUIItem != null)
			OnClickUIItem(this);
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}
