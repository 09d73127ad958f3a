/*
 * Plays the title and shop through the host and checks the saved profile and each shop panel. It
 * covers the encrypted save and its reload on pause, stamina recharge and its sale, characters
 * bought or chosen, stat upgrades and their reset, items bought up to their stock, and the wallet
 * labels. Each case starts from a fresh profile with 1000 gold, 10 diamonds, 5 stamina and EVBELIO
 * owned. Results are read through DataManager.instance and the lines on screen.
 */
using System;
using OBNONO.Security;
using UnityEngine;
using Xunit;

public class ProgressTests : TestScene
{
	/// <summary>
	/// The profile is kept in PlayerPrefs under the MD5 hash of its key, as an AES cipher text of
	/// JSON.
	/// </summary>
	static string Stored() { return PlayerPrefs.GetString(MD5Hash.GetMd5Hash("playerData")); }

	[Fact]
	public void ChangesAreSavedEncryptedPauseSavesResumeReloadsAndBadDataGivesAFreshProfile()
	{
		StartTitle();
		DataManager data = DataManager.instance;
		Assert.Equal("GUEST", data.userName);
		Assert.Equal("EVBELIO", data.charInventory.lastUseChar);

		data.goldAndDiamon.AddMoney(5, MoneyType.DIAMON);
		// One frame is enough for a money change to be written.
		Host.Frame();
		Assert.DoesNotContain("diamon", Stored());
		Assert.Contains("\"diamon\":15", Crypto.DecryptStringAES(Stored(), "<PREFS_ENCRYPTION_KEY>"));
		data.staminaManager.AddStamina(-2);
		// A stamina change is written within 0.06 s.
		Host.Run(0.06f);
		Assert.Contains("\"currentStamina\":3", Crypto.DecryptStringAES(Stored(), "<PREFS_ENCRYPTION_KEY>"));

		data.highScore = 777;
		// Pausing saves the high score of 777. Resuming reloads that save, so changes made while
		// paused are dropped: highScore is 777 again and gold is back at 1000.
		Host.Pause(true);
		data.highScore = 1;
		data.goldAndDiamon.gold = 1;
		Host.Pause(false);
		Assert.Equal(777, data.highScore);
		Assert.Equal(1000, data.goldAndDiamon.gold);

		Host.Reset(saveFolder);
		StartTitle();
		Assert.Equal(15, DataManager.instance.goldAndDiamon.diamon);
		Assert.Equal(777, DataManager.instance.highScore);

		// A string that does not decrypt gives a fresh profile: 10 diamonds, no high score and
		// EVBELIO owned.
		PlayerPrefs.SetString(MD5Hash.GetMd5Hash("playerData"), "not a cipher text");
		Host.Reset(saveFolder);
		StartTitle();
		Assert.Equal(10, DataManager.instance.goldAndDiamon.diamon);
		Assert.Equal(0, DataManager.instance.highScore);
		Assert.True(DataManager.instance.charInventory.HaveCharacter("EVBELIO"));
	}
}

public class StaminaTests : TestScene
{
	[Fact]
	public void StaminaRechargesShowsItsTimeCountsTimeAwayAndIsSoldForGold()
	{
		OpenShop();
		StaminaManager stamina = DataManager.instance.staminaManager;
		Assert.True(OnScreen("StaminaNum: 5/10"));
		Host.Run(10f);
		// After 10 s the label shows 19 s left, so a point comes about every 30 s; at 30 s stamina
		// reaches 6.
		Assert.Contains("RechargeTime: 00:00:19", Host.Screen());
		Host.Run(20f);
		Assert.Equal(6, stamina.currentStamina);

		// Being away 75 s while paused counts as two more recharges, so 6 becomes 8.
		stamina.lastUseStaminaTimeStamp = DateTime.Now.AddSeconds(-75);
		Host.Pause(true);
		Host.Pause(false);
		Host.Frame();
		stamina = DataManager.instance.staminaManager;
		Assert.Equal(8, stamina.currentStamina);
		// An hour away stops at the maximum of 10.
		stamina.lastUseStaminaTimeStamp = DateTime.Now.AddSeconds(-3600);
		Host.Pause(true);
		Host.Pause(false);
		Host.Frame();
		Assert.Equal(10, DataManager.instance.staminaManager.currentStamina);

		Send("Title", "OnStaminaShopShow");
		Send("StaminaShop", "OnSelect5");
		Send("StaminaShop", "OnSelectStaminaPackageConfirm");
		// Bought stamina goes past the maximum: 10 + 5 = 15, for 100 gold.
		Assert.Equal(15, DataManager.instance.staminaManager.currentStamina);
		Assert.Equal(900, DataManager.instance.goldAndDiamon.gold);

		Send("StaminaShop", "OnSelectInfinity");
		Send("StaminaShop", "OnSelectStaminaPackageConfirm");
		// With 900 gold the unlimited package is refused, nothing is charged and the gold dialog
		// opens.
		Assert.False(DataManager.instance.staminaManager.isUnlimited);
		Assert.Equal(900, DataManager.instance.goldAndDiamon.gold);
		Assert.True(Find("GoldDialog") != null);

		DataManager.instance.goldAndDiamon.gold = 2000;
		Send("StaminaShop", "OnSelectStaminaPackageConfirm");
		Host.Run(0.1f);
		// With 2000 gold the unlimited package takes all of it, shows ∞ and sets the count to 99.
		Assert.Equal(0, DataManager.instance.goldAndDiamon.gold);
		Assert.True(OnScreen("StaminaNum: ∞"));
		Assert.Equal(99, DataManager.instance.staminaManager.currentStamina);
	}
}

