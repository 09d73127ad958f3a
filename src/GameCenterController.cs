/*
 * Wraps the Unity Social API for one local user. Init starts authentication, and its callback sets
 * isLoadComplete whether or not it succeeded, but sets isAuthenticate and the user details only on
 * success. Showing the leaderboard and reporting scores are skipped until authentication has
 * succeeded. FeedLocalLeaderboard rebuilds list_localScore from an asynchronous score load,
 * choosing the range from the rank stored by the previous load. ReportScoreAndWave sends two
 * independent reports to two leaderboard IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

[Serializable]
public class GameCenterController
{
	public string scoreLeaderboardID;
	public string waveLeaderboardID;

	/// <summary>
	/// Not serialized, so a restored instance holds false and must authenticate again before it can
	/// show or report anything.
	/// </summary>
	[NonSerialized]
	public bool isAuthenticate = false;
	public bool isLoadComplete = false;
	
	public string userID = string.Empty;
	public string userName = string.Empty;
	
	public List<LeaderboardItemModel> list_localScore;
	
	private bool isScoreReportCompleted = false;
	private bool isWaveReportCompleted = false;
	
	
	/// <summary>
	/// Stays -1 until the first score load returns, and -1 counts as "10 or less" when the range is
	/// chosen.
	/// </summary>
	private int localRank = -1;
	
	public  bool isFeedLocalLeaderboardCompleted = false;
	
	
	

	public void Init()
	{
		isLoadComplete = false;
		Social.localUser.Authenticate((bool isAuthenticateVal) => {
			HandleUserAuthenticate(isAuthenticateVal);
    	});
	}
	
	
	
	
	void HandleUserAuthenticate(bool isAuthenticateVal)
	{
		isLoadComplete = true;
		if(isAuthenticateVal)
		{
			isAuthenticate = isAuthenticateVal;
			userID = Social.localUser.id;
			userName = Social.localUser.userName;
		}else
		{
			MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Error","Can't reported score to server.","OK");
		}
	}
	
	

	
	// Show Social GameCenter
	public void ShowLeaderboard()
	{
		if(isAuthenticate)
		{
			Social.ShowLeaderboardUI();
		}
	}

	public void FeedLocalLeaderboard()
	{

		list_localScore = new List<LeaderboardItemModel>();


		isFeedLocalLeaderboardCompleted = false;
		ILeaderboard myLearderBoard = Social.CreateLeaderboard();
		myLearderBoard.id = scoreLeaderboardID;
		// Ranks of 10 or less, including the initial -1, request the first ten scores; higher
		// ranks build the range from the rank stored by the last load.
		if(localRank<=10)
		{
			myLearderBoard.range = new Range(1,10);
		}
		else
		{
			myLearderBoard.range = new Range(localRank-5,localRank+5);
		}
		myLearderBoard.timeScope = TimeScope.AllTime;
		myLearderBoard.userScope = UserScope.Global;
		// The callback runs later. The list was reset before the load, so it stays empty until the
		// callback fills it, and the completed flag is set before the loop adds the scores.
		myLearderBoard.LoadScores((bool result) => 
		{
			// Stored so that the next FeedLocalLeaderboard call picks its range from this rank.
			localRank = myLearderBoard.localUserScore.rank;
			Debug.Log("Received " + myLearderBoard.scores.Length + " scores");
			isFeedLocalLeaderboardCompleted = true;
			foreach(IScore score in myLearderBoard.scores)
			{
				LeaderboardItemModel model = new LeaderboardItemModel(score.userID,score.value,score.rank);
				list_localScore.Add(model);
			}
		});


	}

	#region ReportScoreAndWave
	
	void ReportScore(long score)
	{
		// report score
		if(isAuthenticate)
		{
			// The outcome only arrives through the callback; a failed report leaves
			// isScoreReportCompleted false.
			Social.ReportScore(score,scoreLeaderboardID,(bool isReported) => {
				HandleReportScore(isReported);
			});
		}
	}
	
	void ReportWave(long wave)
	{
		// report wave
		if(isAuthenticate)
		{
			Social.ReportScore(wave,waveLeaderboardID,(bool isReported) => {
				HandleReportWave(isReported);
			});
		}
	}
	
	
	void HandleReportScore(bool isReportCompleted)
	{
		if(isReportCompleted)
		{
			isScoreReportCompleted = true;
		}
	}
	
	void HandleReportWave(bool isReportCompleted)
	{
		if(isReportCompleted)
		{
			isWaveReportCompleted = true;
		}
	}

	/// <summary>
	/// Score and wave go out as two separate calls, and neither waits for the other's result.
	/// </summary>
	public void ReportScoreAndWave(long score,long wave)
	{
		ReportScore(score);
		ReportWave(wave);
	}
	#endregion
}
