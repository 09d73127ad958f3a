/*
 * Tracks the gold and score gathered during play and animates their labels. Gold starts from the
 * saved balance and grows by goldMultiply per coin. Score grows from kills, which carry a combo
 * bonus, and from waves after the first. Update starts a one-second tween whenever a collected
 * total moves away from its last target. AddScore shows a wording label for wordingDuration
 * seconds and restarts the timer on each call.
 */
using UnityEngine;
using System.Collections;


public class InGameGoldAndScoreManager : MonoBehaviour {
	
	
	public	UILabel	lable_gold;
	
	private GoTween tween_gold;
	public int displayGold{get; set;}
	private int currentGold;
	private int collectGold;
	public int totalGold{get{return collectGold;}}
	
	public int goldMultiply = 1;
	
	
	public UILabel	lable_score;
	private GoTween tween_score;
	private int currentScore;
	private int	collectScore;
	public int totalScore{get{return collectScore;}}
	public int displayScore{get;set;}
	
	public ComboControl	comboControl;
	public UILabel		lable_wording;
	public int killScore =100;
	public int waveScore = 1000;
	public float wordingDuration = 2f;
	
	
	void Start()
	{
		// Gold starts at the stored balance while currentGold is 0, so the first Update tweens the
		// label up from zero.
		collectGold = MonoSingleton<DataManager>.instance.goldAndDiamon.gold;
		currentGold = 0;
		collectScore = 0;
		currentScore = 0;
		displayScore = 0;
		// Adding zero with empty wording still starts the wording show and hide cycle once.
		AddScore(0,string.Empty);
	}
	
	void Update()
	{
		
		if(currentGold!=collectGold)
		{
			if(tween_gold!=null)
			{
				tween_gold.complete();
				tween_gold = null;
			}
			// The display is set back to the previous target so that the new tween starts from
			// there.
			displayGold = currentGold;
			currentGold = collectGold;
			tween_gold = Go.to(this,1f,new GoTweenConfig().intProp("displayGold",currentGold));
		}
		
		lable_gold.text = displayGold.ToString("#,##0");
		
		if(currentScore != collectScore)
		{
			if(tween_score != null)
			{
				tween_score.complete();
				tween_score = null;
			}
			displayScore = currentScore;
			currentScore = collectScore;
			tween_score = Go.to(this,1f,new GoTweenConfig().intProp("displayScore",currentScore));
		}
		lable_score.text = "SCORE " + displayScore.ToString("#,##0");
		
	}
	
	void OnGetCoin()
	{
		collectGold+=goldMultiply;
	}
	
	
	/// track score///
	void OnKill(PlayerControl killer)
	{
		if(killer.IsLocalPlayer())
		{
			// Example: killScore 100 with a combo of 10 gives 0.1, so the kill is worth 100 + 10 =
			// 110.
			float comboMulti = comboControl.comboCount / 100f;
			// eg 10 combo just add 10%
			int comboBonus = killScore + Mathf.FloorToInt(killScore*comboMulti);

			AddScore(comboBonus,"KO + " + killScore + "\nCOMBO BONUS + " + comboControl.comboCount + "%");
		}
	}
	
	void OnSpawnWave(int waveNum)
	{
		// Wave 1 gives nothing; wave 3 with waveScore 1000 gives 3000.
		if(waveNum>1)
		{
			int waveBonus = waveNum*waveScore;
			AddScore(waveBonus,"WAVE BONUS + "+waveBonus.ToString("#,##0"));
		}
	}
	
	void AddScore(int addScore,string wording)
	{
		collectScore+=addScore;
		lable_wording.text = wording;
		
		// Stopping by name ends the earlier timer, so the hide message comes wordingDuration after
		// the latest score.
		StopCoroutine("ShowWording");
		StartCoroutine("ShowWording",wordingDuration);
	}
	
	
	IEnumerator ShowWording(float showLen)
	{
		SendMessage("OnTriggerMessage","OnShowWording");
		yield return new WaitForSeconds(showLen);
		SendMessage("OnTriggerMessage","OnHideWording");
	}
}
