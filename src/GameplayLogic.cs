using UnityEngine;

/// <summary>
/// The gameplay level's flow, on the object tagged "main" that the game's messages go to. As the
/// level wakes it spawns the local player as the chosen character; the local player's death stops
/// play until a revive continues it or the dead items time out, which ends the game.
/// </summary>
public class GameplayLogic : MonoBehaviour
{
	public static GameObject gamePlayObject;
	public static bool isGamePlaying = false;
	public static bool gameStart = false;

	void Awake()
	{
		if(!PhotonNetwork.connected || PhotonNetwork.room == null)
		{
			Debug.LogWarning("WORNING:: reload start scene");
			Application.LoadLevel("1_BeginScene");
			return;
		}
		gamePlayObject = gameObject;

		string character = (string)PhotonNetwork.player.customProperties["Character"];
		GameObject player = PhotonNetwork.Instantiate(character, Vector3.zero, Quaternion.identity, 0);
		PlayerControl pc = player.GetComponent<PlayerControl>();
		if(MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(character))
		{
			pc.SetStat(MonoSingleton<DataManager>.instance.charInventory.GetCharacterStat(character));
		}
		GameManager.localPlayer = player.transform;
		pc.DoReSpawn();

		gameStart = true;
		isGamePlaying = true;
	}

	void OnDie(PlayerControl pc)
	{
		if(pc.IsLocalPlayer())
		{
			isGamePlaying = false;
			SendMessage("OnMyPlayerDie");
		}
	}

	void OnContinue()
	{
		isGamePlaying = true;
	}

	void OnDeadItemTimeOut()
	{
		gameStart = false;
		InGameGoldAndScoreManager goldAndScore = GetComponent<InGameGoldAndScoreManager>();
		DataManager data = MonoSingleton<DataManager>.instance;
		data.goldAndDiamon.gold = goldAndScore.totalGold;
		bool isNewHighScore = goldAndScore.totalScore > data.highScore;
		if(isNewHighScore)
		{
			data.highScore = goldAndScore.totalScore;
		}
		data.Save();

		MonoSingleton<NativeSingleton>.instance.gameCenterController.ReportScoreAndWave(goldAndScore.totalScore, GetComponent<PlayerWaveSpawn>().totalWave);
		if(isNewHighScore && data.isConnectedFB)
		{
			MonoSingleton<AbFacebookManager>.instance.PostScore(gameObject, goldAndScore.totalScore, "OnPostScoreCompleted", "OnPostScoreFailed");
		}
		SendMessage("OnResult");
	}

	void OnPlayerReadyToSpawn(PlayerControl pc)
	{
	}

	void OnPostScoreCompleted()
	{
	}

	void OnPostScoreFailed()
	{
	}

	void OnToTitle()
	{
		Application.LoadLevel("2_Title");
	}
}
