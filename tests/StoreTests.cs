using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : TestScene
{
	const string Ace = "com.example.character.ace";

	[Fact]
	public void ConnectingLoadsThePricesAndAddsACharacterTheStoreReportsBought()
	{
		OpenShop();
		Assert.True(StoreManager.instance.isConnected);
		Assert.False(Find("LoadingWidget(Clone)") != null);
		Assert.Equal("$1.99", CharacterDB.instance.list_character[2].unlockCost);
		Assert.Equal(string.Empty, CharacterDB.instance.list_character[1].unlockCost);
		Assert.Equal("$3.99", GoldPackageDB.instance.list_goldPackage[1].price_diamon);

		AndroidInAppPurchaseManager.SetPaidForTest(Ace);
		AndroidInAppPurchaseManager.instance.purchase(Ace);
		Host.Reset(Path.Combine(saveFolder, "new device"));
		OpenShop();
		Assert.True(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Assert.Equal("EVBELIO", DataManager.instance.charInventory.lastUseChar);
		AndroidInAppPurchaseManager.instance.consume(Ace);
	}

	[Fact]
	public void UnpaidGoldPackageShowsTheFailureAndAPaidOneIsConsumedAndAddsItsGoldOnce()
	{
		OpenShop();
		Send("Title", "OnPurchaseGoldShow");
		Host.Frame();
		Send("GoldIcon(Clone)", "OnClick");
		Send("GoldIcon(Clone)", "OnClick");
		Send("PurchaseGold", "OnSelectGoldPackageConfirm");
		Assert.True(OnScreen("Text: Connecting to server. Please wait"));
		Host.Frame();
		Assert.True(OnScreen("Header: Purchase failed with error: error"));
		Assert.Equal(1000, DataManager.instance.goldAndDiamon.gold);
		Host.Run(0.4f);
		Assert.False(Find("PurchaseGold") != null);
		Send("ConfirmBox(Clone)", "OnDone");

		Send("Title", "OnPurchaseGoldShow");
		Host.Frame();
		AndroidInAppPurchaseManager.SetPaidForTest("com.example.gold.1000");
		Send("PurchaseGold", "OnSelectGoldPackageConfirm");
		Host.Run(0.1f);
		Assert.Equal(2000, DataManager.instance.goldAndDiamon.gold);
		Assert.False(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased("com.example.gold.1000"));
		Assert.Empty(Host.Exceptions);
		Host.Run(0.4f);
		Assert.False(Find("PurchaseGold") != null);
		Assert.Equal(2000, DataManager.instance.goldAndDiamon.gold);
	}

	[Fact]
	public void CharacterForMoneyIsRefusedUnpaidAndOwnedAndInUseWhenPaid()
	{
		OpenShop();
		InAppCharacter ace = CharacterDB.instance.list_character[2];
		Send("CharacterSelect", "OnSelectCharacterReal", ace);
		Host.Frame();
		Assert.True(OnScreen("Header: Purchase failed with error: error"));
		Assert.False(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Host.Run(0.4f);
		Assert.False(Find("CharacterSelect") != null);
		Send("ConfirmBox(Clone)", "OnDone");

		Send("Title", "OnCharacterSelectShow");
		AndroidInAppPurchaseManager.SetPaidForTest(Ace);
		Send("CharacterSelect", "OnSelectCharacterReal", ace);
		Host.Frame();
		Assert.True(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Assert.Equal("ACE", DataManager.instance.charInventory.lastUseChar);
		AndroidInAppPurchaseManager.instance.consume(Ace);
	}

	[Fact]
	public void DiamondPanelListsItsPackagesAndItsConfirmSaysTheListFailed()
	{
		OpenShop();
		Send("Title", "OnPurchaseDiamonShow");
		Host.Frame();
		Assert.True(OnScreen("Name: TEN DIAMONDS"));
		Assert.True(OnScreen("Price: 7.99"));
		Assert.True(OnScreen("Detail: + 10 DIAMONDS"));
		Assert.True(OnScreen("Detail: + 1 DIAMOND"));
		Send("PurchaseDiamon", "OnSelectDiamonPackageConfirm");
		Assert.True(OnScreen("Header: Product list request failed"));
	}
}
