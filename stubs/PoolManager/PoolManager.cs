// Stand-in for PoolManager (PathologicalGames): pools that instantiate, deactivate on despawn and reuse their instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		// A pool the scene would hold but that is not there is made blank, as the scene stand-in does.
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
					pool = new GameObject(poolName).AddComponent<SpawnPool>();
				return pool;
			}
		}

		public bool ContainsKey(string poolName) { return pools.ContainsKey(poolName); }

		public bool Destroy(string poolName)
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool)) return false;
			pools.Remove(poolName);
			Object.Destroy(pool.gameObject);
			return true;
		}

		internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

		internal void Remove(SpawnPool pool)
		{
			SpawnPool cur;
			if (pools.TryGetValue(pool.poolName, out cur) && cur == pool) pools.Remove(pool.poolName);
		}
	}

	public class SpawnPool : MonoBehaviour, IEnumerable
	{
		public string poolName = "";
		public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
		internal readonly List<Transform> spawned = new List<Transform>();

		public Dictionary<string, PrefabPool> prefabs { get { return prefabPools; } }

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = name;
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (prefabPools.ContainsKey(prefabPool.prefab.name)) return;
			prefabPool.spawnPool = this;
			prefabPools.Add(prefabPool.prefab.name, prefabPool);
			prefabPool.PreloadInstances();
		}

		public void AddPrefabPool(Transform prefab) { CreatePrefabPool(new PrefabPool(prefab)); }

		// A prefab name the pool does not know stands for a prefab that is not there: a blank one is made.
		public Transform Spawn(string prefabName)
		{
			PrefabPool pp;
			if (!prefabPools.TryGetValue(prefabName, out pp))
			{
				var blank = new GameObject(prefabName);
				blank.SetActive(false);
				blank.transform.SetParent(transform, false);
				// The prefab list names the components of the prefab a scene's pool holds, as "PoolName/prefabName".
				if (UnityEngine.SceneManagement.SceneManager.Prefabs.TryGetValue(poolName + "/" + prefabName, out string parts))
					UnityEngine.SceneManagement.SceneManager.AddComponents(blank, parts);
				AddPrefabPool(blank.transform);
				pp = prefabPools[prefabName];
			}
			return pp.Spawn();
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			if (!prefabPools.ContainsKey(prefab.name)) AddPrefabPool(prefab);
			Transform inst = prefabPools[prefab.name].Spawn(false);
			inst.position = pos;
			inst.rotation = rot;
			return Activate(inst);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot); }

		internal Transform Activate(Transform inst)
		{
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			// An instance this pool did not spawn is passed over without any message, where
			// PoolManager logs an error.
			if (!spawned.Remove(instance)) return;
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(transform, false);
			foreach (PrefabPool pp in prefabPools.Values)
				if (pp.all.Contains(instance)) pp.despawned.Add(instance);
		}

		public void Despawn(Transform instance, bool combinePoolSettings) { Despawn(instance); }

		public void DespawnAll()
		{
			foreach (Transform t in spawned.ToArray()) Despawn(t);
		}

		public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

		public bool Contains(Transform instance) { return IsSpawned(instance); }

		public IEnumerator GetEnumerator() { return spawned.ToArray().GetEnumerator(); }
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		internal SpawnPool spawnPool;
		internal readonly List<Transform> all = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab) { this.prefab = prefab; }

		// A new instance, kept by the pool and left inactive (despawned).
		public Transform SpawnNew()
		{
			Transform inst = Object.Instantiate(prefab, spawnPool.transform);
			inst.gameObject.SetActive(false);
			all.Add(inst);
			despawned.Add(inst);
			return inst;
		}

		public void PreloadInstances()
		{
			while (all.Count < preloadAmount) SpawnNew();
		}

		internal Transform Spawn(bool activate = true)
		{
			despawned.RemoveAll(t => t == null);
			// Instances are reused or made without limit and despawned ones are never culled,
			// unlike PoolManager's PrefabPool with its limit and cull settings.
			Transform inst = despawned.Count > 0 ? despawned[0] : SpawnNew();
			despawned.Remove(inst);
			spawnPool.spawned.Add(inst);
			return activate ? spawnPool.Activate(inst) : inst;
		}
	}
}
