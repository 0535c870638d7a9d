using UnityEngine;

public class Utility : MonoBehaviour 
{

	static public void setActiveRecursively(GameObject go, bool state)
	{
		go.SetActive(state);
		// The result includes go's own transform, so go is set again here; inactive children are included.
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.SetActive(state);
		}
	}
}