public class CharacterShopTests : TestScene
{
	[Fact]
	public void IconsShowOwnedOrPricesAndGoldBuysOrAsksForMoreGold()
	{
		OpenShop();
		SolmezaCharIcon[] icons = Find("CharList").GetComponentsInChildren<SolmezaCharIcon>();
		// There are three icons: EVBELIO owned, SEVEN for 500 gold and ACE for 5,000, printed with
		// a thousands separator.
		Assert.Equal(3, icons.Length);
		Assert.Equal("OWNED", icons[0].label_price.text);
		Assert.Equal("500", icons[1].label_goldPrice.text);
		Assert.Equal("5,000", icons[2].label_goldPrice.text);
		// Each icon shows only its own character's model.
		Assert.True(icons[1].group_3dChar.transform.Find("SEVEN").gameObject.activeSelf);
		Assert.False(icons[1].group_3dChar.transform.Find("EVBELIO").gameObject.activeSelf);

		icons[1].SendMessage("OnSelectCharacterGold");
		// Buying SEVEN takes 500 of the 1000 gold, makes it the character in use and turns its
		// price into OWNED.
		Assert.Equal(500, DataManager.instance.goldAndDiamon.gold);
		Assert.Equal("SEVEN", DataManager.instance.charInventory.lastUseChar);
		Assert.Equal("OWNED", icons[1].label_price.text);

		Send("Title", "OnCharacterSelectShow");
		// Choosing an owned character costs nothing and only switches the one in use.
		icons[0].SendMessage("OnSelectCharacterGold");
		Assert.Equal("EVBELIO", DataManager.instance.charInventory.lastUseChar);
		Assert.Equal(500, DataManager.instance.goldAndDiamon.gold);

		Send("Title", "OnCharacterSelectShow");
		// ACE at 5,000 with 500 gold is refused, and the gold dialog opens.
		icons[2].SendMessage("OnSelectCharacterGold");
		Assert.False(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Assert.Equal(500, DataManager.instance.goldAndDiamon.gold);
		Assert.True(Find("GoldDialog") != null);
	}
}

public class UpgradeTests : TestScene
{
	[Fact]
	public void ChosenBarIsRaisedForItsPriceUpToTheMaxAndResetRefundsEightyPercent()
	{
		OpenShop();
		Assert.True(OnScreen("CharName: EVBELIO"));
		Assert.True(OnScreen("CharLevel: LV. 1"));
		// At level 1 one raise costs 200.
		Assert.True(OnScreen("UpgradePrice: 200"));
		Assert.False(Find("ResetRefund") != null);
		CharacterStat stat = DataManager.instance.charInventory.GetCharacterStat("EVBELIO");

		Tap("AtkBar");
		Tap("UpgradeButton");
		Assert.Equal(2, stat.damageLevel);
		Assert.Equal(2, stat.characterLevel);
		Assert.Equal(800, DataManager.instance.goldAndDiamon.gold);
		Assert.True(OnScreen("AtkBarLabel: ATTACK  2"));
		Tap("AtkBar");
		for (int i = 0; i < 4; i++) Tap("UpgradeButton");
		Assert.Equal(5, stat.damageLevel);
		Assert.Equal(5, stat.characterLevel);
		Tap("HpBar");
		Tap("UpgradeButton");
		Assert.Equal(2, stat.hpLevel);
		Assert.Equal(5, stat.damageLevel);
		// The five raises so far, four on attack and one on HP, used up the 1000 gold.
		Assert.Equal(0, DataManager.instance.goldAndDiamon.gold);

		DataManager.instance.goldAndDiamon.gold = 100;
		Tap("SpBar");
		// 100 gold is short of the price, so SP stays at 1 and the gold dialog opens.
		Tap("UpgradeButton");
		Assert.Equal(1, stat.mpLevel);
		Assert.True(Find("GoldDialog") != null);

		DataManager.instance.goldAndDiamon.gold = 2000;
		foreach (string bar in new[] { "SpBar", "SpeedBar", "SpecialBar", "SpecialBar" }) { Tap(bar); Tap("UpgradeButton"); }
		// Character level counts every raise of any bar: 1 + 4 attack + 1 HP + 1 SP + 1 speed + 2
		// special = 10.
		Assert.Equal(10, stat.characterLevel);
		// At the maximum level of 10 the upgrade button takes no tap.
		Assert.False(Program.Tap("UpgradeButton"));

		// The reset pays exactly the refund shown beforehand. Every level goes back to 1, and the
		// reset button goes away.
		Assert.True(OnScreen("ResetRefund: +1440"));
		int gold = DataManager.instance.goldAndDiamon.gold;
		Tap("ResetButton");
		Tap("ResetOK");
		Assert.Equal(gold + 1440, DataManager.instance.goldAndDiamon.gold);
		stat = DataManager.instance.charInventory.GetCharacterStat("EVBELIO");
		Assert.Equal(1, stat.characterLevel);
		Assert.Equal(1, stat.damageLevel);
		Assert.False(Find("ResetButton") != null);
	}
}

public class ItemShopTests : TestScene
{
	[Fact]
	public void SelectedItemShowsItsPriceAndIsBoughtUpToItsStockOrAsksForMoney()
	{
		OpenShop();
		// ARMOR is selected when the shop opens and costs 100 gold.
		Assert.True(OnScreen("ItemName: ARMOR"));
		Assert.True(OnScreen("ItemPriceGold: 100"));
		Tap("BuyItem");
		Assert.Equal(1, DataManager.instance.inventory.GetItemQuantity("ARMOR"));
		Assert.Equal(900, DataManager.instance.goldAndDiamon.gold);

		Tap("1 icon");
		Assert.True(OnScreen("ItemName: MAGNET"));
		Assert.True(OnScreen("ItemDetail: Pulls the coins to you."));
		Assert.True(OnScreen("ItemPriceDiamon: 2"));
		// MAGNET costs 2 of the 10 diamonds.
		Tap("BuyItem");
		Assert.Equal(8, DataManager.instance.goldAndDiamon.diamon);
		// Once MAGNET is bought, its icon takes no more taps and the selection goes back to ARMOR.
		Assert.False(Program.Tap("1 icon"));
		Assert.True(OnScreen("ItemName: ARMOR"));

		Tap("2 icon");
		DataManager.instance.goldAndDiamon.diamon = 4;
		// With only 4 diamonds FINAL LIGHT is not bought, and the diamond dialog opens.
		Tap("BuyItem");
		Assert.Equal(0, DataManager.instance.inventory.GetItemQuantity("FINAL LIGHT"));
		Assert.True(Find("DiamonDialog") != null);
		Tap("0 icon");
		Tap("0 icon");
		Assert.True(OnScreen("ItemName: ARMOR"));
		DataManager.instance.goldAndDiamon.gold = 50;
		// 50 gold is under ARMOR's price of 100, so the count stays at 1.
		Tap("BuyItem");
		Assert.Equal(1, DataManager.instance.inventory.GetItemQuantity("ARMOR"));
		Assert.True(Find("GoldDialog") != null);
	}

