/*
 * Spawns a random set of player prefabs at the rest zone as scene objects, then tracks every
 * object tagged Player and respawns each one a fixed time after it reports it is ready to spawn.
 * Start fills the static lists that GetOtherPlayerControl reads, so that method depends on Start
 * having run. Update drives a two-step cycle for each player: it notices readiness and stamps the
 * time, then respawns the player once playerReSpawnTime has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDeadStat
{
	public PlayerControl playerControl;
	public float lastDeadTime;
	public bool waitForSpawn;
}

public class PlayerSpawnManager : Photon.MonoBehaviour {
	
	public float playerReSpawnTime = 4f;
	public string[] list_prefPlayer;
	public int numberOfplayer = 3;

	private PlayerDeadStat[] list_player;

	[System.NonSerialized]
	public static GameObject[] list_playerGameObject;
	[System.NonSerialized]
	public static List<PlayerControl> list_playerControl;
	
	void Start()
	{
		// Picks numberOfplayer prefab indices in the range 0 to Length-1.
		int[] rand = AbUtilRand.RandRangeSeq(0, list_prefPlayer.Length-1, numberOfplayer);

		foreach(int i in rand)
		{
			GameObject spawnedPlayer = PhotonNetwork.InstantiateSceneObject(
				list_prefPlayer[i], RestZone.staticTransform.position, Quaternion.identity, 0, null);
			spawnedPlayer.GetComponent<PlayerControl>().DoReSpawn();
		}

		list_playerControl = new List<PlayerControl>();
		// The tag search runs after spawning, so the lists include the players just spawned as
		// well as any other Player-tagged object in the scene.
		list_playerGameObject = GameObject.FindGameObjectsWithTag("Player");
		list_player = new PlayerDeadStat[list_playerGameObject.Length];
		for(int l=0; l<list_playerGameObject.Length; l++)
		{
			PlayerControl pc = list_playerGameObject[l].GetComponent<PlayerControl>();
			list_playerControl.Add(pc);
			list_player[l] = new PlayerDeadStat();
			list_player[l].playerControl = pc;
			list_player[l].lastDeadTime = Time.time;
			list_player[l].waitForSpawn = false;
		}
	}

	public static List<PlayerControl> GetOtherPlayerControl(PlayerControl mine)
	{
		List<PlayerControl> other = new List<PlayerControl>();
		foreach(PlayerControl one in list_playerControl)
		{
			if(one != mine)
			{
				other.Add (one);
			}
		}
		return other;
	}
	
	void Update () 
	{
		for(int i=0; i<list_player.Length; i++)
		{
			PlayerDeadStat pds = list_player[i];
			if(pds.waitForSpawn)
			{
				// Example: with the default 4 seconds, a death noticed at time 10.0 respawns on
				// the first frame at or after 14.0.
				if(Time.time - pds.lastDeadTime >= playerReSpawnTime)
				{
					pds.waitForSpawn = false;
					pds.playerControl.DoReSpawn();
				}
			}
			else if(pds.playerControl.isReadyToSpawn)
			{
				pds.waitForSpawn = true;
				pds.lastDeadTime = Time.time;
			}
		}
	}
}
