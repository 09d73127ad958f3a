// Working replacement for PoolManager (PathologicalGames), the members the scripts call: pools by
// name; Spawn reuses a despawned instance or instantiates one and sends it OnSpawned; IsSpawned;
// Despawn deactivates. A SpawnPool component in the scene registers itself under its poolName.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = string.Empty;
		readonly List<Transform> spawned = new List<Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		void Awake() { PoolManager.Pools[poolName] = this; }
		void OnDestroy() { if (PoolManager.Pools.ContainsKey(poolName) && PoolManager.Pools[poolName] == this) PoolManager.Pools.Remove(poolName); }

		public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			List<Transform> free;
			Transform inst = null;
			if (despawned.TryGetValue(prefab, out free))
			{
				free.RemoveAll(t => t == null);
				if (free.Count > 0) { inst = free[0]; free.RemoveAt(0); }
			}
			if (inst == null)
			{
				inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
				inst.name = prefab.name + " " + (spawned.Count + 1);
				inst.parent = transform;
				inst.gameObject.AddComponent<PooledFrom>().prefab = prefab;
			}
			inst.position = pos;
			inst.rotation = rot;
			spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance)) { Debug.LogWarning(instance.name + " has not been spawned by pool " + poolName); return; }
			// No OnDespawned message is sent here, unlike PoolManager, which broadcasts it on
			// despawn.
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			Transform prefab = instance.GetComponent<PooledFrom>().prefab;
			if (!despawned.ContainsKey(prefab)) despawned[prefab] = new List<Transform>();
			despawned[prefab].Add(instance);
		}
	}

	public class PooledFrom : MonoBehaviour
	{
		[System.NonSerialized] public Transform prefab;
	}
}

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	static PoolManager() { Host.OnReset(Pools.Clear); }
}
