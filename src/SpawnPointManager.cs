/*
 * Finds spawn point objects by tag in Awake and hides their renderers. GetSpawnPoint returns a
 * random one, passing AbUtilRand the previously returned index.
 */
using UnityEngine;

public class SpawnPointManager : MonoBehaviour {
	
	static int lastSpawnPoint;
	
	static GameObject[] list_spawnPoints = null;
	void Awake()
	{
		list_spawnPoints = GameObject.FindGameObjectsWithTag("spawnPoint");
		
		foreach(GameObject sp in list_spawnPoints)
		{
			sp.renderer.enabled = false;
		}
	}
	
	public static Transform GetSpawnPoint()
	{
		int sp = AbUtilRand.RandRangeAndAvoid(0, list_spawnPoints.Length-1, lastSpawnPoint);
		lastSpawnPoint = sp;
		return list_spawnPoints[sp].transform;
	}
}
