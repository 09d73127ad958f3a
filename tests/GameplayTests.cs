/*
 * These tests play game sessions through the test scene. They cover waves, their teams and enemy
 * levels, and a game over with its score saved, posted to FB and reported to the Social board.
 * They also cover pick-ups and the magnet, in-game items, the revive countdown, and HUD bars and
 * cooldowns. Smaller rules of wave spawning, items, item buttons and the item manager are tested
 * as well. Each test moves simulated time with Host.Run or Host.Frame, and the timings in its
 * checks depend on those steps.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class GameplaySessionTests : TestScene
{
	[Fact]
	public void WavesComeAndLoopStrongerAndDeathEndsTheGameWithItsResultSavedAndReported()
	{
		StartTitle();
		// StartGame("SEVEN") must use these owned stats, which give a MaxHp of 21.5 and level 4.
		CharacterStat owned = new CharacterStat { hpLevel = 3, mpLevel = 1, damageLevel = 1, characterLevel = 4 };
		DataManager.instance.charInventory.AddChracter("SEVEN", owned);
		PlayerControl player = StartGame("SEVEN");
		Assert.Equal("SEVEN(Clone)", player.name);
		Assert.Equal(21.5f, player.MaxHp);
		Assert.Equal(4, player.charStat.characterLevel);
		Assert.True(GameplayLogic.isGamePlaying);

		// At 3.1 s the first wave has two enemies: one placed elsewhere, and one at the rest zone
		// that cannot be controlled until 0.5 s later.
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

		// Once both are killed, wave 2 shows on screen after 3.6 s, and 1 s later Enemies() has
		// four entries.
		foreach (PlayerControl enemy in wave) Kill(enemy, player);
		Host.Run(3.6f);
		Assert.True(OnScreen("Wave0Digit: [2]"));
		Host.Run(1f);
		PlayerControl[] second = Enemies();
		Assert.Equal(4, second.Length);
		// Only the live ones are killed here, and each of them must be on team 1.
		foreach (PlayerControl enemy in second) if (!enemy.isDie) { Assert.Equal(1, enemy.team); Kill(enemy, player); }
		Host.Run(4.1f);
		// The third wave is back on team 0 at hpLevel 1, and maxWave reaches 3.
		PlayerControl[] third = System.Array.FindAll(Enemies(), e => !e.isDie);
		Assert.Equal(2, third.Length);
		Assert.Equal(0, third[0].team);
		Assert.Equal(1f, third[0].charStat.hpLevel);
		Assert.Equal(3, DataManager.instance.maxWave);

		InGameGoldAndScoreManager round = GameplayLogic.gamePlayObject.GetComponent<InGameGoldAndScoreManager>();
		int score = round.totalScore;
		// Set before the game over, so the final score is posted to FB.
		DataManager.instance.isConnectedFB = true;
		// The expected score is 400 + 6 + 2000 + 3000 = 5406.
		Assert.Equal(4 * 100 + (1 + 2) * 2 + 2000 + 3000, score);
		// A hit of 1000 ends the game at once. Play stops, the result shows, the HUD goes, and the
		// player ends up more than 50 units from that enemy. The high score and gold are also
		// saved.
		third[0].DoDamage(player.photonView, 1000f, Vector3.zero, 1);
		Assert.False(GameplayLogic.isGamePlaying);
		Assert.True(Find("ResultUI") != null);
		Assert.True(Vector3.Distance(player.myTransform.position, third[0].myTransform.position) > 50f);
		Assert.False(Find("HUD") != null);
		Assert.Equal(score, DataManager.instance.highScore);
		Assert.Equal(round.totalGold, DataManager.instance.goldAndDiamon.gold);
		Host.Run(0.2f);
		Assert.Equal(0f, player.myTransform.position.y, 2);
		// After game over, time runs slower than real time.
		Assert.True(Time.timeScale < 1f);
		Assert.Equal(score, FB.Scores[FB.Me.id]);
		ILeaderboard board = Social.CreateLeaderboard();
		board.id = "wave";
		board.LoadScores(ok => { });
		// The top score on the "wave" board is the wave reached, 3.
		Assert.Equal(3, board.scores[0].value);

		// Going to the title restores timeScale 1 and fixedDeltaTime 0.02.
		Tap("ToTitle");
		Host.Frame();
		Assert.Equal("2_Title", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
		// With timeScale 1, Time.Advance gives deltaTime = min(0.05 × 1, 0.3333333) = 0.05.
		Host.Frame(0.05f);
		Assert.Equal(0.05f, Time.deltaTime, 3);
	}
}

public class DropTests : TestScene
{
	/// <summary>
	/// Lists the active children of the FX object whose names start with the prefix; a drop that
	/// has been picked up is no longer active.
	/// </summary>
	static List<Transform> Drops(string prefix)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in Find("FX").transform) if (t.gameObject.activeSelf && t.name.StartsWith(prefix)) list.Add(t);
		return list;
	}

	// The drop and the player meet on the ground away from the other drops; the player then stands
	// clear of them.
	static void PickUp(PlayerControl player, Transform drop)
	{
		// The drop sits at 0.2 above the ground, and 0.06 s is enough for it to be picked up.
		drop.position = new Vector3(10, 0.2f, -10);
		player.myTransform.position = new Vector3(10, 0, -10);
		Host.Run(0.06f);
		player.myTransform.position = new Vector3(15, 0, 15);
	}

	[Fact]
	public void HitsAndKillsDropPickUpsThatFallToTheGroundAndAddGoldHpMpAndScoreAndTheMagnetPullsThemIn()
	{
		PlayerControl player = StartGame();
		Host.Run(3.6f);
		PlayerControl enemy = Enemies()[0];
		// The second enemy is moved to x = -60, away from the first enemy and from the pick-up
		// spot.
		Enemies()[1].myTransform.position = new Vector3(-60, 0, 0);
		player.myTransform.position = new Vector3(15, 0, 15);
		InGameGoldAndScoreManager round = GameplayLogic.gamePlayObject.GetComponent<InGameGoldAndScoreManager>();

		// A hit of 0.1 drops one coin and one health, but no mana. After 1.5 s the coin rests at y
		// = 0.15.
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.Single(Drops("Coin"));
		Assert.Single(Drops("Health"));
		Assert.Empty(Drops("Mana"));
		Host.Run(1.5f);
		Assert.Equal(0.15f, Drops("Coin")[0].position.y, 2);

		// The player is hurt by 2 first, so the health pick-up's +1 HP can be seen.
		enemy.DoDamage(player.photonView, 2f, Vector3.zero, 0);
		float hp = player.Hp;
		PickUp(player, Drops("Coin")[0]);
		// One coin brings the round gold to 1001 and the KoScore label to "33".
		Assert.Equal(1001, round.totalGold);
		Assert.Equal("33", Find("KoScore").GetComponent<UILabel>().text);
		PickUp(player, Drops("Health")[0]);
		Assert.Equal(hp + 1f, player.Hp);
		Assert.Empty(Drops("Coin"));

		// The kill shows this wording, and 4 s later there are two mana drops and at least two
		// coins.
		Kill(enemy, player);
		Assert.Equal("KO + 100\nCOMBO BONUS + 1%", Find("Wording").GetComponent<UILabel>().text);
		Host.Run(4f);
		Assert.Equal(2, Drops("Mana").Count);
		Assert.True(Drops("Coin").Count >= 2);
		Assert.Equal(0.15f, Drops("Mana")[0].position.y, 2);

		// MP is emptied first, so the mana pick-up's +2 can be seen.
		player.DoSetMp(player, 0f);
		PickUp(player, Drops("Mana")[0]);
		Assert.Equal(2f, player.Mp);
		Host.Run(1f);
		// The label uses "#,##0" with the current culture, so 1001 reads "1,001" where commas
		// group digits.
		Assert.Equal(round.totalGold.ToString("#,##0"), Find("RoundGold").GetComponent<UILabel>().text);

		int gold = round.totalGold;
		player.GetComponent<AutoMagnet>().radius = 3f;
		// The coin is spawned 2.5 units along x and 0.5 up from the player, inside the 3-unit
		// radius. Within 1.5 s it must be collected for +1 gold.
		Transform coin = PoolManager.Pools["FX"].Spawn(((GameObject)Resources.Load("Coin")).transform, player.myTransform.position + new Vector3(2.5f, 0.5f, 0), Quaternion.identity);
		Host.Run(1.5f);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(gold + 1, round.totalGold);
	}
}

public class ItemInGameTests : TestScene
{
	[Fact]
	public void OwnedItemsActOnTheirPagesAndTheirEffectsEndOnTimeOrDeath()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("MAGNET");
		DataManager.instance.inventory.AddItem("ARMOR", 1);
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 1);
		DataManager.instance.inventory.AddItem("DOUBLE DAMAGE", 1);
		DataManager.instance.inventory.AddItem("DOUBLE COIN");
		PlayerControl player = StartGame();
		// The owned magnet and double coin act from the start of the game: radius 3 and a gold
		// multiplier of 2.
		Assert.Equal(3f, player.GetComponent<AutoMagnet>().radius);
		Assert.Equal(2, GameplayLogic.gamePlayObject.GetComponent<InGameGoldAndScoreManager>().goldMultiply);
		Assert.True(OnScreen("Quantity: 1"));

		// Tapping uses the only ARMOR owned: the quantity goes to 0, armor to 3 and the icon
		// disappears. One hit of 1 then takes the armor to 2.
		Tap("icon_ARMOR");
		Assert.Equal(0, DataManager.instance.inventory.GetItemQuantity("ARMOR"));
		Assert.Equal(3, player.armor.armorValue);
		Assert.False(Find("icon_ARMOR") != null);
		Host.Run(3.6f);
		PlayerControl enemy = Enemies()[0];
		enemy.DoDamage(player.photonView, 1f, Vector3.zero, 0);
		Assert.Equal(2, player.armor.armorValue);

		// Double damage turns 0.1 into 0.2, and after 10.1 s a hit of 0.1 is back to 0.1.
		Tap("icon_DOUBLE DAMAGE");
		float hp = enemy.Hp;
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.Equal(hp - 0.2f, enemy.Hp, 4);
		Host.Run(10.1f);
		hp = enemy.Hp;
		player.DoDamage(enemy.photonView, 0.1f, Vector3.zero, 0);
		Assert.Equal(hp - 0.1f, enemy.Hp, 4);

		// Death clears the armor and opens DeadItems, because FINAL LIGHT is owned.
		Kill(player, enemy);
		Host.Frame();
		Assert.Equal(0, player.armor.armorValue);
		Assert.True(Find("DeadItems") != null);
	}

	[Fact]
	public void DeathOffersTheReviveItemsWithACountdownThatTimesOutIntoGameOverOrRevives()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 2);
		PlayerControl player = StartGame();
		Assert.False(Find("DeadItems") != null);
		Host.Run(3.6f);
		PlayerControl enemy = Enemies()[0];

		Kill(player, enemy);
		Assert.True(Find("DeadItems") != null);
		// The countdown starts at 9 and shows 6 after 3.1 s. Tapping FINAL LIGHT revives the
		// player at full HP and leaves one in stock.
		Assert.True(OnScreen("ContinueNum: 9"));
		Assert.False(GameplayLogic.isGamePlaying);
		Host.Run(3.1f);
		Assert.True(OnScreen("ContinueNum: 6"));
		Tap("icon_FINAL LIGHT");
		Assert.True(GameplayLogic.isGamePlaying);
		Assert.False(Find("DeadItems") != null);
		Assert.False(player.isDie);
		Assert.Equal(player.MaxHp, player.Hp);
		Assert.Equal(1, DataManager.instance.inventory.GetItemQuantity("FINAL LIGHT"));

		// A second death goes straight to the result, even though one FINAL LIGHT is still owned.
		Kill(player, enemy);
		Assert.False(Find("DeadItems") != null);
		Assert.True(Find("ResultUI") != null);
	}

	[Fact]
	public void UnusedReviveItemsTimeOutIntoGameOver()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 1);
		PlayerControl player = StartGame();
		Host.Run(3.6f);
		Kill(player, Enemies()[0]);
		// The countdown runs out between 9.9 s and 10.1 s after death, and then the result
		// replaces DeadItems.
		Host.Run(9.9f);
		Assert.False(Find("ResultUI") != null);
		Host.Run(0.2f);
		Assert.True(Find("ResultUI") != null);
		Assert.False(Find("DeadItems") != null);
	}
}

public class HudTests : TestScene
{
	static float Fill(string name) { return Find(name).GetComponent<UISprite>().fillAmount; }

	[Fact]
	public void BarsFillOnRespawnAndFollowHitsAndTheSkillAndItemButtonsShowTheirCooldowns()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("ARMOR", 2);
		PlayerControl player = StartGame();
		Host.Run(1f);
		Assert.Equal(1f, Fill("Hp0"));
		Assert.Equal(1f, Fill("Mp0"));
		Host.Run(3f);
		Assert.True(OnScreen("Face1: [balton]"));
		PlayerControl enemy = Enemies()[0];
		enemy.DoDamage(player.photonView, 2f, Vector3.zero, 0);
		Host.Run(0.6f);
		// HP fill maps HP onto 0.5 to 1: at half HP, 0.5 × 0.5 + 0.5 = 0.75.
		Assert.Equal((player.Hp / player.MaxHp) * 0.5f + 0.5f, Fill("Hp0"), 3);

		Assert.Equal(Color.white, Find("SkillFill").GetComponent<UISprite>().color);
		// Just after a special, the skill fill is gray and nearly empty. After 5.5 s it must be
		// full and white again.
		player.DoSpecial(0);
		Host.Run(0.06f);
		Assert.Equal(Color.gray, Find("SkillFill").GetComponent<UISprite>().color);
		Assert.True(Fill("SkillFill") < 0.1f);
		Host.Run(5.5f);
		Assert.Equal(1f, Fill("SkillFill"));
		Assert.Equal(Color.white, Find("SkillFill").GetComponent<UISprite>().color);

		Tap("icon_ARMOR");
		// A second tap right after the first is refused, and the cooldown mask is full. The button
		// is still disabled at 20 s and enabled again by 40.1 s.
		Assert.False(Program.Tap("icon_ARMOR"));
		Assert.Equal(1f, Fill("CooldownMask"));
		Host.Run(20f);
		Assert.False(Find("icon_ARMOR").GetComponent<UIButton>().isEnabled);
		Host.Run(20.1f);
		Assert.True(Find("icon_ARMOR").GetComponent<UIButton>().isEnabled);
	}
}

public class GameplayRulesTests : TestScene
{
	[Fact]
	public void LastOfWaveIsTheOnlyOneLeftStanding()
	{
		PlayerControl player = StartGame();
		Host.Run(3.6f);
		PlayerWaveSpawn waves = GameplayLogic.gamePlayObject.GetComponent<PlayerWaveSpawn>();
		PlayerControl[] wave = Enemies();
		// IsLastOfWave is true only for the live enemy once the other is dead. It is false for the
		// dead one and for the player.
		Assert.False(waves.IsLastOfWave(wave[0]));
		Kill(wave[1], player);
		Assert.True(waves.IsLastOfWave(wave[0]));
		Assert.False(waves.IsLastOfWave(wave[1]));
		Assert.False(waves.IsLastOfWave(player));
	}

	[Fact]
	public void FreeForAllWavesHaveNoTeamAndTheEnemyLevelIsCapped()
	{
		PlayerControl player = StartGame();
		PlayerWaveSpawn waves = GameplayLogic.gamePlayObject.GetComponent<PlayerWaveSpawn>();
		// Wave 1 is made free-for-all and the enemy level is capped at 0 before any wave spawns.
		waves.list_wave[1].isFreeForAll = true;
		waves.maxEnemyLevel = 0;
		Host.Run(3.6f);
		foreach (PlayerControl enemy in Enemies()) Kill(enemy, player);
		Host.Run(5f);
		PlayerControl[] alive = System.Array.FindAll(Enemies(), e => !e.isDie);
		// Free-for-all enemies get team -1 and are not on the same team as each other.
		Assert.Equal(-1, alive[0].team);
		Assert.False(alive[0].IsSameTeam(alive[1]));
		foreach (PlayerControl enemy in alive) Kill(enemy, player);
		Host.Run(5f);
		alive = System.Array.FindAll(Enemies(), e => !e.isDie);
		// The next wave is on team 0, and the cap holds its hpLevel at 0 where an uncapped run
		// gives 1.
		Assert.Equal(0, alive[0].team);
		Assert.Equal(0f, alive[0].charStat.hpLevel);
	}

	[Fact]
	public void ItemsAreUsedUpToTheirLimitUnlessPermanentAndStandbyResetsTheCount()
	{
		PlayerControl player = StartGame();
		InAppItem armor = new InAppItem { name = "ARMOR", itemPrefab = (GameObject)Resources.Load("ItemArmor"), inGameUseLimit = 1 };
		// With a limit of 1, one use exhausts the item. A second use leaves the cleared armor at
		// 0, and Standby makes the item usable again and deactivates its object.
		armor.Use(player.gameObject);
		Assert.False(armor.CanUseInGame());
		player.DoSetArmor(new PlayerArmor());
		armor.Use(player.gameObject);
		Assert.Equal(0, player.armor.armorValue);
		armor.Standby();
		Assert.True(armor.CanUseInGame());
		Assert.False(armor.itemGameObject.activeSelf);

		// A permanent item stays usable after two uses, past its limit of 1.
		InAppItem magnet = new InAppItem { name = "MAGNET", itemPrefab = (GameObject)Resources.Load("ItemMagnet"), inGameUseLimit = 1, isPermanent = true };
		magnet.Use(player.gameObject);
		magnet.Use(player.gameObject);
		Assert.True(magnet.CanUseInGame());

		// A prefab without any item component still counts as a use.
		InAppItem plain = new InAppItem { name = "PLAIN", itemPrefab = new GameObject("plain"), inGameUseLimit = 1 };
		plain.Use(player.gameObject);
		Assert.False(plain.CanUseInGame());
	}

	[Fact]
	public void OnlyANewHighScoreIsPostedToFacebook()
	{
		PlayerControl player = StartGame();
		DataManager.instance.isConnectedFB = true;
		// With a preset high score of 100000, an early death's score is neither posted nor saved.
		DataManager.instance.highScore = 100000;
		Host.Run(3.6f);
		Kill(player, Enemies()[0]);
		Host.Run(0.2f);
		Assert.True(Find("ResultUI") != null);
		Assert.False(FB.Scores.ContainsKey(FB.Me.id));
		Assert.Equal(100000, DataManager.instance.highScore);
	}

	[Fact]
	public void ItemButtonSendsItsItemAndHidesWhenItCanNoLongerBeUsed()
	{
		GameObject receiver = new GameObject("page");
		Receiver got = receiver.AddComponent<Receiver>();
		ItemButtonMessage button = new GameObject("button").AddComponent<ItemButtonMessage>();
		button.reciever = receiver;
		// With no syncObject, a click sends nothing.
		button.SendMessage("OnClick");
		Assert.Empty(got.got);

		// With a limit of 0, a click sends "use ARMOR" to the receiver and hides the button.
		InAppItem item = new InAppItem { name = "ARMOR", inGameUseLimit = 0 };
		button.syncObject = item;
		button.SendMessage("OnClick");
		Assert.Equal(new[] { "use ARMOR" }, got.got);
		Assert.False(button.gameObject.activeSelf);
	}

	[Fact]
	public void ItemManagerPutsEachOwnedItemOnItsTypesPageAndShowsTheDeadPageOnDeath()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("ARMOR", 2);
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 1);
		DataManager.instance.inventory.AddItem("DOUBLE DAMAGE", 1);
		// The added DOUBLE DAMAGE is removed again, so it must get no icon.
		DataManager.instance.inventory.RemoveItem("DOUBLE DAMAGE");
		ItemInGameManager manager = null;
		Build(() =>
		{
			manager = new GameObject("items").AddComponent<ItemInGameManager>();
			foreach (string page in new[] { "passive", "active", "dead" })
			{
				GameObject pageObject = new GameObject(page + "Page");
				GameObject panel = new GameObject(page + "Panel");
				panel.transform.parent = pageObject.transform;
				GameObject icon = new GameObject(page + "Icon");
				icon.transform.parent = panel.transform;
				SolmezaItemIcon itemIcon = icon.AddComponent<SolmezaItemIcon>();
				itemIcon.quantity = icon.AddComponent<UILabel>();
				itemIcon.iconSprite = icon.AddComponent<UISprite>();
				// Type.GetField with a name alone finds only public fields, so these page_,
				// panel_…Item and pref_…ItemIcon fields must stay public under these names;
				// otherwise GetField gives null and SetValue throws.
				typeof(ItemInGameManager).GetField("page_" + page).SetValue(manager, pageObject);
				typeof(ItemInGameManager).GetField("panel_" + page + "Item").SetValue(manager, panel);
				typeof(ItemInGameManager).GetField("pref_" + page + "ItemIcon").SetValue(manager, icon);
			}
		});
		// After one frame, the two ARMOR are shown on an icon under the active panel, and the dead
		// page is absent.
		Host.Frame();
		Assert.Equal("2", Find("icon_ARMOR").GetComponent<UILabel>().text);
		Assert.Equal(manager.panel_activeItem.transform, Find("icon_ARMOR").transform.parent);
		Assert.False(Find("icon_DOUBLE DAMAGE") != null);
		Assert.False(Find("deadPage") != null);
		// The OnMyPlayerDie message puts the FINAL LIGHT icon under the dead panel.
		manager.SendMessage("OnMyPlayerDie");
		Assert.Equal(manager.panel_deadItem.transform, Find("icon_FINAL LIGHT").transform.parent);
	}
}
