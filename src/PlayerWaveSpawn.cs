/*
 * Runs repeating enemy waves. When no wave is being spawned and every tracked character is dead,
 * Update raises OnWaveClear, advances the counters and starts SpawnWave. SpawnWave waits
 * waveDelay, shows the wave number and announces OnSpawnWave. It then instantiates and freezes the
 * wave's members and releases them one by one after their birth delays. Once the configured list
 * is exhausted it wraps to the first wave and raises the enemy level, which stacks extra stats
 * onto later spawns. isSpawningNewWave stops Update from starting a second wave while one is still
 * being spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerWaveMember
{
	public int prefPlayerIndex;
	public float bornDelay;
}

[System.Serializable]
public class PlayerWave
{
	public PlayerWaveMember[] list_waveMember;
	
	/*used normal free for all*/
	[System.NonSerialized]
	public bool isFreeForAll;
}

public class PlayerWaveSpawn : MonoBehaviour {

	public string[] list_prefPlayer;
	public PlayerWave[] list_wave;
	
	/*time delay between wave*/
	public float waveDelay = 3f;

	[System.NonSerialized]
	public int waveIndex = -1;
	
	[HideInInspector]
	public int totalWave;
	
	public int maxEnemyLevel = 3;
	
	List<PlayerControl> list_playerControl;
	bool isSpawningNewWave;
	
	public MyTweenConfig waveTweenConfig;
	public GameObject wavePanel;
	GoTween tweenWave;
	
	public GameObject waveNum10;
	UISprite sprite10;
	
	public GameObject waveNum0;
	UISprite sprite0;
	
	public GameObject waveClearWord;
	GoTween tweenWaveClear;
	
	public MyTweenConfig newRecordTweenConfig;
	public GameObject newRecord;
	GoTween tweenNewRecord;
	
	int curEnemyLevel;
	
	public string clearWaveSound;
	
	public string monsterComeSound;
	
	public UISprite waveMini_10;
	public UISprite waveMini_0;
	
	bool isNewRecord = false;
	
	void Awake () 
	{
		isNewRecord = false;
		if(DataManager.instance.maxWave == 0)
		{
			/*if first time play then every record is new record*/
			isNewRecord = true;
		}
		
		this.list_playerControl = new List<PlayerControl>();

		tweenWave = this.waveTweenConfig.GetTween(this.wavePanel.transform);
		this.sprite10 = this.waveNum10.GetComponentInChildren<UISprite>();
		this.sprite0 = this.waveNum0.GetComponentInChildren<UISprite>();
		
		wavePanel.SetActive(false);
		
		tweenNewRecord = this.newRecordTweenConfig.GetTween(this.newRecord.transform);
		newRecord.SetActive(false);
	}
	
	IEnumerator SpawnWave(int index)
	{
		this.isSpawningNewWave = true;
		yield return new WaitForSeconds(this.waveDelay);
		
		// Shows the running count rather than the index into list_wave, so the number keeps rising
		// after the list wraps.
		this.ShowWave(this.totalWave);
		SendMessage("OnSpawnWave", this.totalWave);
		
		this.list_playerControl.Clear();
		foreach(PlayerWaveMember mem in list_wave[index].list_waveMember)
		{
			int memIndex = mem.prefPlayerIndex;
			GameObject spawnedPlayer = PhotonNetwork.InstantiateSceneObject(
				list_prefPlayer[memIndex], RestZone.staticTransform.position, Quaternion.identity, 
				0, null);

			PlayerControl pc = spawnedPlayer.GetComponent<PlayerControl>();
			// The character stays frozen until its turn in the release loop below.
			pc.DoFreezePlayer();

			if(curEnemyLevel > 0)
			{
				CharacterAdditionalStat charAddStat = spawnedPlayer.GetComponent<CharacterAdditionalStat>(); 
				if(charAddStat != null)
				{
					// Applies the bonus once per enemy level, so level 2 adds addStat twice.
					for(int m=0; m<curEnemyLevel; m++)
					{
						pc.AddStat(charAddStat.addStat);
					}
				}
			}
			
			if(list_wave[index].isFreeForAll)
			{
				/*every spawned character will be free for all*/
				/*so team must set to -1*/
				pc.team = -1;
			}
			else
			{
				/*everyone in the same wave is in teammate*/
				pc.team = this.waveIndex;
			}
			
			this.list_playerControl.Add(pc);
		}
		
		// Indexes list_playerControl in step with list_waveMember. This holds because the list was
		// cleared and then filled in member order above.
		for(int i=0; i<list_wave[index].list_waveMember.Length; i++)
		{
			PlayerWaveMember mem = list_wave[index].list_waveMember[i];
			PlayerControl pc = list_playerControl[i]; 
			if(mem.bornDelay > 0)
			{
				yield return new WaitForSeconds(mem.bornDelay);
			}
			
			MasterAudio.PlaySound(this.monsterComeSound);
			pc.DoReSpawn();
		}
		
		// Cleared only after the last member has been released, so Update makes no death check
		// until the whole wave is out.
		this.isSpawningNewWave = false;
		
		// The banner shows at most once per session. On a first-ever play isNewRecord starts true,
		// so the banner never shows, although maxWave is still updated.
		if(totalWave > DataManager.instance.maxWave)
		{
			DataManager.instance.maxWave = totalWave;
			if(!isNewRecord)
			{
				this.isNewRecord = true;
				yield return new WaitForSeconds(this.waveDelay);
				this.ShowNewRecord();
			}
		}
		
	}
	
