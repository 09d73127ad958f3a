// The scenes, as the engine would load them: each builder makes only the objects, components and
// inspector values that the scripts look up. The tests load the same scenes.
using System;
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		// Prefabs runs before any level is registered or loaded, so every Resources.Load in the
		// level builders finds its prefab.
		Prefabs();
		Host.AddLevel("1_BeginScene", Begin);
		Host.AddLevel("2_Title", Title);
		Host.AddLevel("3_SelectCharacter", SelectCharacter);
		Host.AddLevel("4_Gameplay", Gameplay);
	}

	// ------------------------------------------------------------------ helpers
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The object is parented before it is deactivated; with a null parent it stays at the
		// scene root.
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		// Each component gets a fresh object of its own, named as given.
		return Obj(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		// Labels default to empty text and sprites to an empty sprite name; callers pass a value
		// where one is needed.
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A checkbox; those that share a radio root form a group of which one is checked.
	static UICheckbox Checkbox(GameObject on, GameObject receiver, string functionName, bool startsChecked = false, GameObject radioRoot = null)
	{
		UICheckbox box = on.AddComponent<UICheckbox>();
		box.eventReceiver = receiver;
		box.functionName = functionName;
		box.startsChecked = startsChecked;
		// Without a radio root the box stands alone.
		if (radioRoot != null) box.radioButtonRoot = radioRoot.transform;
		return box;
	}

	// A collider takes the taps, as NGUI's hit test needs; a UIButton's isEnabled switches it.
	static GameObject TakesTaps(GameObject go)
	{
		// The collider is a trigger, so it takes part in hit tests without pushing physics bodies;
		// Program.Tap refuses any object whose collider is disabled.
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	// A button: its tap sends functionName to the target (to itself when the target is null).
	static GameObject Tappable(GameObject go, GameObject target, string functionName)
	{
		UIButtonMessage message = TakesTaps(go).AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	static GameObject Button(string name, GameObject parent, string text, GameObject target, string functionName)
	{
		// The label's own object becomes the button, so its text and its tap area are one object.
		return Tappable(Label(name, parent, text).gameObject, target, functionName);
	}

	// A trigger message on `on` that slides `target` out and then disables it (enabling it first
	// when asked, so that it flashes).
	static void CloseOn(GameObject on, string message, GameObject target, bool enableFirst = false)
	{
		// An existing TweenPosition is reused, so a second CloseOn on the same target overwrites
		// its from, to and duration.
		TweenPosition tween = target.GetComponent<TweenPosition>() ?? target.AddComponent<TweenPosition>();
		tween.from = target.transform.localPosition;
		// The slide runs 800 up from where the target stands now, over 0.3; a label at (0,0,0)
		// ends at (0,800,0).
		tween.to = tween.from + new Vector3(0, 800, 0);
		tween.duration = 0.3f;
		// The tween starts disabled, so it waits for the trigger message.
		tween.enabled = false;
		UIMessageTween trigger = on.AddComponent<UIMessageTween>();
		trigger.messageTriggerName = message;
		trigger.tweenTarget = target;
		// resetOnPlay restarts each play from `from`, so a repeated message slides the target
		// again.
		trigger.resetOnPlay = true;
		trigger.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
		if (enableFirst) trigger.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
	}

	// A trigger message on `on` that enables `target` and slides it in.
	static void OpenOn(GameObject on, string message, GameObject target)
	{
		UIMessageTween trigger = on.AddComponent<UIMessageTween>();
		trigger.messageTriggerName = message;
		trigger.tweenTarget = target;
		// Reverse runs the target's TweenPosition from its raised end back to where it stood; that
		// tween comes from a CloseOn on the same target.
		trigger.playDirection = AnimationOrTween.Direction.Reverse;
		trigger.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
	}

	static CharacterStat Stat(float hp, float mp, float damage, float skill, float speed, float level = 1)
	{
		// Orb levels are always 1, and the character level is 1 unless given.
		return new CharacterStat { hpLevel = hp, mpLevel = mp, damageLevel = damage, skillLevel = skill, speedLevel = speed, characterLevel = level, hpOrbLevel = 1, mpOrbLevel = 1 };
	}

	static GameObject Kept(string name)
	{
		GameObject go = Obj(name);
		// Every manager object that Begin makes goes through Kept and carries DontDestroyThis.
		go.AddComponent<DontDestroyThis>();
		return go;
	}

	// ------------------------------------------------------------------ prefabs
	static void Prefabs()
	{
		GameObject confirm = Host.Prefab("ConfirmBox");
		confirm.AddComponent<UIConfirmBox>().label_header = Label("Header", confirm);
		// OK sends OnDone to the box itself.
		Button("ConfirmOK", confirm, "OK", confirm, "OnDone");

		GameObject loading = Host.Prefab("LoadingWidget");
		loading.AddComponent<NativeLoaderWidget>().labelText = Label("Text", loading);

		Host.Prefab("LevelUpFx").AddComponent<DestroyAfterTime>().destroyTime = 1f;

		GameObject row = Host.Prefab("LeaderboardRow");
		LeaderboadItem item = row.AddComponent<LeaderboadItem>();
		item.nameLabel = Label("Name", row);
		item.scoreLabel = Label("Score", row);
		item.pictureTexture = Add<UITexture>("Picture", row);
		// The invite button starts inactive, and its OnFBInvite points back to the row.
		item.inviteButtonGo = Obj("Invite", row, false);
		item.onFBInvite = item.inviteButtonGo.AddComponent<OnFBInvite>();
		item.onFBInvite.leaderboardItem = item;
		Label("InviteLabel", item.inviteButtonGo, "INVITE");

		// The gameplay prefabs come last, after the shared widgets.
		GameplayPrefabs();
	}

	// ------------------------------------------------------------------ 1_BeginScene
	public static readonly string[] characters = { "EVBELIO", "SEVEN", "ACE" };

	static void Begin()
	{
		DataManager data = Kept("DataManager").AddComponent<DataManager>();
		// The starting wallet holds 1000 gold and 10 diamonds.
		data.goldAndDiamon.gold = 1000;
		data.goldAndDiamon.diamon = 10;
		data.goldAndDiamon.goldSpriteName = "gold";
		data.goldAndDiamon.diamonSpriteName = "diamon";

		CharacterDB characterDB = Kept("CharacterDB").AddComponent<CharacterDB>();
		// EVBELIO has no cost set, SEVEN costs 500 gold, and ACE has a 5000 gold cost and a
		// product id priced in the catalog below; the stats equal those of the fighter prefabs in
		// GameplayPrefabs.
		characterDB.list_character = new InAppCharacter[] {
			new InAppCharacter { nameID = "EVBELIO", description = "The all-rounder.", stat = Stat(1, 1, 1, 1, 1) },
			new InAppCharacter { nameID = "SEVEN", description = "Fast and sharp.", unlockGoldCost = 500, moneyType = MoneyType.GOLD, stat = Stat(1, 2, 2, 1, 2) },
			new InAppCharacter { nameID = "ACE", description = "Heavy hitter.", unlockGoldCost = 5000, productIdentify = "com.example.character.ace", stat = Stat(2, 1, 3, 2, 1) },
		};
		// Each stat caps at level 5 and the character at level 10; the level-up cost curve runs
		// linearly from 0 to 1, with 2000 gold in total to reach the top.
		characterDB.maxStat = Stat(5, 5, 5, 5, 5, 10);
		characterDB.normalizeLevelupCost = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		characterDB.totalGoldtoMaxLevel = 2000;

		IteamDB itemDB = Kept("IteamDB").AddComponent<IteamDB>();
		// Each item prefab here was made by Item in GameplayPrefabs, which Register has already
		// run through Prefabs.
		itemDB.list_item = new InAppItem[] {
			new InAppItem { name = "ARMOR", iconName = "armor", description = "Takes three light hits for you.", type = InAppItemType.ACIVE_WHEN_PLAY, price = 100, stockLimit = 3, inGameUseLimit = 2, moneyType = MoneyType.GOLD, itemPrefab = Resources.Load("ItemArmor") as GameObject },
			new InAppItem { name = "MAGNET", iconName = "magnet", description = "Pulls the coins to you.", type = InAppItemType.PASSIVE, price = 2, stockLimit = 1, isPermanent = true, moneyType = MoneyType.DIAMON, itemPrefab = Resources.Load("ItemMagnet") as GameObject },
			new InAppItem { name = "FINAL LIGHT", iconName = "finallight", description = "Stand up again once.", type = InAppItemType.ACTIVE_WHEN_DEAD, price = 5, stockLimit = 2, moneyType = MoneyType.DIAMON, itemPrefab = Resources.Load("ItemFinalLight") as GameObject },
			new InAppItem { name = "DOUBLE DAMAGE", iconName = "doubledamage", description = "Hits count twice for a while.", type = InAppItemType.ACIVE_WHEN_PLAY, price = 150, stockLimit = 3, moneyType = MoneyType.GOLD, itemPrefab = Resources.Load("ItemDoubleDamage") as GameObject },
			new InAppItem { name = "DOUBLE COIN", iconName = "doublecoin", description = "Every coin counts twice.", type = InAppItemType.PASSIVE, price = 3, stockLimit = 1, isPermanent = true, moneyType = MoneyType.DIAMON, itemPrefab = Resources.Load("ItemDoubleCoin") as GameObject },
		};

		GoldPackageDB goldDB = Kept("GoldPackageDB").AddComponent<GoldPackageDB>();
		goldDB.list_goldPackage = new GoldPackage[] {
			new GoldPackage { name = "BAG OF GOLD", productIdentify = "com.example.gold.1000", addGoldValue = 1000 },
			new GoldPackage { name = "CHEST OF GOLD", productIdentify = "com.example.gold.5000", addGoldValue = 5000 },
		};
		DiamonPackageDB diamonDB = Kept("DiamonPackageDB").AddComponent<DiamonPackageDB>();
		diamonDB.list_diamonPackage = new DiamonPackage[] {
			new DiamonPackage { name = "ONE DIAMOND", price = 0.99f, productIdentify = "com.example.diamond.1", addDiamonValue = 1 },
			new DiamonPackage { name = "TEN DIAMONDS", price = 7.99f, productIdentify = "com.example.diamond.10", addDiamonValue = 10 },
		};
		// The store console's prices for the products.
		AndroidInAppPurchaseManager.catalog["com.example.character.ace"] = "$1.99";
		// The catalog's keys are the product ids used by the character and gold entries above.
		AndroidInAppPurchaseManager.catalog["com.example.gold.1000"] = "$0.99";
		AndroidInAppPurchaseManager.catalog["com.example.gold.5000"] = "$3.99";

		// The local Facebook graph's friends who can be invited.
		FB.InvitableFriends.Add(new FB.LocalUser("100002", "Ann Friend"));
		FB.InvitableFriends.Add(new FB.LocalUser("100003", "Bob Friend"));

		Kept("StoreManager").AddComponent<StoreManager>();

		GameObject native = Kept("NativeSingleton");
		NativeSingleton nativeSingleton = native.AddComponent<NativeSingleton>();
		// Both prefabs come from Prefabs, and GetComponent takes the component that Prefabs put on
		// each.
		nativeSingleton.confirmBoxPrefab = ((GameObject)Resources.Load("ConfirmBox")).GetComponent<UIConfirmBox>();
		nativeSingleton.nativeLoadingPrefab = ((GameObject)Resources.Load("LoadingWidget")).GetComponent<NativeLoaderWidget>();
		nativeSingleton.googleAnalytics = native.AddComponent<GoogleAnalyticsV3>();
		// The leaderboards are known by the ids "score" and "wave".
		nativeSingleton.gameCenterController.scoreLeaderboardID = "score";
		nativeSingleton.gameCenterController.waveLeaderboardID = "wave";

		Kept("AbFacebookManager").AddComponent<AbFacebookManager>();
		Kept("TextureCacheLoader").AddComponent<TextureCacheLoader>();
		// BeginControl is the last object made.
		Kept("BeginControl").AddComponent<BeginControl>();
	}

	// 3_SelectCharacter: the characters side by side, a tween camera named after each.
	static void SelectCharacter()
	{
		GameObject cameraObject = Obj("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		Ground(Obj("Ground"), 20);
		Add<SpawnPool>("FX").poolName = "FX";
		GameObject select = Obj("SelectCharacter");
		// The control and PlayerSelecterManager share one object, and the tween camera goes on the
		// main camera.
		SelectCharControl control = select.AddComponent<SelectCharControl>();
		select.AddComponent<PlayerSelecterManager>();
		control.tweenCam = cameraObject.AddComponent<TweenCamera>();
		control.list_player = new PlayerControl[characters.Length];
		for (int i = 0; i < characters.Length; i++)
		{
			// Each fighter prefab is instantiated and renamed to its character name, so name
			// lookups such as Program's find it without the "(Clone)" suffix.
			GameObject fighter = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(characters[i]));
			fighter.name = characters[i];
			// The fighters stand 3 apart, at x 0, 3 and 6; each camera sits at the same x, 1.5 up
			// and 4 back.
			fighter.transform.position = new Vector3(i * 3, 0, 0);
			// list_player keeps the order of characters.
			control.list_player[i] = fighter.GetComponent<PlayerControl>();
			GameObject view = Obj(characters[i] + "_Cam");
			view.tag = "TweenCamera";
			view.AddComponent<Camera>();
			view.transform.position = new Vector3(i * 3, 1.5f, -4);
		}
	}
}
