/*
 * Keeps the score label and the gold counters. A kill of a non-local character scores its KO value
 * times the wave index, plus the combo count times comboScore. Each coin adds to collectGold and
 * to the score. When a wave after the first spawns, the gold panel slides in and collectGold is
 * tweened into totalGold. During that transfer displayGold shows the count-down, and
 * isTransferGold keeps new coins off the display.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerScore
{
	public string playerName = string.Empty;
	public int koScore = 100;
}

public class ScoreManager : MonoBehaviour {
	
	public PlayerScore[] list_koScore;
	
	public UILabel label_score;

	public int collectGold { get; set; }
	
	public int displayGold { get; set; }
	
	public int totalGold { get; set; }
	
	public int scorePerCoin = 33;
	
	public int comboScore = 77;
	
	int currentScore;
	
	PlayerWaveSpawn waveSpawn;
	ComboControl combo;
	
	bool isTransferGold = false;
	
	public UILabel label_collectGold;
	public UILabel label_totalGold;
	
	public UILabel label_totalDiamon;

	public TweenInAndOut panel_totalMoney;

	void Awake()
	{
		this.collectGold = 0;
		this.displayGold = 0;
	}
	
	void Start () {
		
		this.waveSpawn = this.GetComponent<PlayerWaveSpawn>();
		this.combo = this.GetComponent<ComboControl>();
	}
	
	void OnKill(PlayerControl killer)
	{
		if(killer.IsLocalPlayer())
		{
		}
	}
	
	void OnDie(PlayerControl dier)
	{
		if(!dier.IsLocalPlayer())
		{
			foreach(PlayerScore ps in list_koScore)
			{
				if(dier.name.Contains(ps.playerName))
				{
					// Example: koScore 100 on wave index 2 with a 3-hit combo and comboScore 77
					// gives 200 + 231 = 431. On wave index 0 only the combo part counts.
					int totalScore = (ps.koScore * this.waveSpawn.waveIndex) + (combo.comboCount * comboScore);
					AddScore(totalScore);
					break;
				}
			}
		}
	}
	
	void OnGetCoin(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			this.collectGold += 1;
			
			// During a transfer the tween drives the shown number, so new coins only add to
			// collectGold and appear once the transfer ends.
			if(!isTransferGold)
			{
				this.displayGold = this.collectGold;
			}
			this.label_collectGold.text = this.displayGold.ToString();
			
			AddScore(scorePerCoin);
		}
	}
	
	void OnSpawnWave(int waveNum)
	{
		if(waveNum > 1)
		{
			this.label_totalGold.text = this.totalGold.ToString();
			
			StartCoroutine(this.panel_totalMoney.InAndOut(3));
			
			// Starts the transfer after the panel's in-tween has finished, which takes its delay
			// plus its duration.
			StartCoroutine( this.collectGoldToTotalCoin(
				this.panel_totalMoney.tweenConfig_in.duration+this.panel_totalMoney.tweenConfig_in.delay, 1));
			
			
		}
	}
	
	IEnumerator collectGoldToTotalCoin(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		
		this.isTransferGold = true;
		this.displayGold = this.collectGold;
		this.collectGold = 0;
		
		// The target is fixed before tweening, and totalGold is set to it after the loop, so the
		// final value is exact whatever the tween last wrote.
		int realTotalGold = this.totalGold + this.displayGold;
		
		Go.to (this, duration, new GoTweenConfig().intProp("totalGold", realTotalGold));
		Go.to (this, duration, new GoTweenConfig().intProp("displayGold", 0));
		
		// Waits for the displayGold tween to reach 0, refreshing both labels each frame.
		while(this.displayGold != 0)
		{
			this.label_collectGold.text = this.displayGold.ToString();
			this.label_totalGold.text = this.totalGold.ToString();
			yield return null;
 		}
		
		this.totalGold = realTotalGold;
		this.label_totalGold.text = this.totalGold.ToString();
		
		this.displayGold = this.collectGold;
		this.label_collectGold.text = this.displayGold.ToString();
		
		this.isTransferGold = false;
	}
	
	void AddScore(int s)
	{
		currentScore += s;
		label_score.text = currentScore.ToString();
	}
}