	void ShowWave(int index)
	{
		this.SetNumber(index);
		this.wavePanel.SetActive(true);
		this.tweenWave.restart(true);
		StartCoroutine(this.HideObject(this.wavePanel, this.waveDelay));
	}
	
	void ShowNewRecord()
	{
		this.newRecord.SetActive(true);
		this.tweenNewRecord.restart(true);
		StartCoroutine(this.HideObject(this.newRecord, 1.2f));
	}
	
	void Update () 
	{
		if(! GameplayLogic.gameStart)
		{
			return;
		}
		
		if(!isSpawningNewWave)
		{
			bool allDead = true;
			foreach(PlayerControl p in list_playerControl)
			{
				if(!p.isDie)
				{
					allDead = false;
					break;
				}
			}
			
			if(allDead)
			{
				SendMessage("OnWaveClear");
				
				this.waveIndex++;
				this.totalWave++;
				if(this.waveIndex >= list_wave.Length)
				{
					this.waveIndex = 0;
					
					this.curEnemyLevel++;
					// Example with maxEnemyLevel 3: the level reaches 3 on the third wrap and
					// stays at 3 after that.
					this.curEnemyLevel = Mathf.Clamp(this.curEnemyLevel, 0 , maxEnemyLevel);

					Debug.LogWarning("clear all wave enemy level up "+this.curEnemyLevel);
				}
				
				StartCoroutine(this.SpawnWave(waveIndex));
				
			}
		}
		
	}
	
	/// <summary>
	/// Returns true only when exactly one tracked character has Hp above 0 and that character is
	/// lastPc. With none left, remainPc is null, so the result is true only if lastPc is null as
	/// well.
	/// </summary>
	public bool IsLastOfWave(PlayerControl lastPc)
	{
		bool islast = true;
		PlayerControl remainPc = null;
		int rem = 0;
		foreach(PlayerControl pc in list_playerControl)
		{
			if(pc.Hp > 0)
			{
				rem++;
				remainPc = pc;
			}
			
			if(rem >= 2)
			{
				islast = false;
				break;
			}
			
		}
		
		if(islast && remainPc!=lastPc)
		{
			islast = false;
		}
		
		return islast;
		
	}
	
	/// <summary>
	/// SendMessage runs this synchronously, before SpawnWave clears the list, so it sees the old
	/// wave's characters. The sound is skipped before the first wave, while totalWave is still 0.
	/// </summary>
	void OnWaveClear () 
	{
		if(this.totalWave > 0)
		{
			MasterAudio.PlaySound(this.clearWaveSound);
		}
		
		for(int i=0; i<list_playerControl.Count; i++)
		{
			StartCoroutine(list_playerControl[i].DestroyWhenReadyToSpawn());
		}
	}
	
	IEnumerator HideObject(GameObject obj, float t)
	{
		yield return new WaitForSeconds(t);
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Splits the count into a tens digit and a ones digit used as sprite names. Integer division
	/// already truncates, so 27 gives 2 and 7. The tens digit is capped at 9, so 123 shows as 9 and
	/// 3.
	/// </summary>
	void SetNumber(int num)
	{
		int num10 = Mathf.RoundToInt( num / 10 );
		num10 = Mathf.Clamp( num10 , num10, 9);
		
		int num1 = num % 10; 
		
		this.sprite0.spriteName = num1.ToString();
		this.sprite10.spriteName = num10.ToString();
		
		this.waveMini_0.spriteName = num1.ToString();
		this.waveMini_10.spriteName = num10.ToString();
	}
}
