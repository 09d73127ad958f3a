/*
 * Lists every character from CharacterDB as an icon and turns a tap into one of three outcomes:
 * select an owned character, buy one with gold, or start a store purchase. Awake clones one icon
 * per character from a template, so icon i always shows list_inAppChar[i], and UpdateUI re-syncs
 * each icon with current ownership. Store results come back through OnPurchaseSuccess,
 * OnPurchaseFailed and OnPurchaseCharacterCancelled, which clear isPurchasing and hide the loading
 * screen. Each finished path reports to lackMoneyTarget by SendMessage using the configured
 * function names, and confirmations do nothing until UpdateUI has set isInit.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectUIControl : MonoBehaviour {

	/// <summary>
	/// Receives every result message; the three string fields name the methods called on it for
	/// lack of gold, lack of diamonds and completion.
	/// </summary>
	public GameObject	lackMoneyTarget;
	public string		lackGoldFunctionName;
	public string		lackDiamonFunctionName;
	public string		selectCharacterCompleteFunctionName;
	public GameObject	panel_charList;
	public GameObject	pref_charIcon;
	public GameObject	loadingScreen;

	/// <summary>
	/// Holds the same array as CharacterDB.list_character, so its indices line up with list_icon.
	/// </summary>
	InAppCharacter[]	list_inAppChar;
	SolmezaCharIcon[]		list_icon;

	bool				isInit = false;
	/// <summary>
	/// isRequest stops UpdateUI from rebuilding the product list twice; isInit gates purchases in
	/// OnSelectCharacterConfirm.
	/// </summary>
	bool				isRequest = false;
	public float 		timeout = 10f;

	InAppCharacter		selectChar = null;
	/// <summary>
	/// True while a store purchase is pending; it blocks a second purchase until a store callback
	/// clears it.
	/// </summary>
	bool				isPurchasing = false;

	string[] productIdentifiers = null;

	void Awake() {
		// The template must sit under the panel; if not, Awake stops early and both lists stay
		// null.
		if(!pref_charIcon.transform.IsChildOf(panel_charList.transform)) {

			Debug.LogError("ERROR:: pref_charIcon must be child of panel_charList");
			return;
		}

		list_inAppChar = MonoSingleton<CharacterDB>.instance.list_character;
		list_icon = new SolmezaCharIcon[MonoSingleton<CharacterDB>.instance.list_character.Length];

		for(int i=0; i<list_icon.Length; ++i) {
			GameObject charIcon = (GameObject)Instantiate(pref_charIcon);
			charIcon.transform.parent = panel_charList.transform;
			charIcon.transform.localScale = Vector3.one;
			charIcon.transform.localPosition = Vector3.zero;
			list_icon[i] = charIcon.GetComponent<SolmezaCharIcon>();
			list_icon[i].SetParent(this.gameObject);
			// Icons start unchecked; UpdateUI clears the checkbox again on each refresh.
			list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = false;
		}
		// Removing the template keeps it out of the grid, so Reposition sees only the real icons;
		// it leaves the panel at once, as Destroy waits for the end of the frame.
		pref_charIcon.transform.parent = null;
		Destroy(pref_charIcon);

		if(panel_charList.GetComponent<UIGrid>()) {
			panel_charList.GetComponent<UIGrid>().Reposition();
		}
	}

	void OnEnable() {
		// Cleared on every enable so the next UpdateUI rebuilds the product list and ownership
		// check.
		isInit = false;
		isRequest = false;
	}

	void OnPurchaseSuccess(string productId) {

		isPurchasing = false;
		loadingScreen.SetActive(false);

		// Finds the character whose product ID matches the store's; break keeps only the first
		// match, which is added with its stat and made the active character.
		foreach(InAppCharacter inAppChar in list_inAppChar) {
			if(inAppChar.productIdentify == productId) {
				Debug.Log("select char " + inAppChar.nameID);
				MonoSingleton<DataManager>.instance.charInventory.AddChracter(inAppChar.nameID, inAppChar.stat);
				MonoSingleton<DataManager>.instance.charInventory.UseCharacter(inAppChar.nameID);
				// Analytics errors are swallowed so the completion message below still goes out.
				try {
					MonoSingleton<NativeSingleton>.instance.googleAnalytics.LogEvent("Virtual Goods", "Buy by Money " + inAppChar.unlockCost, inAppChar.nameID, 1);
				}
				catch {}
				break;
			}
		}

		// Sent even when no character matched the product ID, so the caller always leaves the
		// purchase state.
		lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
	}

	void OnPurchaseFailed(string error) {
		isPurchasing = false;
		loadingScreen.SetActive(false);
		MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Failed", 
		                                                     "Purchase failed with error: " + error,
		                                                     "OK");
		lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
	}

	void OnPurchaseCharacterCancelled(string error) {
		isPurchasing = false;
		loadingScreen.SetActive(false);
		lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
	}

	void UpdateUI() {
		if(!isInit && !isRequest) {
			isRequest = true;
			Debug.Log("init char shop");

			NGUITools.SetActive(loadingScreen, true);
			isPurchasing = false;

			// Collects each character's product ID in list order and notes whether the player
			// already owns them all; isInit is set and the loading screen hidden either way.
			productIdentifiers = new string[list_inAppChar.Length];
			bool isHaveAllCharacter = true;
			for(int i=0; i<list_inAppChar.Length; ++i) {
				productIdentifiers[i] = list_inAppChar[i].productIdentify;
				if(!MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(list_inAppChar[i].nameID)) {
					isHaveAllCharacter = false;
				}
			}

			if(isHaveAllCharacter) {
				isInit = true;
				loadingScreen.SetActive(false);
			}
			else {
				isInit = true;
				loadingScreen.SetActive(false);
			}
		}

		// Runs on every call, not only the first: resets each checkbox and passes icon i its
		// character and whether the inventory owns it.
		for(int i=0; i<list_icon.Length; ++i) {
			list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = false;
			list_icon[i].SyncTo(
				list_inAppChar[i], 
				MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(list_inAppChar[i].nameID)
				);
		}
	}

	IEnumerator CloseIfTimeout() {
		yield return new WaitForSeconds(timeout);
		if(!isInit) {
			lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
		}
	}

	void OnRefreshCharacterSelect() {
		UpdateUI();
	}

	void OnSelectCharacterReal(object syncObject) {
		// The icon passes its InAppCharacter; real-money selection goes straight to the confirm
		// step.
		selectChar = (InAppCharacter)syncObject;

		OnSelectCharacterConfirm();
	}

	void OnSelectCharacterGold(object syncObject) {
		selectChar = (InAppCharacter)syncObject;

		// An owned character is selected at no cost. Otherwise gold is checked with CanBuy before
		// Purchase, so a short balance sends the lack-gold message and changes nothing.
		if(MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(selectChar.nameID)) {
			MonoSingleton<DataManager>.instance.charInventory.UseCharacter(selectChar.nameID);
			lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
			return;
		}

		if(MonoSingleton<DataManager>.instance.goldAndDiamon.CanBuy(selectChar.unlockGoldCost, MoneyType.GOLD)) {
			try {
				MonoSingleton<NativeSingleton>.instance.googleAnalytics.LogEvent("Virtual Goods", "Buy by Gold", selectChar.nameID, selectChar.unlockGoldCost);
			}
			catch {}
			MonoSingleton<DataManager>.instance.goldAndDiamon.Purchase(selectChar.unlockGoldCost, MoneyType.GOLD);
			MonoSingleton<DataManager>.instance.charInventory.AddChracter(selectChar.nameID, selectChar.stat);
			MonoSingleton<DataManager>.instance.charInventory.UseCharacter(selectChar.nameID);
			lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);

		}
		else {
			lackMoneyTarget.SendMessage(lackGoldFunctionName);
		}
	}

	void OnSelectCharacterConfirm() {
		// Needs a selection, finished initialization and no pending purchase; an unowned character
		// starts a store purchase with this object as the callback receiver, and the loading
		// screen stays up until a callback hides it.
		if(selectChar != null && isInit && !isPurchasing) {
			if(MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(selectChar.nameID)) {
				MonoSingleton<DataManager>.instance.charInventory.UseCharacter(selectChar.nameID);
				lackMoneyTarget.SendMessage(selectCharacterCompleteFunctionName);
			}
			else {
				isPurchasing = true;
				NGUITools.SetActive(loadingScreen, true);
				MonoSingleton<StoreManager>.instance.AndroidPurchase(selectChar.productIdentify, this.gameObject);
			}
		}

		// When isInit is false, whatever the other conditions, an alert is shown and nothing else
		// happens.
		if(!isInit) {
			MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Failed", 
			                                                     "Product list request failed",
			                                                     "OK");
		}
	}
}
