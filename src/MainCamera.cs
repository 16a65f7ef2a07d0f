/*
 * Keeps the camera's GameObject alive across scene loads through DontDestroyOnLoad.
 */
using System;
using Object = UnityEngine.Object;

public class MainCamera : UnityEngine.MonoBehaviour {
	
	void Awake () {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
}
