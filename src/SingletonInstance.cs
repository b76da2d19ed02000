using UnityEngine;

/// <summary>
/// Makes the last awoken component of type T reachable from anywhere through Instance.
/// </summary>
public class SingletonInstance<T> : MonoBehaviour where T : SingletonInstance<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = (T)this;
	}
}
