/*
 * Relays a changed key to the static handler, when one is attached.
 */
using System;
using UnityEngine;

public class CloudNotifications : MonoBehaviour
{
	public static Action<string> OnKeyValueChangedEvent;

	public void OnKeyValueChanged(string key)
	{
		if (OnKeyValueChangedEvent != null)
			OnKeyValueChangedEvent(key);
	}
}
