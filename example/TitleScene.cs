// 2_Title: the title's pages and panels, wired as their scripts' messages name.
using System;
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
	// The developer message's URL, a setting of its panel; $GAME_MESSAGE_URL points it elsewhere.
	public static string messageUrl = Environment.GetEnvironmentVariable("GAME_MESSAGE_URL") ?? "http://127.0.0.1:8765/developer_message.json";

	/// <summary>
	/// Builds the title under UI Root. TitleControl on the Title object receives most button
	/// messages by name, and each page or panel is stored in one of its fields as it is made. The
	/// CloseOn calls at the end pair each closing message sent to title with its panel, so a new
	/// panel needs its own field, its button messages and a matching CloseOn.
	/// </summary>
	static void Title()
	{
		GameObject root = Obj("UI Root");
		root.AddComponent<UIRoot>();
		root.AddComponent<ChangeManualHeight>();
		GameObject title = Obj("Title", root);
		TitleControl control = title.AddComponent<TitleControl>();
		// The music source sits on the same object as TitleControl.
		control.bgm = title.AddComponent<AudioSource>();
		control.nativeUIContainer = Obj("NativeUI", root);
		// The pool's name is set to the same "FX" string as its object.
		Add<SpawnPool>("FX").poolName = "FX";

		// The logo page: press Go, the developer message, Facebook and the leaderboards.
		GameObject logo = control.page_logo = Obj("Logo", root);
		Tappable(Label("PressGo", logo, "PRESS GO").gameObject, title, "OnGoClick");
		GameObject message = Obj("DeveloperMessage", logo);
		DeveloperMessageEventUIControl messageControl = message.AddComponent<DeveloperMessageEventUIControl>();
		messageControl.label_message = Label("Message", message);
		// The static URL is copied when the scene is built, so later changes to messageUrl do not
		// reach this panel.
		messageControl.messageUrl = messageUrl;
		// The OK button sends its message to the message object itself, and the CloseOn below
		// listens for that same name on that same object.
		Button("MessageOK", message, "OK", message, "OnDeveloperMessageDone");
		CloseOn(message, "OnDeveloperMessageDone", message);

		control.button_fbLogin = Label("FBLogin", logo, "LOG IN WITH FACEBOOK").gameObject;
		// OnFBLogin gets a back-reference to the control that holds the login button.
		control.button_fbLogin.AddComponent<OnFBLogin>().titleControl = control;
		control.button_facebook = Label("FanPage", logo, "FAN PAGE").gameObject;
		control.button_facebook.AddComponent<OpenFacebookFanpage>();

		LeaderboardController leaderboard = control.leaderboard = Add<LeaderboardController>("Leaderboard", logo);
		leaderboard.grid = Add<UIGrid>("Rows", leaderboard.gameObject);
		// The "LeaderboardRow" resource must exist and be a GameObject, because the next line
		// instantiates it at once.
		leaderboard.leaderboardItemPrefab = (GameObject)Resources.Load("LeaderboardRow");
		// A copy of the row prefab becomes the player's own row. It is named Me and parented to
		// the leaderboard object rather than to its Rows grid.
		leaderboard.meLeaderboardItem = ((GameObject)UnityEngine.Object.Instantiate(leaderboard.leaderboardItemPrefab)).GetComponent<LeaderboadItem>();
		leaderboard.meLeaderboardItem.name = "Me";
		leaderboard.meLeaderboardItem.transform.parent = leaderboard.transform;

		LeaderboardUIControl gameCenter = control.panel_leaderboard = Add<LeaderboardUIControl>("GameCenter", logo);
		// Scores is made with false, the same way as the other panels that OpenOn shows later.
		gameCenter.scoreParent = Obj("Scores", gameCenter.gameObject, false);
		gameCenter.scoreParent.AddComponent<UIGrid>();
		GameObject rowTemplate = Obj("Rank", gameCenter.gameObject);
		// The control stores the view component of the row template, which has its own name, score
		// and rank labels.
		LeaderboardItemView view = gameCenter.leaderboardItemViewPrefab = rowTemplate.AddComponent<LeaderboardItemView>();
		view.label_name = Label("Name", rowTemplate);
		view.label_score = Label("Score", rowTemplate);
		view.label_rank = Label("Rank", rowTemplate);
		gameCenter.mainMessageTarget = title;
		gameCenter.leaderboardDoneFunctionName = "OnLeaderboardDone";
		Button("Ranks", logo, "RANKS", title, "OnLeaderboardShow");
		OpenOn(title, "OnLeaderboardShow", gameCenter.scoreParent);
		CloseOn(title, "OnLeaderboardDone", gameCenter.scoreParent);

		GameObject banner = Obj("Banner", logo);
		AutoLoadTexture autoLoad = banner.AddComponent<AutoLoadTexture>();
		autoLoad.textureName = "banner.png";
		// The texture loader draws through the banner's own MeshRenderer.
		autoLoad.aRenderer = banner.AddComponent<MeshRenderer>();

		// The shop page: the wallet, stamina and the panels.
		GameObject shop = control.page_shop = Obj("Shop", root);
		GoldAndDiamonUIControl wallet = Add<GoldAndDiamonUIControl>("Wallet", shop);
		wallet.label_gold = Label("Gold", wallet.gameObject);
		wallet.label_diamon = Label("Diamon", wallet.gameObject);
		StaminaUIControl stamina = Add<StaminaUIControl>("Stamina", shop);
		stamina.label_staminaNum = Label("StaminaNum", stamina.gameObject);
		stamina.label_rechargeTime = Label("RechargeTime", stamina.gameObject);
		stamina.titleGameObject = title;
		stamina.buyStaminaFunctionName = "OnStaminaShopShow";
		// Unlike the other taps, this one passes null as its receiver.
		Tappable(stamina.gameObject, null, "OnBuy");
		Button("Go", shop, "GO", title, "OnGoClick");
		Button("Characters", shop, "CHARACTERS", title, "OnCharacterSelectShow");
		Button("AddGold", shop, "+ GOLD", title, "OnPurchaseGoldShow");
		Button("AddDiamon", shop, "+ DIAMONDS", title, "OnPurchaseDiamonShow");

		// Each panel is stored in its control field within the same expression that passes it to
		// its builder, and title is passed as the target for its lack-money and done messages.
		ItemShop(control.panel_shop = Obj("ItemShop", shop), title);
		Upgrade(control.panel_upgrade = Obj("Upgrade", shop), title);
		CharacterSelect(control.panel_changeChar = Obj("CharacterSelect", shop), title);
		PurchaseGold(control.panel_purchaseGold = Obj("PurchaseGold", shop), title);
		PurchaseDiamon(control.panel_purchaseDiamon = Obj("PurchaseDiamon", shop), title);

		control.panel_diagGold = Obj("GoldDialog", shop);
		Label("GoldDialogText", control.panel_diagGold, "NOT ENOUGH GOLD");
		Button("GoldDialogOK", control.panel_diagGold, "OK", title, "OnGoldDiagDone");
		control.panel_diagDiamon = Obj("DiamonDialog", shop);
		Label("DiamonDialogText", control.panel_diagDiamon, "NOT ENOUGH DIAMONDS");
		Button("DiamonDialogOK", control.panel_diagDiamon, "OK", title, "OnDiamonDiagDone");
		control.panel_loading = Obj("Loading", shop);
		Label("LoadingText", control.panel_loading, "LOADING...");

		StaminaShopUIControl staminaShop = Add<StaminaShopUIControl>("StaminaShop", shop);
		control.panel_staminaShop = staminaShop.gameObject;
		staminaShop.label_plus5 = Label("Plus5Price", staminaShop.gameObject);
		staminaShop.label_plusInfinity = Label("InfinityPrice", staminaShop.gameObject);
		Tappable(staminaShop.label_plus5.gameObject, staminaShop.gameObject, "OnSelect5");
		Tappable(staminaShop.label_plusInfinity.gameObject, staminaShop.gameObject, "OnSelectInfinity");
		Button("StaminaConfirm", staminaShop.gameObject, "BUY", staminaShop.gameObject, "OnSelectStaminaPackageConfirm");
		Button("StaminaClose", staminaShop.gameObject, "CLOSE", title, "OnStaminaShopDone");
		// Prices are whole numbers; the five-stamina pack costs 100 and the unlimited one 2000.
		staminaShop.plus5StaminaPrice = 100;
		staminaShop.infiniteStaminaPrice = 2000;
		staminaShop.titleGameObject = title;
		staminaShop.lackDiamonFunctionName = "OnGoldDiagShow";

		// Each pair names a message sent to title and the object that closes on it; OnGoToLogoDone
		// closes the whole logo page.
		CloseOn(title, "OnGoToLogoDone", logo);
		CloseOn(title, "OnSelectCharacterDone", control.panel_changeChar);
		CloseOn(title, "OnPurchaseGoldDone", control.panel_purchaseGold);
		CloseOn(title, "OnPurchaseDiamonDone", control.panel_purchaseDiamon);
		CloseOn(title, "OnGoldDiagDone", control.panel_diagGold);
		CloseOn(title, "OnDiamonDiagDone", control.panel_diagDiamon);
		CloseOn(title, "OnStaminaShopDone", control.panel_staminaShop);
	}

	/// <summary>
	/// Builds the item shop. A single icon template sits in the ItemIcons grid, and its checkbox
	/// sends OnSelectItem to the panel's ItemShopUIControl, with the icon group passed as the
	/// checkbox's last argument. Lack of gold or diamonds goes to title as the dialog-showing
	/// messages.
	/// </summary>
	static void ItemShop(GameObject panel, GameObject title)
	{
		ItemShopUIControl shop = panel.AddComponent<ItemShopUIControl>();
		shop.lackMoneyTarget = title;
		shop.lackGoldFunctionName = "OnGoldDiagShow";
		shop.lackDiamonFunctionName = "OnDiamonDiagShow";
		shop.panel_itemIconGroup = Obj("ItemIcons", panel);
		shop.panel_itemIconGroup.AddComponent<UIGrid>();
		GameObject icon = shop.prefItemIcon = Obj("ItemIcon", shop.panel_itemIconGroup);
		SolmezaItemIcon itemIcon = icon.AddComponent<SolmezaItemIcon>();
		itemIcon.quantity = Label("Quantity", icon);
		itemIcon.iconSprite = Sprite("ItemSprite", icon);
		// The icon group is given as the last argument, the one CharIcon calls radioRoot.
		Checkbox(icon, panel, "OnSelectItem", false, shop.panel_itemIconGroup);
		TakesTaps(icon).AddComponent<UIButton>();
		shop.label_itemName = Label("ItemName", panel);
		shop.label_itemDetail = Label("ItemDetail", panel);
		shop.label_itemPriceGold = Label("ItemPriceGold", panel);
		shop.label_itemPriceDiamon = Label("ItemPriceDiamon", panel);
		// BUY messages the panel's own control, and the UIButton added to that button is kept in
		// buyButton.
		shop.buyButton = Button("BuyItem", panel, "BUY", panel, "OnBuy").AddComponent<UIButton>();
	}

	/// <summary>
	/// Names a bar's parts from its prefix, so "HpBar" gives "HpBarSlider" and "HpBarLabel". Its
	/// checkbox sends OnSelectAttribute to the panel, with the panel given as the last argument; of
	/// the five bars Upgrade makes, only HpBar passes true for startsChecked.
	/// </summary>
	static SolmezaProgressBar Bar(string name, GameObject panel, bool startsChecked)
	{
		SolmezaProgressBar bar = Add<SolmezaProgressBar>(name, panel);
		bar.slider = Add<UISlider>(name + "Slider", bar.gameObject);
		bar.label = Label(name + "Label", bar.gameObject);
		Checkbox(bar.gameObject, panel, "OnSelectAttribute", startsChecked, panel);
		return bar;
	}

	static void Upgrade(GameObject panel, GameObject title)
	{
		CharacterUpgradeUIControl upgrade = panel.AddComponent<CharacterUpgradeUIControl>();
		upgrade.eventTarget = title;
		upgrade.lackGoldFunctionName = "OnGoldDiagShow";
		// The level-up fx is loaded from the "LevelUpFx" resource and spawned under the panel,
		// with isLocal set.
		upgrade.fx_levelup.fxObject = (GameObject)Resources.Load("LevelUpFx");
		upgrade.fx_levelup.spawnTarget = panel.transform;
		upgrade.fx_levelup.isLocal = true;
		upgrade.label_charLevel = Label("CharLevel", panel);
		upgrade.label_charName = Label("CharName", panel);
		upgrade.label_upgradePrice = Label("UpgradePrice", panel);
		upgrade.hpBar = Bar("HpBar", panel, true);
		upgrade.spBar = Bar("SpBar", panel, false);
		upgrade.atkBar = Bar("AtkBar", panel, false);
		upgrade.coinBar = Bar("SpeedBar", panel, false);
		upgrade.spcBar = Bar("SpecialBar", panel, false);
		upgrade.group_3dChar = Obj("UpgradeChars", panel);
		// Makes one model per entry in characters, named by its id. Each model's Animator is
		// handed to the ShowUltraControl on the same object.
		foreach (string nameID in characters)
		{
			GameObject model = Obj(nameID, upgrade.group_3dChar);
			model.AddComponent<ShowUltraControl>().animator = model.AddComponent<Animator>();
		}
		upgrade.button_upgrade = Button("UpgradeButton", panel, "UPGRADE", panel, "OnUpgrade").AddComponent<UIButton>();
		upgrade.button_reset = Button("ResetButton", panel, "RESET", panel, "OnResetStat");
		// The refund label is a child of the reset button.
		upgrade.lable_resetRefund = Label("ResetRefund", upgrade.button_reset);
		GameObject confirm = Obj("ResetConfirm", panel, false);
		Label("ResetConfirmText", confirm, "RESET THIS CHARACTER?");
		Button("ResetOK", confirm, "OK", panel, "OnResetConfirm");
		Button("ResetCancel", confirm, "CANCEL", panel, "OnResetCancel");
		// The reset button's own OnResetStat also opens the confirm box. OK and CANCEL send
		// OnResetConfirm and OnResetCancel, so the box closes only when the panel receives
		// OnResetDone.
		OpenOn(panel, "OnResetStat", confirm);
		CloseOn(panel, "OnResetDone", confirm);
	}

	// An icon template as SolmezaCharIcon lays it out.
	static SolmezaCharIcon CharIcon(string name, GameObject grid, GameObject receiver, string functionName, GameObject radioRoot)
	{
		// Lays out one icon template with name, price, detail and money-type parts. When receiver
		// is null the checkbox messages the icon itself: CharacterSelect passes null, while the
		// two purchase panels pass their panel and their package grid.
		SolmezaCharIcon icon = Add<SolmezaCharIcon>(name, grid);
		GameObject go = icon.gameObject;
		icon.label_characterName = Label("Name", go);
		icon.label_price = Label("Price", go);
		icon.label_detail = Label("Detail", go);
		icon.sprite_moneyType = Sprite("MoneyType", go, "money");
		Checkbox(go, receiver ?? go, functionName, false, radioRoot);
		return icon;
	}

	static void CharacterSelect(GameObject panel, GameObject title)
	{
		CharacterSelectUIControl select = panel.AddComponent<CharacterSelectUIControl>();
		select.lackMoneyTarget = title;
		select.lackGoldFunctionName = "OnGoldDiagShow";
		select.lackDiamonFunctionName = "OnDiamonDiagShow";
		select.selectCharacterCompleteFunctionName = "OnSelectCharacterDone";
		select.panel_charList = Obj("CharList", panel);
		select.panel_charList.AddComponent<UIGrid>();
		// The loading screen is made with false and stored in the control's loadingScreen field.
		select.loadingScreen = Obj("CharLoading", panel, false);
		SolmezaCharIcon icon = CharIcon("CharIcon", select.panel_charList, null, "OnSelectCharacter", null);
		select.pref_charIcon = icon.gameObject;
		icon.label_goldPrice = Label("GoldPrice", icon.gameObject);
		// BuyGold messages the icon object itself, just as its checkbox does when CharIcon gets a
		// null receiver.
		icon.button_buyGold = Button("BuyGold", icon.gameObject, "BUY WITH GOLD", icon.gameObject, "OnSelectCharacterGold");
		icon.saleObject = Obj("Sale", icon.gameObject);
		Label("SaleText", icon.saleObject, "SALE");
		icon.group_3dChar = Obj("Chars", icon.gameObject);
		// Each character gets a plain child under Chars, named by its id and given no components
		// here.
		foreach (string nameID in characters) Obj(nameID, icon.group_3dChar);
	}

	static void PurchaseGold(GameObject panel, GameObject title)
	{
		PurchaseGoldUIControl purchase = panel.AddComponent<PurchaseGoldUIControl>();
		purchase.lackMoneyTarget = title;
		purchase.lackDiamonFunctionName = "OnDiamonDiagShow";
		purchase.purchaseGoldCompleteFunction = "OnPurchaseGoldDone";
		purchase.panel_goldPackageList = Obj("GoldPackages", panel);
		purchase.panel_goldPackageList.AddComponent<UIGrid>();
		// Gold packages reuse the character-icon layout, and selecting one sends
		// OnSelectGoldPackage to this panel.
		purchase.pref_goldPackageIcon = CharIcon("GoldIcon", purchase.panel_goldPackageList, panel, "OnSelectGoldPackage", purchase.panel_goldPackageList).gameObject;
		purchase.label_totalGold = Label("GoldTotalGold", panel);
		purchase.label_totalDiamon = Label("GoldTotalDiamon", panel);
		purchase.loadingScreen = Obj("GoldLoading", panel, false);
		Button("GoldConfirm", panel, "BUY", panel, "OnSelectGoldPackageConfirm");
		Button("GoldClose", panel, "CLOSE", title, "OnPurchaseGoldDone");
	}

	static void PurchaseDiamon(GameObject panel, GameObject title)
	{
		PurchaseDiamonUIControl purchase = panel.AddComponent<PurchaseDiamonUIControl>();
		purchase.panel_diamonPackageList = Obj("DiamonPackages", panel);
		purchase.panel_diamonPackageList.AddComponent<UIGrid>();
		// Diamond packages reuse the same icon layout, and selecting one messages this panel.
		purchase.pref_diamonPackageIcon = CharIcon("DiamonIcon", purchase.panel_diamonPackageList, panel, "OnSelectDiamonPackage", purchase.panel_diamonPackageList).gameObject;
		purchase.label_totalGold = Label("DiamonTotalGold", panel);
		purchase.label_totalDiamon = Label("DiamonTotalDiamon", panel);
		Button("DiamonConfirm", panel, "BUY", panel, "OnSelectDiamonPackageConfirm");
		Button("DiamonClose", panel, "CLOSE", title, "OnPurchaseDiamonDone");
	}
}
