// Stand-in for the NGUI UI kit: the widgets, layout and helpers the game scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Rows are a fixed 100 apart here, whereas NGUI's table measures each child's bounds.
	/// </summary>
	const float rowHeight = 100f;

	/// Lays the active children out in a column, in child order.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (child == null || !child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, y, 0f);
			y -= rowHeight;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 100f;

	/// <summary>
	/// Lays rows out only when repositionNow is set, always sorted by name in one column; NGUI's
	/// grid also arranges horizontally and sorts only when asked.
	/// </summary>
	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		List<Transform> rows = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child != null && child.gameObject.activeSelf) rows.Add(child);
		}
		rows.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((target - pos).magnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public static class NGUITools
{
	/// Instantiates the prefab under the parent at local position zero, keeping the prefab's scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = prefab.transform.localScale;
		}
		return go;
	}
}
