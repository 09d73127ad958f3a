/*
 * Holds the player's save data and keeps it as a stored JSON string under the key playerData.
 * Export and Import copy the same set of fields to and from EvbelioUserData, which Newtonsoft.Json
 * serializes. Load runs at Awake and on resume, and starts fresh data with the first CharacterDB
 * character when nothing loads. Update saves whenever gold, diamonds or stamina change, comparing
 * against cached values, and pausing always saves.
 */
using UnityEngine;

public class DataManager : MonoJsonable<DataManager> {

	public string userID = "GUEST";
	public string userName = "GUEST";

	[HideInInspector]
	public int maxWave = 0;

	public EvbelioUserData Export() {
		EvbelioUserData ep = new EvbelioUserData();
		ep.goldAndDiamon = goldAndDiamon;
		ep.inventory = inventory;
		ep.charInventory = charInventory;
		ep.staminaManager = staminaManager;
		ep.developerMessageInventory = developerMessageInventory;
		
		ep.isLoadComplete = isLoadComplete;
		ep.curDiamond = curDiamond;
		ep.curGold = curGold;
		ep.maxWave = maxWave;
		ep.date = date;
		
		ep.userID = userID;
		ep.userName = userName;
		
		ep.isIDMissMatch = isIDMissMatch;
		ep.isConnectedFB = isConnectedFB;

		ep.highScore = highScore;

		return ep;
	}

	public void Import(EvbelioUserData model) {
		goldAndDiamon = model.goldAndDiamon;
		inventory = model.inventory;
		charInventory = model.charInventory;
		staminaManager = model.staminaManager;
		developerMessageInventory = model.developerMessageInventory;

		isLoadComplete = model.isLoadComplete;
		curDiamond = model.curDiamond;
		curGold = model.curGold;
		maxWave = model.maxWave;
		date = model.date;

		userID = model.userID;
		userName = model.userName;

		isIDMissMatch = model.isIDMissMatch;
		isConnectedFB = model.isConnectedFB;

		highScore = model.highScore;

		// Caches the loaded balances so Update does not save right after loading; the stamina
		// maximum is raised to at least 10.
		curDiamond = goldAndDiamon.diamon;
		curGold = goldAndDiamon.gold;

		if(staminaManager.maxStamina < 10) {
			staminaManager.maxStamina = 10;
		}
		staminaManager.Resume();
	}

	public bool IsDataLoadComplete() {
		return isLoadComplete;
	}

	public GoldAndDiamonManager	goldAndDiamon;
	public ItemInventory 		inventory;
	public CharacterInventory 	charInventory;
	public StaminaManager 		staminaManager;

	public DeveloperMessageInventory	developerMessageInventory;

	public bool isLoadComplete = false;
	public int curDiamond = 0;
	public int curGold = 0;

	public System.DateTime date;
	public bool isIDMissMatch = false;
	public bool isConnectedFB = false;
	public int highScore = 0;

	void Awake() {
		Load();
	}
	
	public void Load() {
		string loadData = WingPlayerPrefs.LoadPref("playerData", string.Empty);
		
		// Any exception while parsing or importing empties loadData, which sends the code into the
		// fresh-start branch below.
		try {
			EvbelioUserData loadModel = Newtonsoft.Json.JsonConvert.DeserializeObject<EvbelioUserData>(loadData);
			Import(loadModel);
			isLoadComplete = true;
		}
		catch {
			loadData = string.Empty;
		}

		// A fresh start also happens when the loaded data has isIDMissMatch set; the first
		// CharacterDB character is added and selected so an active character exists.
		if(string.IsNullOrEmpty(loadData) || isIDMissMatch) {
			isLoadComplete = true;

			if(string.IsNullOrEmpty(loadData)) {
				Debug.LogWarning("WORNING:: not data load into dataManager auto create it");
			}
			if(isIDMissMatch) {
				Debug.LogWarning("WORNING:: user data not match reset data");
			}

			inventory.Init();
			charInventory.Init();
			developerMessageInventory.Init();

			InAppCharacter initChar = MonoSingleton<CharacterDB>.instance.list_character[0];
			Debug.LogWarning("set default char to: " + initChar.nameID);
			charInventory.AddChracter(initChar.nameID, initChar.stat);
			charInventory.UseCharacter(initChar.nameID);

			userName = "GUEST";
			userID = "GUEST";
		}
		else {
			Debug.Log("Load json");
		}

	}

	void LoadJsonComplete() {
		// Player names reset to GUEST when the IsVersion1 entry in PlayerPrefs equals "1".
		if(PlayerPrefs.GetString("IsVersion1", string.Empty) == "1") {
			userName = "GUEST";
			userID = "GUEST";
		}

		curDiamond = goldAndDiamon.diamon;
		curGold = goldAndDiamon.gold;
		isLoadComplete = true;

		staminaManager.Resume();

		Debug.Log("Load Compete" + ToJson());
	}

	public void Save() {
		// Clearing the flag before export keeps saved data from triggering a reset on the next
		// load.
		isIDMissMatch = false;
		date = System.DateTime.UtcNow;
		WingPlayerPrefs.SavePref("playerData", Newtonsoft.Json.JsonConvert.SerializeObject(Export()));
		WingPlayerPrefs.SavePref("IsVersion1", "1.1");
		MonoSingleton<CloudManager>.instance.userInfo.userId = userID;
	}

	void Update() {
		if(!isLoadComplete) 
			return;
		// Caching the new balances before Save means one save per change; stamina updates only
		// after loading finishes.
		if(curDiamond != goldAndDiamon.diamon || 
		   curGold != goldAndDiamon.gold ||
		   staminaManager.isStaminaChange) {
			
			Debug.Log("save change");
			if(curDiamond != goldAndDiamon.diamon || curGold != goldAndDiamon.gold) {
				Debug.Log("money change");
			}
			else if (staminaManager.isStaminaChange) {
				Debug.Log("stamina change");
			}
			
			curDiamond = goldAndDiamon.diamon;
			curGold = goldAndDiamon.gold;
			Save();
		}

		staminaManager.Update();
	}

	void OnApplicationPause(bool isPause) {
		Debug.Log("app pause " + isPause);
		if(isPause == true) {
			Debug.Log("save when pause");
			Save();
		}
		else {
			// Stops the save check in Update until Load has set isLoadComplete again.
			isLoadComplete = false; // for resume update loop
			Load();
		}
	}
}
