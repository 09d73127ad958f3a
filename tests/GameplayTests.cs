using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class GameplaySessionTests : TestScene
{
	[Fact]
	public void WavesComeAndLoopStrongerAndDeathEndsTheGameWithItsResultSavedAndReported()
	{
		StartTitle();
		CharacterStat owned = new CharacterStat { hpLevel = 3, mpLevel = 1, damageLevel = 1, characterLevel = 4 };
		DataManager.instance.charInventory.AddChracter("SEVEN", owned);
		PlayerControl player = StartGame("SEVEN");
		Assert.Equal("SEVEN(Clone)", player.name);
		Assert.Equal(21.5f, player.MaxHp);
		Assert.Equal(4, player.charStat.characterLevel);
		Assert.True(GameplayLogic.isGamePlaying);

		Host.Run(3.1f);
		PlayerControl[] wave = Enemies();
		Assert.Equal(2, wave.Length);
		Assert.NotEqual(RestZone.staticTransform.position, wave[0].myTransform.position);
		Assert.Equal(RestZone.staticTransform.position, wave[1].myTransform.position);
		Assert.False(wave[1].canControl);
		Host.Run(0.5f);
		Assert.True(wave[1].canControl);
		Assert.Equal(0, wave[0].team);
		Assert.True(OnScreen("Wave0Digit: [1]"));
		Assert.Equal(1, DataManager.instance.maxWave);

		foreach (PlayerControl enemy in wave) Kill(enemy, player);
		Host.Run(3.6f);
		Assert.True(OnScreen("Wave0Digit: [2]"));
		Host.Run(1f);
		PlayerControl[] second = Enemies();
		Assert.Equal(4, second.Length);
		foreach (PlayerControl enemy in second) if (!enemy.isDie) { Assert.Equal(1, enemy.team); Kill(enemy, player); }
		Host.Run(4.1f);
		PlayerControl[] third = System.Array.FindAll(Enemies(), e => !e.isDie);
		Assert.Equal(2, third.Length);
		Assert.Equal(0, third[0].team);
		Assert.Equal(1f, third[0].charStat.hpLevel);
		Assert.Equal(3, DataManager.instance.maxWave);

		InGameGoldAndScoreManager round = GameplayLogic.gamePlayObject.GetComponent<InGameGoldAndScoreManager>();
		int score = round.totalScore;
		DataManager.instance.isConnectedFB = true;
		Assert.Equal(4 * 100 + (1 + 2) * 2 + 2000 + 3000, score);
		Kill(player, third[0]);
		Assert.False(GameplayLogic.isGamePlaying);
		Assert.True(Find("ResultUI") != null);
		Assert.False(Find("HUD") != null);
		Assert.Equal(score, DataManager.instance.highScore);
		Assert.Equal(round.totalGold, DataManager.instance.goldAndDiamon.gold);
		Host.Run(0.2f);
		Assert.Equal(score, FB.Scores[FB.Me.id]);
		ILeaderboard board = Social.CreateLeaderboard();
		board.id = "wave";
		board.LoadScores(ok => { });
		Assert.Equal(3, board.scores[0].value);

		Send("GameLogic", "OnToTitle");
		Host.Frame();
		Assert.Equal("2_Title", Application.loadedLevelName);
	}
}
