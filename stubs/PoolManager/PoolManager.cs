// Stand-in for the PoolManager asset: named pools that spawn and despawn (reuse) copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly PoolTable Pools = new PoolTable();
}

public class PoolTable
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public SpawnPool this[string poolName]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool)) throw new KeyNotFoundException("No spawn pool named " + poolName);
			return pool;
		}
	}

	internal void Add(string poolName, SpawnPool pool)
	{
		pools[poolName] = pool;
	}

	internal void Remove(string poolName, SpawnPool pool)
	{
		SpawnPool current;
		if (pools.TryGetValue(poolName, out current) && object.ReferenceEquals(current, pool)) pools.Remove(poolName);
	}
}

public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

	string registeredName;
	readonly List<Transform> live = new List<Transform>();
	readonly List<Transform> idle = new List<Transform>();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

	void Awake()
	{
		registeredName = string.IsNullOrEmpty(poolName) ? gameObject.name : poolName;
		PoolManager.Pools.Add(registeredName, this);
	}

	void OnDestroy()
	{
		if (registeredName != null) PoolManager.Pools.Remove(registeredName, this);
	}

	/// <summary>
	/// Reuses an idle copy of the same prefab before instantiating; this stub has none of the
	/// preload or instance limits that PoolManager's prefab pools offer.
	/// </summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = null;
		for (int i = 0; i < idle.Count; i++)
		{
			if (idle[i] != null && prefabOf[idle[i]] == prefab)
			{
				inst = idle[i];
				idle.RemoveAt(i);
				break;
			}
		}
		if (inst == null)
		{
			inst = Object.Instantiate(prefab, pos, rot) as Transform;
			prefabOf[inst] = prefab;
		}
		inst.parent = transform;
		inst.position = pos;
		inst.rotation = rot;
		inst.gameObject.SetActive(true);
		live.Add(inst);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		if (instance == null) return;
		instance.gameObject.SetActive(false);
		if (!prefabOf.ContainsKey(instance)) return;
		live.Remove(instance);
		if (!idle.Contains(instance)) idle.Add(instance);
	}

	public void DespawnAll()
	{
		foreach (Transform inst in live.ToArray()) Despawn(inst);
	}
}