	[Fact]
	public void WithEveryItemAtItsStockLimitBuyTakesNoTapUntilOneIsUsed()
	{
		StartTitle();
		// Every item in IteamDB is filled to its stock limit before the shop opens.
		foreach (InAppItem item in IteamDB.instance.list_item) DataManager.instance.inventory.AddItem(item.name, item.stockLimit);
		Tap("PressGo");
		Host.Run(0.5f);
		Assert.False(Program.Tap("BuyItem"));
		// ARMOR's stock limit is 3.
		Assert.Equal(3, DataManager.instance.inventory.GetItemQuantity("ARMOR"));

		// Using one ARMOR frees a place, and buying fills it back to 3.
		DataManager.instance.inventory.RemoveItem("ARMOR");
		Tap("Characters");
		Tap("0 icon");
		Tap("BuyItem");
		Assert.Equal(3, DataManager.instance.inventory.GetItemQuantity("ARMOR"));
	}
}

public class WalletTests : TestScene
{
	[Fact]
	public void WalletLabelsCountUpToTheBalances()
	{
		OpenShop();
		Host.Run(1f);
		Assert.True(OnScreen("Gold: 1000"));
		DataManager.instance.goldAndDiamon.AddMoney(500, MoneyType.GOLD);
		DataManager.instance.goldAndDiamon.AddMoney(5, MoneyType.DIAMON);
		Host.Run(0.5f);
		// The labels count up over time: half a second after 500 gold is added the label has not
		// reached 1500, and by 1.1 s it has.
		Assert.False(OnScreen("Gold: 1500"));
		Host.Run(0.6f);
		Assert.True(OnScreen("Gold: 1500"));
		Assert.True(OnScreen("Diamon: 15"));
	}
}
