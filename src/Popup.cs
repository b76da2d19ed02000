using System;
using UnityEngine;

/// <summary>
/// A panel that opens and closes. No exit animation plays, so closing raises OnExitAnimationStart
/// and hides the panel at once.
/// </summary>
public class Popup : MonoBehaviour
{
	public Action OnExitAnimationStart;

	public void OpenPopup()
	{
		gameObject.SetActive(true);
	}

	public void ClosePopup()
	{
		if (OnExitAnimationStart != null)
			OnExitAnimationStart();
		gameObject.SetActive(false);
	}
}
