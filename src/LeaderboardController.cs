/*
 * Loads the Facebook leaderboard as a chain of requests, each started from the previous success
 * callback. First the app scores fill the grid, then the player's own score fills
 * meLeaderboardItem and is stored as the high score, then invitable friends are appended as invite
 * rows. The callbacks are passed by method name, so renaming a method breaks its step. Either
 * failure callback for the score requests marks Facebook as disconnected, saves, and ends the
 * chain.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardController : MonoBehaviour {
	public UIGrid grid;
	public GameObject leaderboardItemPrefab;
	
	public LeaderboadItem meLeaderboardItem;
	
	public void Init(){
		MonoSingleton<AbFacebookManager>.instance.ReadAppScores(gameObject, "OnReadScoresComplete", "OnReadScoresFail");
		// The loader's timeout is 10 and points back to OnReadScoresTimeOut. NativeSingleton
		// creates it only if no loader widget already exists.
		MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Loading Score...", gameObject, 10, "OnReadScoresTimeOut");
	}
	
	IEnumerator WaitOneFrameToReadScores(){
		yield return null;
		MonoSingleton<AbFacebookManager>.instance.ReadAppScores(gameObject, "OnReadScoresComplete", "OnReadScoresFail");
		MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Loading Score...", gameObject, 10, "OnReadScoresTimeOut");
	}
	
	
	/// <summary>
	/// Only closes the loader; a completion that arrives later still runs and continues the chain.
	/// </summary>
	void OnReadScoresTimeOut(){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
	}
	
	void OnReadScoresComplete(FbScores fbScores){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
		
		foreach(FbScoreData scoreData in fbScores.data){
			// NGUITools.AddChild clones the prefab under the grid, one row per score entry.
			GameObject item = NGUITools.AddChild(grid.gameObject, leaderboardItemPrefab);
			LeaderboadItem leaderboardItem = item.GetComponent<LeaderboadItem>();
			leaderboardItem.Init(scoreData);
		}
		
		// The grid lays out the new rows together on its next update instead of once per row.
		grid.repositionNow = true;
		
		ReadMeScore();
	}
	
	void OnReadScoresFail(){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
		
		MonoSingleton<DataManager>.instance.isConnectedFB = false;
		MonoSingleton<DataManager>.instance.Save();
	}
	
	void ReadMeScore(){
		MonoSingleton<AbFacebookManager>.instance.ReadMeScores(gameObject, "OnReadMeScoreComplete", "OnReadMeScoreFail");
		MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Loading Score...", gameObject, 10, "OnReadMeScoreTimeOut");
	}
	
	void OnReadMeScoreTimeOut(){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
	}
	
	void OnReadMeScoreComplete(FbScores fbScores){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
		
		// Guards against a null result or an empty list; the first entry is taken as the player's
		// own score.
		if(fbScores != null && fbScores.data.Count > 0){
			FbScoreData meScore = fbScores.data[0];
			meLeaderboardItem.Init(meScore);
			
			// The server score overwrites the locally stored high score and is saved at once.
			MonoSingleton<DataManager>.instance.highScore = meScore.score;
			MonoSingleton<DataManager>.instance.Save();
		}
		
		// Invitable friends are requested whether or not an own score was found.
		RequestInvitableFriends();
	}
	
	void OnReadMeScoreFail(){
		MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
		
		MonoSingleton<DataManager>.instance.isConnectedFB = false;
		MonoSingleton<DataManager>.instance.Save();
	}
	
	void RequestInvitableFriends(){
		MonoSingleton<AbFacebookManager>.instance.RequestInviteFriends(gameObject, 5, "OnCompleteInvitableFriends", "OnFailInvitableFriends");
	}
	
	void OnCompleteInvitableFriends(InviteFriends invitableFriends){
		// Invite rows are added to the same grid after the score rows.
		foreach(InviteFriendData inviteData in invitableFriends.data){
			GameObject item = NGUITools.AddChild(grid.gameObject, leaderboardItemPrefab);
			LeaderboadItem leaderboardItem = item.GetComponent<LeaderboadItem>();
			leaderboardItem.Init(inviteData);
		}
		grid.repositionNow = true;
	}
	
	void OnFailInvitableFriends(){
		
	}
}
