// Stand-in for the native message popup plug-in (MobileNativeMessage): it logs the title and the
// message instead of showing a popup.
using System;
using UnityEngine;

public class MobileNativeMessage
{
	public event Action OnComplete;

	public MobileNativeMessage(string title, string message)
	{
		Debug.Log("Popup: " + title + " - " + message);
	}
}
