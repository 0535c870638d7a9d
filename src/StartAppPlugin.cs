/*
 * On Android only, gets the current Unity player activity, builds a Java wrapper object with it
 * and calls initSDK; on other platforms Start returns at once.
 */
using UnityEngine;

public class StartAppPlugin : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (Application.platform != RuntimePlatform.Android) return;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		using (AndroidJavaObject jo = new AndroidJavaObject("com.apperhand.unity.wrapper.StartAppWrapper",currentActivity))
		{
			jo.Call("initSDK");	
		}
	}
}
