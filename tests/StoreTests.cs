/*
 * Runs the store's purchases with AndroidInAppPurchaseManager.SetPaidForTest marking products as
 * paid. It covers prices loaded on connecting, a character restored on a new device, gold packages
 * paid and unpaid, characters bought for money, and the diamond panel. Cases that mark ACE paid
 * consume it before they end.
 */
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
		// The second character has no store price, while the third gets $1.99 from the store.
		Assert.Equal(string.Empty, CharacterDB.instance.list_character[1].unlockCost);
		Assert.Equal("$3.99", GoldPackageDB.instance.list_goldPackage[1].price_diamon);

		AndroidInAppPurchaseManager.SetPaidForTest(Ace);
		AndroidInAppPurchaseManager.instance.purchase(Ace);
		// A new save folder acts as a new device: ownership of ACE comes back from the store, but
		// the character in use stays EVBELIO.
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
		Tap("AddGold");
		Host.Frame();
		Tap("GoldConfirm");
		Assert.True(OnScreen("Text: Connecting to server. Please wait"));
		Host.Frame();
		// The failure shows on the frame after the waiting text, and no gold is added.
		Assert.True(OnScreen("Header: Purchase failed with error: error"));
		Assert.Equal(1000, DataManager.instance.goldAndDiamon.gold);
		Host.Run(0.4f);
		Assert.False(Find("PurchaseGold") != null);
		Tap("ConfirmOK");

		Tap("AddGold");
		Host.Frame();
		AndroidInAppPurchaseManager.SetPaidForTest("com.example.gold.1000");
		Tap("GoldConfirm");
		Host.Run(0.1f);
		Assert.Equal(2000, DataManager.instance.goldAndDiamon.gold);
		// The paid package adds its 1000 gold and is consumed, so it is no longer owned; later
		// frames add nothing more.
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
		// The icon with index 2 is ACE, which is sold for money.
		Tap("CharIcon(Clone)#2");
		Host.Frame();
		Assert.True(OnScreen("Header: Purchase failed with error: error"));
		Assert.False(Find("CharLoading") != null);
		Assert.False(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Host.Run(0.4f);
		// By 0.4 s the failure has also closed the character select panel.
		Assert.False(Find("CharacterSelect") != null);
		Tap("ConfirmOK");

		Tap("Characters");
		AndroidInAppPurchaseManager.SetPaidForTest(Ace);
		Tap("CharIcon(Clone)#2");
		Host.Frame();
		Assert.True(DataManager.instance.charInventory.HaveCharacter("ACE"));
		Assert.Equal("ACE", DataManager.instance.charInventory.lastUseChar);
		AndroidInAppPurchaseManager.instance.consume(Ace);
	}

	[Fact]
	public void DiamondPanelListsItsPackagesAndItsConfirmSaysTheListFailed()
	{
		OpenShop();
		Tap("AddDiamon");
		Host.Frame();
		Assert.True(OnScreen("Name: TEN DIAMONDS"));
		Assert.True(OnScreen("Price: 7.99"));
		Assert.True(OnScreen("Detail: + 10 DIAMONDS"));
		Assert.True(OnScreen("Detail: + 1 DIAMOND"));
		Tap("DiamonConfirm");
		// The confirm reports that the product list request failed, even though the panel listed
		// its packages.
		Assert.True(OnScreen("Header: Product list request failed"));
	}
}
