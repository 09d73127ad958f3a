// 4_Gameplay: the logic object tagged "main" with the managers the fighters message, the camera,
// the HUD, the rest zone and spawn points, the FX pool; and the fighters, drops and items as prefabs.
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
	// The playable characters are the CharacterDB's; the enemies come in waves. Each fighter's
	// specials, by index: every skill prefab is some fighter's special.
	public static readonly string[] enemies = { "BALTON", "ELECKING" };
	/// <summary>
	/// Indices 0–2 belong to the three playable characters and 3–4 to the enemies: GameplayPrefabs
	/// reads specials[characters.Length + i], so BALTON (i 0) gets index 3 and ELECKING (i 1) gets
	/// index 4.
	/// </summary>
	public static readonly string[][] specials = {
		new[] { "Skill_Explode", "Skill_BeamAttack", "Skill_Cross" },
		new[] { "Skill_Guilotine", "Skill_EyeSlugger", "Skill_Charge", "Skill_Lightning" },
		new[] { "Skill_Beam", "Skill_BeamParticle", "Skill_BeamCast", "Skill_FireBall" },
		new[] { "Skill_FatherCatch", "Skill_RingPrison" },
		new[] { "Skill_RingProjectile" },
	};
	/// <summary>
	/// Set by GameplayPrefabs before its first Fighter call; every fighter's Animator takes this
	/// one controller.
	/// </summary>
	static RuntimeAnimatorController fighterController;

	static SpecialFx Fx(string prefab, Transform spawnTarget, bool isLocal = false)
	{
		// The effect prefab is looked up by name when the fighter is built, so it must already be
		// made by then.
		return new SpecialFx { fxObject = (GameObject)Resources.Load(prefab), spawnTarget = spawnTarget, isLocal = isLocal };
	}

	static GameObject Effect(string name, float destroyTime)
	{
		GameObject fx = Host.Prefab(name);
		fx.AddComponent<DestroyAfterTime>().destroyTime = destroyTime;
		return fx;
	}

	static PlayerControl Fighter(string name, int team, CharacterStat stat, string[] skills)
	{
		GameObject go = Host.Prefab(name);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.AddComponent<PhotonView>();
		go.AddComponent<Rigidbody>();
		SphereCollider body = go.AddComponent<SphereCollider>();
		// Lifting the sphere's centre by 0.5, with the default radius of 0.5, puts its bottom at
		// the fighter's feet.
		body.center = new Vector3(0, 0.5f, 0);
		go.AddComponent<AutoMagnet>();
		GameObject model = Obj("Model", go);
		// The Animator sits on the child Model, not on the root that holds PlayerControl.
		model.AddComponent<Animator>().runtimeAnimatorController = fighterController;
		model.AddComponent<BaseOnAnimateMove>();
		Transform fist = Obj("Fist", go).transform;
		// The fist point is 0.5 up and 0.8 ahead of the fighter; the attack, hit and hard-hit
		// effects spawn there.
		fist.localPosition = new Vector3(0, 0.5f, 0.8f);
		Transform feet = Obj("Feet", go).transform;
		// Hand and Back are told apart only by their index, 0 and 1.
		Obj("Hand", go).AddComponent<RefferenceTransform>().index = 0;
		Obj("Back", go).AddComponent<RefferenceTransform>().index = 1;

		// PlayerControl is added after the body, the model and the anchor objects, whose
		// transforms it is given below.
		PlayerControl pc = go.AddComponent<PlayerControl>();
		pc.nameID = name;
		pc.team = team;
		pc.charStat = stat;
		pc.groundDustTarget = feet;
		pc.groundDustFx = (GameObject)Resources.Load("GroundDust");
		pc.attackFx = Fx("HitFx", fist, true);
		pc.hitFx = Fx("HitFx", fist);
		pc.hitFxHard = Fx("HitFx", fist);
		pc.deadFx = Fx("DeadFx", go.transform);
		pc.fx_groundImpact = Fx("HitFx", feet);
		// The array keeps the skills' order, so entry n is skills[n]; each skill spawns 0.5 above
		// the fighter's origin.
		pc.list_specialFx = new SpecialFx[skills.Length];
		for (int i = 0; i < skills.Length; i++)
		{
			// The charge's trigger must run with its caster, so it spawns as the caster's child.
			pc.list_specialFx[i] = Fx(skills[i], go.transform, skills[i] == "Skill_Charge");
			pc.list_specialFx[i].localOffset = new Vector3(0, 0.5f, 0);
		}
		return pc;
	}

	// A floor of the size given, its top at the object's height.
	static void Ground(GameObject go, float size)
	{
		go.layer = LayerMask.NameToLayer("Ground");
		BoxCollider floor = go.AddComponent<BoxCollider>();
		// As a worked case, Ground(Obj("Ground"), 40) spans −20 to 20 on x and z, which the walls
		// in Gameplay enclose.
		floor.size = new Vector3(size, 1, size);
		floor.center = new Vector3(0, -0.5f, 0);
	}

	static void Drop(string name, string message)
	{
		GameObject drop = Host.Prefab(name);
		// A 0.3 trigger sphere sits next to a solid 0.15 sphere with a Rigidbody, so the pickup
		// range is wider than the body that lies on the floor.
		SphereCollider c = drop.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = 0.3f;
		drop.AddComponent<Rigidbody>();
		drop.AddComponent<SphereCollider>().radius = 0.15f;
		DestroyIfHit hit = drop.AddComponent<DestroyIfHit>();
		// The drop kinds differ only in this message, used as given: OnGetCoin, OnGetHelth,
		// OnGetMana.
		hit.message = message;
		hit.ignoreTag = "Untagged";
		// Reads the DestroyAfterTime already on the prefab and sets its time to 10.
		drop.GetComponent<DestroyAfterTime>().destroyTime = 10f;
	}

	static T Item<T>(string name) where T : Component
	{
		GameObject item = Host.Prefab(name);
		// BaseItem goes on before the item's own component, which is returned so callers can set
		// its fields, as the armor and double-damage items do.
		item.AddComponent<BaseItem>();
		return item.AddComponent<T>();
	}

	static void GameplayPrefabs()
	{
		// The effects, dust and skill prefabs are made before the fighters whose Fx calls load
		// them by name, and the controller is built before the first Fighter.
		Effect("HitFx", 0.5f);
		Effect("DeadFx", 1f);
		Effect("CollectFx", 0.5f);
		GameObject dust = Host.Prefab("GroundDust");
		Obj("Particles", dust).AddComponent<ParticleEmitter>();
		SkillPrefabs();

		fighterController = FighterController();
		// The playable three get team 100 and the enemies below get team 0; these stats match the
		// CharacterDB entries in Begin.
		Fighter("EVBELIO", 100, Stat(1, 1, 1, 1, 1), specials[0]);
		Fighter("SEVEN", 100, Stat(1, 2, 2, 1, 2), specials[1]);
		Fighter("ACE", 100, Stat(2, 1, 3, 2, 1), specials[2]);
		for (int i = 0; i < enemies.Length; i++)
		{
			PlayerControl pc = Fighter(enemies[i], 0, Stat(0, 0, 1, 0, 0), specials[characters.Length + i]);
			// Each enemy adds a CharacterAdditionalStat on top of its base stat, with a level of
			// 0.
			pc.gameObject.AddComponent<CharacterAdditionalStat>().addStat = Stat(1, 0, 1, 0, 0, 0);
		}

		Drop("Coin", "OnGetCoin");
		Drop("Health", "OnGetHelth");
		Drop("Mana", "OnGetMana");

		Item<ItemArmor>("ItemArmor").armor = new PlayerArmor { type = PlayerArmor.PlayerArmorType.BREAKABLE, armorValue = 3 };
		Item<ItemMagnet>("ItemMagnet");
		Item<ItemFinalLight>("ItemFinalLight");
		Item<ItemDoubleDamage>("ItemDoubleDamage").itemDuration = 10f;
		Item<ItemDoubleCoin>("ItemDoubleCoin");
	}

	static UISprite Digit(string name, GameObject parent)
	{
		// Returns the sprite, named name + "Digit", inside a holder named name; callers take
		// transform.parent to reach the holder, so Digit("Wave10", panel).transform.parent is
		// Wave10.
		return Sprite(name + "Digit", Obj(name, parent), "0");
	}

	// A page of owned items of one type, its icon template under its grid.
	static T ItemPage<T>(GameObject on, GameObject page, string prefix, InAppItemType type, GameObject receiver) where T : ItemInGameUIControl
	{
		// The control goes on `on` while its panel is `page`; for the active and passive pages
		// they are one object, but the dead page's control sits on GameLogic with its panel under
		// UI Root.
		T control = on.AddComponent<T>();
		control.page_panel = page;
		control.panel_itemIconGroup = Obj(prefix + "Icons", page);
		control.panel_itemIconGroup.AddComponent<UIGrid>();
		control.pref_icon = Obj(prefix + "Icon", control.panel_itemIconGroup);
		SolmezaItemIcon icon = control.pref_icon.AddComponent<SolmezaItemIcon>();
		icon.quantity = Label("Quantity", control.pref_icon);
		icon.iconSprite = Sprite("ItemSprite", control.pref_icon);
		control.itemType = type;
		// A null receiver, as the passive page passes, leaves the icons' eventReciever null.
		icon.eventReciever = receiver;
		icon.clickFunctionName = "OnUseItem";
		return control;
	}

	static void Gameplay()
	{
		GameObject rig = Obj("CameraRig");
		// The rig starts 8 up and 10 back from the arena's centre; SolmezaCameraControl below is
		// given the rig, not the camera.
		rig.transform.position = new Vector3(0, 8, -10);
		GameObject cameraObject = Obj("Main Camera", rig);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		CameraMotion cameraMotion = cameraObject.AddComponent<CameraMotion>();
		TimeScaleControl timeControl = cameraObject.AddComponent<TimeScaleControl>();
		cameraObject.AddComponent<CamInHand>().swayDamage = 0.05f;

		Ground(Obj("Ground"), 40);
		// Walls at the arena's edges keep the fighters on it.
		for (int i = 0; i < 4; i++)
		{
			BoxCollider wall = Obj("Wall" + i).AddComponent<BoxCollider>();
			// Walls 0 and 1 sit at x +20.5 and −20.5, walls 2 and 3 at z +20.5 and −20.5; at 1
			// thick and 42 long they close every edge of the 40-wide floor, with overlapping
			// corners.
			float side = i % 2 == 0 ? 20.5f : -20.5f;
			wall.transform.position = i < 2 ? new Vector3(side, 5, 0) : new Vector3(0, 5, side);
			wall.size = i < 2 ? new Vector3(1, 10, 42) : new Vector3(42, 10, 1);
		}
		GameObject rest = Obj("RestZone");
		// The rest zone lies 100 out on both x and z, far from the arena, on its own 10-wide
		// floor.
		rest.AddComponent<RestZone>().transform.position = new Vector3(100, 0, 100);
		Ground(rest, 10);
		Vector3[] points = { new Vector3(-4, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 0, 4) };
		for (int i = 0; i < points.Length; i++)
		{
			GameObject point = Obj("SpawnPoint" + i);
			point.tag = "spawnPoint";
			// The three tagged points stand 4 from the centre, left, right and ahead.
			point.transform.position = points[i];
			point.AddComponent<MeshRenderer>();
		}
		Obj("SpawnPoints").AddComponent<SpawnPointManager>();
		Add<SpawnPool>("FX").poolName = "FX";

		// The UI has a space of its own, away from the arena, so its colliders stay out of the fight.
		GameObject root = Obj("UI Root");
		root.AddComponent<UIRoot>();
		root.transform.position = new Vector3(0, 1000, 0);
		GameObject hud = Obj("HUD", root);
		GameObject main = Obj("GameLogic");
		main.tag = "main";

		// The local player's and the others' bars, and the skill and item buttons.
		SetPlayerToHpUI bars = main.AddComponent<SetPlayerToHpUI>();
		bars.list_playerUI = new PlayerUI[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject bar = Obj("Bar" + i, hud);
			// Each bar gets a face sprite and filled hp and mp sprites.
			bars.list_playerUI[i] = new PlayerUI { face = Sprite("Face" + i, bar), hp = Add<UIFilledSprite>("Hp" + i, bar), mp = Add<UIFilledSprite>("Mp" + i, bar) };
			bars.list_playerUI[i].hp.spriteName = "hp";
			bars.list_playerUI[i].mp.spriteName = "mp";
		}
		Add<SpecialCooldown>("SkillButton", hud).fillSprite = Sprite("SkillFill", hud, "skill");

		GameObject activePage = Obj("ActiveItems", hud);
		ItemInGameActiveUIControl active = ItemPage<ItemInGameActiveUIControl>(activePage, activePage, "Active", InAppItemType.ACIVE_WHEN_PLAY, activePage);
		// Only the active icons take taps: they get a collider, a UIButton and a cooldown mask,
		// and the passive icons get none of these.
		TakesTaps(active.pref_icon).AddComponent<UIButton>();
		active.pref_icon.AddComponent<MaskCooldownEffect>().filledSprite = Sprite("CooldownMask", active.pref_icon, "mask");
		GameObject passivePage = Obj("PassiveItems", hud);
		ItemPage<ItemInGamePassiveUIControl>(passivePage, passivePage, "Passive", InAppItemType.PASSIVE, null);
		ItemInGameDeadUIControl dead = ItemPage<ItemInGameDeadUIControl>(main, Obj("DeadItems", root), "Dead", InAppItemType.ACTIVE_WHEN_DEAD, main);
		// Only the dead page gets a continue count, on its panel.
		dead.label_continueNum = Label("ContinueNum", dead.page_panel);

		// Waves, score and gold.
		PlayerWaveSpawn waves = main.AddComponent<PlayerWaveSpawn>();
		// prefPlayerIndex indexes this array: wave 1 brings BALTON, then ELECKING 0.5 later; wave
		// 2 brings ELECKING, then BALTON 1 later.
		waves.list_prefPlayer = enemies;
		waves.list_wave = new PlayerWave[] {
			new PlayerWave { list_waveMember = new PlayerWaveMember[] { new PlayerWaveMember { prefPlayerIndex = 0 }, new PlayerWaveMember { prefPlayerIndex = 1, bornDelay = 0.5f } } },
			new PlayerWave { list_waveMember = new PlayerWaveMember[] { new PlayerWaveMember { prefPlayerIndex = 1 }, new PlayerWaveMember { prefPlayerIndex = 0, bornDelay = 1f } } },
		};
		waves.wavePanel = Obj("WavePanel", root);
		Label("WaveText", waves.wavePanel, "WAVE");
		waves.waveNum10 = Digit("Wave10", waves.wavePanel).transform.parent.gameObject;
		waves.waveNum0 = Digit("Wave0", waves.wavePanel).transform.parent.gameObject;
		// WAVE CLEAR starts disabled; on OnWaveClear, CloseOn with enableFirst enables it, slides
		// it 800 up and disables it again, so it only flashes on each clear.
		waves.waveClearWord = Obj("WaveClear", root, false);
		Label("WaveClearText", waves.waveClearWord, "WAVE CLEAR");
		waves.newRecord = Obj("NewRecord", root);
		Label("NewRecordText", waves.newRecord, "NEW RECORD");
		waves.waveMini_10 = Sprite("WaveMini10", hud);
		waves.waveMini_0 = Sprite("WaveMini0", hud);
		waves.clearWaveSound = "Sfx_wave_clear";
		waves.monsterComeSound = "Sfx_monster_come";
		main.AddComponent<OnWaveClearFx>();
		CloseOn(main, "OnWaveClear", waves.waveClearWord, true);

		ComboControl combo = main.AddComponent<ComboControl>();
		combo.comboNum_10 = Digit("Combo10", hud).transform.parent;
		combo.comboNum_0 = Digit("Combo0", hud).transform.parent;
		combo.comboWord = Label("ComboWord", hud, "COMBO").transform;
		// The ranks go in rising order: GOOD, GREAT, EXCELLENT.
		combo.comboRank = new Transform[] { Label("RankGood", hud, "GOOD").transform, Label("RankGreat", hud, "GREAT").transform, Label("RankExcellent", hud, "EXCELLENT").transform };
		combo.breakWord = Add<TweenObject>("Break", hud);
		Label("BreakText", combo.breakWord.gameObject, "BREAK");

		InGameGoldAndScoreManager goldAndScore = main.AddComponent<InGameGoldAndScoreManager>();
		goldAndScore.lable_gold = Label("RoundGold", root);
		goldAndScore.lable_score = Label("RoundScore", root);
		goldAndScore.lable_wording = Label("Wording", root);
		goldAndScore.comboControl = combo;
		// OpenOn adds no tween: it plays in reverse the TweenPosition that CloseOn adds to the
		// same label on the next line, so the label slides in on OnShowWording and out on
		// OnHideWording.
		OpenOn(main, "OnShowWording", goldAndScore.lable_wording.gameObject);
		CloseOn(main, "OnHideWording", goldAndScore.lable_wording.gameObject);

		ScoreManager score = main.AddComponent<ScoreManager>();
		// KO scores go by the enemy names: 100 for BALTON and 150 for ELECKING.
		score.list_koScore = new PlayerScore[] { new PlayerScore { playerName = "BALTON", koScore = 100 }, new PlayerScore { playerName = "ELECKING", koScore = 150 } };
		score.label_score = Label("KoScore", hud);
		score.label_collectGold = Label("CollectGold", hud);
		score.label_totalGold = Label("TotalGold", hud);
		score.label_totalDiamon = Label("TotalDiamon", hud);
		score.panel_totalMoney = Add<TweenInAndOut>("TotalMoney", hud);

		HitDirector director = main.AddComponent<HitDirector>();
		director.cameraMotion = cameraMotion;
		director.timeControl = timeControl;
		director.playerWaveSpawn = waves;
		// Each curve starts below 1 and reaches 1: normal hits from 0.5 within 0.2, hard hits from
		// 0.3 within 0.4, deaths from 0.1 and skills from 0.2, both over 1.
		director.normalHitCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.2f, 1));
		director.hardHitCurve = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(0.4f, 1));
		director.dieHitCurve = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(1, 1));
		director.skillCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));

		PowerUpSpawner drops = main.AddComponent<PowerUpSpawner>();
		// These load the Coin, Health and Mana prefabs that Drop made in GameplayPrefabs.
		drops.prefCoin = (GameObject)Resources.Load("Coin");
		drops.prefHealth = (GameObject)Resources.Load("Health");
		drops.prefMana = (GameObject)Resources.Load("Mana");
		drops.healthNumWhenDoDamage = 1;
		drops.coinNumWhenKill = 2;
		drops.healthNumWhenKill = 1;
		drops.manaNumWhenKill = 2;
		PowerUpCollectorManager collector = main.AddComponent<PowerUpCollectorManager>();
		// The collect effects get no spawn target.
		collector.fx_collectCoin = Fx("CollectFx", null);
		collector.fx_collectHeal = Fx("CollectFx", null);
		collector.fx_collectMana = Fx("CollectFx", null);

		main.AddComponent<SolmezaCameraControl>().mainCameraTransform = rig.transform;

		ResultMananger result = main.AddComponent<ResultMananger>();
		// The result stand is off the arena, on a floor of its own, as the rest zone is.
		result.resultArea = Obj("ResultArea", null, false);
		// The result area lies at x −100, mirroring the rest zone, and starts inactive.
		result.resultArea.transform.position = new Vector3(-100, 0, 100);
		Ground(result.resultArea, 10);
		result.resultUI = Obj("ResultUI", root, false);
		Label("ResultText", result.resultUI, "GAME OVER");
		Button("ToTitle", result.resultUI, "BACK TO TITLE", main, "OnToTitle");
		// Only the HUD is listed to be disabled.
		result.list_disableObject = new GameObject[] { hud };
		result.resultPlayerStand = result.resultArea.transform;

		// GameplayLogic is the last component added to GameLogic.
		main.AddComponent<GameplayLogic>();
	}
}
