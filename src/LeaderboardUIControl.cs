/*
 * Shows up to 11 local leaderboard rows from a pooled set of views. ShowScore checks Game Center
 * authentication, requests the local leaderboard, waits a fixed timeout and then fills the rows.
 * If authentication or data fails, it sends leaderboardDoneFunctionName to mainMessageTarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardUIControl : MonoBehaviour {
	public GameObject scoreParent;
	public LeaderboardItemView leaderboardItemViewPrefab;

	public GameObject mainMessageTarget;
	public string leaderboardDoneFunctionName;
	public float timeout = 10.0f;

	List<LeaderboardItemView> list_itemView;

	void Awake() {
		list_itemView = new List<LeaderboardItemView>();
		// Builds 11 hidden rows up front, matching the limit UpdateScore fills.
		for(int i=0; i<11; i++) {
			GameObject obj = (GameObject)Instantiate(leaderboardItemViewPrefab.gameObject);
			obj.transform.parent = scoreParent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			LeaderboardItemView itemView = obj.GetComponent<LeaderboardItemView>();
			list_itemView.Add(itemView);
			obj.SetActive(false);
		}
		// Hides the template so only pooled copies appear in the grid.
		leaderboardItemViewPrefab.gameObject.SetActive(false);
		scoreParent.GetComponent<UIGrid>().Reposition();
	}

	public void ShowScore() {
		StartCoroutine(_ShowScore());
	}

	IEnumerator _ShowScore() {
		// Waits once for the full timeout instead of polling, then checks again.
		if(MonoSingleton<NativeSingleton>.instance.gameCenterController.isAuthenticate == false) {
			yield return new WaitForSeconds(timeout);
		}
		if(MonoSingleton<NativeSingleton>.instance.gameCenterController.isAuthenticate) {
			StartCoroutine(FeedScore());
		} else {
			OnLeaderboardDone();
		}
	}

	IEnumerator FeedScore() {
		MonoSingleton<NativeSingleton>.instance.gameCenterController.FeedLocalLeaderboard();
		// Always waits the whole timeout, even if the feed finishes sooner.
		yield return new WaitForSeconds(timeout);
		if(MonoSingleton<NativeSingleton>.instance.gameCenterController.isFeedLocalLeaderboardCompleted && MonoSingleton<NativeSingleton>.instance.gameCenterController.list_localScore.Count >0) {
			UpdateScore();
		} else {
			OnLeaderboardDone();
		}
	}

	/// <summary>
	/// Sent by method name, so the target must have a method with that exact name.
	/// </summary>
	void OnLeaderboardDone() {
		mainMessageTarget.SendMessage(leaderboardDoneFunctionName);
	}

	void UpdateScore() {
		// Rows beyond the fetched score count are hidden; scores past the eleventh are ignored.
		for(int i=0; i<11; i++) {
			if(i < MonoSingleton<NativeSingleton>.instance.gameCenterController.list_localScore.Count) {
				LeaderboardItemModel model = MonoSingleton<NativeSingleton>.instance.gameCenterController.list_localScore[i];
				list_itemView[i].gameObject.SetActive(true);
				list_itemView[i].Init(model);

			} else {
				list_itemView[i].gameObject.SetActive(false);
			}
		}
		scoreParent.GetComponent<UIGrid>().Reposition();
	}

}
