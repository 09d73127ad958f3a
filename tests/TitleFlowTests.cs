/*
 * Follows the title screen. PRESS GO connects the store and swaps the logo for the shop; Go then
 * spends one stamina and loads gameplay, or with no stamina opens the stamina shop. Also checks a
 * panel's hide tween, the confirm box, and the loading widget closing or timing out.
 */
using UnityEngine;
using Xunit;

public class TitleFlowTests : TestScene
{
	[Fact]
	public void GoLeavesTheLogoForTheStoreThenTheShopThenSpendsStaminaAndLoadsGameplay()
	{
		StartTitle();
		Assert.Equal("2_Title", Application.loadedLevelName);
		Assert.True(OnScreen("PressGo: PRESS GO"));
		Assert.False(Find("Shop") != null);

		Tap("PressGo");
		Host.Run(0.5f);
		Assert.True(StoreManager.instance.isConnected);
		Assert.True(Find("Shop") != null);
		Assert.False(Find("Logo") != null);
		Assert.Equal(5, DataManager.instance.staminaManager.currentStamina);

		Tap("Go");
		Host.Run(1f);
		// Go spends 1 stamina within a second, 5 to 4, but gameplay loads only after about two
		// seconds.
		Assert.Equal(4, DataManager.instance.staminaManager.currentStamina);
		Assert.Equal("2_Title", Application.loadedLevelName);
		Host.Run(1.1f);
		Assert.Equal("4_Gameplay", Application.loadedLevelName);
		Assert.Equal("EVBELIO", PhotonNetwork.player.customProperties["Character"]);
	}

	[Fact]
	public void TheGameplayLevelWithNoConnectionGoesBackThroughTheBeginScene()
	{
		Scenes.Register();
		// With no connection, two frames take the gameplay level back through the begin scene to
		// the title.
		Application.LoadLevel("4_Gameplay");
		Host.Frame();
		Host.Frame();
		Assert.Equal("2_Title", Application.loadedLevelName);
	}

	[Fact]
	public void GoWithNoStaminaOpensTheStaminaShopAndStaysInTheShop()
	{
		OpenShop();
		DataManager.instance.staminaManager.SetStamina(0);
		Assert.False(Find("StaminaShop") != null);

		Tap("Go");
		Host.Run(3f);
		Assert.True(Find("StaminaShop") != null);
		Assert.Equal("2_Title", Application.loadedLevelName);
	}

	[Fact]
	public void TriggerMessagePlaysTheGroupsTweensThenDisablesTheTarget()
	{
		OpenShop();
		Send("Title", "OnStaminaShopShow");
		GameObject panel = Find("StaminaShop");
		Vector3 start = panel.transform.localPosition;

		Send("Title", "OnStaminaShopDone");
		Host.Run(0.1f);
		Assert.True(panel.GetComponent<TweenPosition>().enabled);
		Assert.True(panel.activeSelf);
		Host.Run(0.3f);
		Assert.False(panel.activeSelf);
		// Done tweens the panel 800 up over about 0.4 s and then deactivates it.
		Assert.Equal(start + new Vector3(0, 800, 0), panel.transform.localPosition);
	}
}

public class DialogTests : TestScene
{
	[Fact]
	public void ConfirmBoxShowsItsHeaderAndSendsItsOkMessageOnDone()
	{
		OpenShop();
		NativeSingleton.instance.CreateConfirmWidget("Buy more stamina?", Find("Title"), "OnStaminaShopShow");
		Host.Frame();
		Assert.True(OnScreen("Header: Buy more stamina?"));

		// OnDone closes the box and sends its OK message to Title, which here opens the stamina
		// shop.
		Send("ConfirmBox(Clone)", "OnDone");
		Host.Frame();
		Assert.False(Find("ConfirmBox(Clone)") != null);
		Assert.True(Find("StaminaShop") != null);
	}

	[Fact]
	public void LoaderClosesWhenTheStoreAnswersAndTimesOutWhenNothingDoes()
	{
		StartTitle();
		Tap("PressGo");
		Host.Run(0.04f);
		Assert.True(OnScreen("Text: LOADING"));
		// The store answers within 0.24 s, and the loading widget closes.
		Host.Run(0.2f);
		Assert.False(Find("LoadingWidget(Clone)") != null);

		StoreManager.instance.IOSPurchase("com.example.gold.1000", Find("Title"));
		// With no answer, the waiting text is still up at 11.9 s, and by 12.1 s the widget has
		// closed with a time-out.
		Host.Run(11.9f);
		Assert.True(OnScreen("Text: Connecting to server. Please wait"));
		Host.Run(0.2f);
		Assert.False(Find("LoadingWidget(Clone)") != null);
		Assert.True(OnScreen("Header: Connection time out."));
	}
}
