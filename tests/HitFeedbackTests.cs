/*
 * Drives duels in the shared test scene and checks the feedback around hits: the combo counter and
 * its rank words, camera shake, slow motion and zoom on wave-ending kills and specials, and the
 * camera rig that follows the player. Each test builds a duel with Duel, deals damage through
 * DoDamage and advances time with Host.Run or Host.Frame. It then reads component state, or the
 * text that OnScreen reports.
 */
using UnityEngine;
using Xunit;

public class HitFeedbackTests : TestScene
{
	[Fact]
	public void LocalHitsCountTheComboAndRankItHidesAfterAPauseAndAHitTakenBreaksIt()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		ComboControl combo = GameplayLogic.gamePlayObject.GetComponent<ComboControl>();
		// After two hits the count shows as digits but no rank word appears yet. The third hit
		// reaches GOOD, and hits four to six reach GREAT, which replaces GOOD.
		for (int i = 0; i < 2; i++) player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.Equal(2, combo.comboCount);
		Assert.True(OnScreen("ComboWord: COMBO"));
		Assert.True(OnScreen("Combo0Digit: [2]"));
		Assert.False(OnScreen("RankGood: GOOD"));
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.True(OnScreen("RankGood: GOOD"));
		for (int i = 0; i < 3; i++) player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.True(OnScreen("RankGreat: GREAT"));
		Assert.False(OnScreen("RankGood: GOOD"));

		// A pause of 2.1 seconds with no hit resets the combo to zero and removes its word from
		// the screen.
		Host.Run(2.1f);
		Assert.Equal(0, combo.comboCount);
		Assert.False(OnScreen("ComboWord: COMBO"));

		// A new combo, after a pause or a break, starts again at the first rank.
		for (int i = 0; i < 3; i++) player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.True(OnScreen("RankGood: GOOD"));
		// A hit taken by the player zeroes the combo at once and shows BREAK.
		enemy.DoDamage(player.photonView, 0.1f, Vector3.zero, 0);
		Assert.Equal(0, combo.comboCount);
		Assert.True(OnScreen("BreakText: BREAK"));
		Assert.False(OnScreen("ComboWord: COMBO"));
		for (int i = 0; i < 3; i++) player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.True(OnScreen("RankGood: GOOD"));
	}

	[Fact]
	public void HitsShakeTheCameraLastOfWaveKillsAndSpecialsZoomAndSlowTimeThenItReturns()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		Camera camera = Camera.main;
		CameraMotion motion = camera.GetComponent<CameraMotion>();
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.Equal(GoTweenState.Running, motion._tween.state);
		Assert.Equal(1f, Time.timeScale);

		// Kills that leave an enemy standing must not slow time; only the last kill of the wave,
		// on the next line, does.
		foreach (PlayerControl other in Enemies()) if (other != enemy) Kill(other, player);
		Host.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Kill(enemy, player);
		Host.Run(0.1f);
		Assert.True(Time.timeScale < 0.5f);
		Assert.True(camera.fieldOfView < 60f);
		// The zoom holds and returns in real time, however slow the game runs meanwhile.
		Host.Run(0.9f);
		Assert.Equal(60f, camera.fieldOfView, 1);
		Host.Run(1.1f);
		Assert.Equal(1f, Time.timeScale);
		// One frame of 0.05 seconds gives a deltaTime of 0.05, which shows the time scale is back
		// to exactly 1.
		Host.Frame(0.05f);
		Assert.Equal(0.05f, Time.deltaTime, 3);

		player.DoSpecial(0);
		Host.Run(0.06f);
		Assert.True(Time.timeScale < 0.5f);
		Assert.True(camera.fieldOfView < 60f);
		Host.Run(1.5f);
		Assert.Equal(1f, Time.timeScale);

		// Two hard hits in one moment: the second's slow motion replaces the first's.
		enemy.DoDamage(player.photonView, 0.1f, Vector3.zero, 1);
		enemy.DoDamage(player.photonView, 0.1f, Vector3.zero, 1);
		Host.Run(0.06f);
		Assert.True(Time.timeScale < 1f);
	}

	[Fact]
	public void CameraFollowsThePlayerAndLeansTowardItsOpponent()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		Transform rig = Find("CameraRig").transform;
		// Three seconds let the rig settle, so its offset from the player is its rest offset.
		Host.Run(3f);
		Vector3 offset = rig.position - player.myTransform.position;
		player.myTransform.position = new Vector3(6, 0, 0);
		// The opponent is 100 units away, so the rig sits at the player's x plus the rest offset.
		enemy.myTransform.position = new Vector3(100, 0, 0);
		Host.Run(4f);
		Assert.Equal(6f + offset.x, rig.position.x, 1);

		enemy.myTransform.position = new Vector3(6, 0, 4);
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		// The opponent is 4 units ahead on z and has just been hit, so the rig moves 2 units
		// toward it, half the gap.
		Host.Run(4f);
		Assert.Equal(offset.z + 2f, rig.position.z, 1);
	}
}
