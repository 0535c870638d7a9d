using UnityEngine;

public class Utility : MonoBehaviour 
{

	static public void setActiveRecursively(GameObject go, bool state)
	{
		go.SetActive(state);
		// The result includes go's own transform, so go is set again here.
		foreach (Transform trans in go.GetComponentsInChildren<Transform>())
		{
			trans.gameObject.SetActive(state);
		}
	}
}
