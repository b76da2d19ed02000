/*
 * Awake adds the Android cloud save component and initialises it with this.
 */
using UnityEngine;

public class CloudSaveManagerInstancer : MonoBehaviour {
    void Awake()
    {
        CloudSaveManager mgr = gameObject.AddComponent<CloudSaveManager_Android>();
        mgr.Initialise(this);
    }
}
