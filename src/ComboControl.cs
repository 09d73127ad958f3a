/*
 * Counts the local player's consecutive hits and shows the count as two digit sprites, a COMBO
 * word and a rank badge that climbs every rankUpEvery hits. OnDamage raises the count when the
 * local player deals damage and breaks it, showing the break word, when the local player takes
 * damage. Update hides everything once hideComboAfter seconds pass since the last hit or break,
 * and OnDie hides the display when the local player dies.
 */
using UnityEngine;
using System.Collections;

public class ComboControl : MonoBehaviour {

	public Transform	comboNum_10;
	public Transform	comboNum_0;
	UISprite			sprite0;
	UISprite			sprite10;

	public Transform 	comboWord;
	public Transform[]	comboRank;

	public TweenObject	breakWord;

	public MyTweenConfig comboNumTweenConfig;
	public MyTweenConfig comboWordTweenConfig;
	public MyTweenConfig comboRankTweenConfig;


	GoTween tweenNum10;
	GoTween tweenNum0;
	GoTween tweenCombo;
	GoTween[] list_tweenRank;

	GameObject lastRank = null;
	float comboTimeStamp = 0;

	bool isComboOn = false;

	/// <summary>
	/// -1 means no rank shown; the first rank-up moves it to 0.
	/// </summary>
	int rankIndex = -1;

	[System.NonSerialized]
	public int comboCount = 0;
	public int rankUpEvery = 3;
	public float hideComboAfter = 2f;

	void Awake() {
		rankIndex = -1;
		comboCount = 0;

		sprite0 = comboNum_0.GetComponentInChildren<UISprite>();
		tweenNum0 = comboNumTweenConfig.GetTween(comboNum_0);
		comboNum_0.gameObject.SetActive(false);

		sprite10 = comboNum_10.GetComponentInChildren<UISprite>();
		tweenNum10 = comboNumTweenConfig.GetTween(comboNum_10);
		comboNum_10.gameObject.SetActive(false);	

		tweenCombo = comboWordTweenConfig.GetTween(comboWord);
		comboWord.gameObject.SetActive(false);

		list_tweenRank = new GoTween[comboRank.Length];
		for(int i=0; i<list_tweenRank.Length; ++i) {
			list_tweenRank[i] = comboRankTweenConfig.GetTween(comboRank[i]);
			comboRank[i].gameObject.SetActive(false);
		}

		breakWord._tween = comboRankTweenConfig.GetTween(breakWord.transform);
		breakWord.gameObject.SetActive(false);
	}

	void Update() {
		if(isComboOn && Time.time - comboTimeStamp >= hideComboAfter) {
			comboCount = 0;
			rankIndex = -1;
			isComboOn = false;
			comboWord.gameObject.SetActive(false);
			comboNum_0.gameObject.SetActive(false);
			comboNum_10.gameObject.SetActive(false);
			breakWord.gameObject.SetActive(false);

			if(lastRank != null) {
				lastRank.SetActive(false);
			}
		}
	}

	void OnDamage(DamageMessage msg) {
		if(!GameplayLogic.isGamePlaying) {
			return;
		}

		// Only hits by or on the local player matter; a hit on the player with no running combo is
		// ignored.
		if(msg.dealer.myTransform == GameManager.localPlayer) {
			comboCount++;
			isComboOn = true;
			comboTimeStamp = Time.time;
			breakWord.gameObject.SetActive(false);
			
			comboWord.gameObject.SetActive(true);
			tweenCombo.restart(true);
			
			SetNumber(comboCount);
			
			if(comboCount%rankUpEvery == 0) {// increase rank
				rankIndex++;
				
				// With rankUpEvery 3, hits 3, 6 and 9 show ranks 0, 1 and 2; past the last rank
				// the index stays clamped there and its tween replays.
				rankIndex = Mathf.Clamp(rankIndex, 0, comboRank.Length-1);
				comboRank[rankIndex].gameObject.SetActive(true);
				list_tweenRank[rankIndex].restart(true);
				
				if(lastRank != null && lastRank != comboRank[rankIndex].gameObject) {
					lastRank.SetActive(false);
				}
				lastRank = comboRank[rankIndex].gameObject;
			}
		}
		else if(msg.receiver.myTransform == GameManager.localPlayer && comboCount > 0 && isComboOn) {
			comboCount = 0;
			rankIndex = -1;
			// isComboOn stays true here, so Update hides the break word hideComboAfter seconds
			// later.
			comboTimeStamp = Time.time;
			comboNum_0.gameObject.SetActive(false);
			comboNum_10.gameObject.SetActive(false);
			comboWord.gameObject.SetActive(false);
			if(lastRank != null) {
				lastRank.gameObject.SetActive(false);
			}

			breakWord.gameObject.SetActive(true);
			breakWord._tween.restart(true);
		}
	}

	void OnDie(PlayerControl pc) {
		if(!GameplayLogic.isGamePlaying) {
			return;
		}

		if(pc.transform == GameManager.localPlayer) {
			comboNum_0.gameObject.SetActive(false);
			comboNum_10.gameObject.SetActive(false);
			comboWord.gameObject.SetActive(false);
			breakWord.gameObject.SetActive(false);
		}
	}

	IEnumerator HideNum(GameObject obj, float t) {
		yield return new WaitForSeconds(t);
		obj.SetActive(false);
	}
	
	void SetNumber(int num) {
		// Integer division splits the count into digits, so 27 shows 2 and 7; the clamp caps the
		// tens digit at 9.
		int num10 = Mathf.RoundToInt(num/10);

		num10 = Mathf.Clamp(num10, num10, 9);	// set min max value
		int num1 = num%10;

		sprite0.spriteName = num1.ToString();
		tweenNum0.restart(true);
		comboNum_0.gameObject.SetActive(true);


		sprite10.spriteName = num10.ToString();
		tweenNum10.restart(true);
		comboNum_10.gameObject.SetActive(true);
	}
}
