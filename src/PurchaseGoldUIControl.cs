/*
 * Gold package shop whose packages are bought through the Android store. Awake clones one icon per
 * GoldPackage under the list panel and checks the first one. OnRefreshPurchaseGold syncs the
 * icons, and checking an icon sets selectPackage. Confirming starts StoreManager.AndroidPurchase
 * with this object as receiver and shows the loading screen. OnConsumeSuccess credits the bought
 * gold, and OnPurchaseFailed shows an alert. Both then send purchaseGoldCompleteFunction to
 * lackMoneyTarget.
 */
using UnityEngine;
using System.Collections;

public class PurchaseGoldUIControl : MonoBehaviour {
	
	public GameObject lackMoneyTarget;
	public string lackDiamonFunctionName;
	
	public GameObject panel_goldPackageList;
	public GameObject pref_goldPackageIcon;
	
	
	public UILabel label_totalGold;
	public UILabel label_totalDiamon;
	
	public GameObject loadingScreen;
	
	GoldPackage[] list_goldPackage;
	private SolmezaCharIcon[] list_icon;
	
	bool isInit; 
	bool isRequest;
	
	int currentGold;
	int currentDiamon;
	
	/// <summary>
	/// Set when a purchase starts and cleared by either result handler; it blocks a second confirm
	/// while set.
	/// </summary>
	bool isPurchasing;
	public string purchaseGoldCompleteFunction;
	
	GoldPackage selectPackage;
	
	string[] productIdentifiers;
	public float timeout = 10;
	
	
	void Awake(){
		// Accepts a template nested anywhere under the panel; the clones go directly under it.
		if(pref_goldPackageIcon.transform.IsChildOf(panel_goldPackageList.transform)==false){
			Debug.LogError("ERROR:: pref_goldPackage must be child of panel_goldPackageList");
			return;
		}
		
		list_goldPackage = MonoSingleton<GoldPackageDB>.instance.list_goldPackage;
		list_icon = new SolmezaCharIcon[list_goldPackage.Length];
		
		for(int i=0; i<list_icon.Length; i++){
			GameObject packageIcon =	(GameObject)Instantiate(pref_goldPackageIcon);
			packageIcon.transform.parent = panel_goldPackageList.transform;
			packageIcon.transform.localScale = Vector3.one;
			packageIcon.transform.localPosition = Vector3.zero;
			list_icon[i] = packageIcon.GetComponent<SolmezaCharIcon>();
			
			if(i == 0){
				list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = true;
			}
		}
		
		// Only the clones stay in the list once the template is destroyed.
		Destroy(pref_goldPackageIcon);
		
		//reposition
		if(panel_goldPackageList.GetComponent<UIGrid>()){
			panel_goldPackageList.GetComponent<UIGrid>().Reposition();
		}
		
		label_totalDiamon.text = string.Empty;
		label_totalGold.text = string.Empty;
	}

	void OnEnable () {
		// Enabling marks the panel initialised, so the one-time block in UpdateUI runs only if
		// UpdateUI is reached while isInit is still false.
		isInit = true;
		loadingScreen.SetActive(false);
	}
	
	void OnConsumeSuccess(string productId){
		isPurchasing = false;
		loadingScreen.SetActive(false);
		
		// Credits addGoldValue for the first package whose id matches; an unknown id credits
		// nothing but still hides the loading screen and sends the notification.
		for(int i=0; i<list_goldPackage.Length; i++){
			if(list_goldPackage[i].productIdentify == productId){
				Debug.Log("purchase gold "+list_goldPackage[i].addGoldValue);
				MonoSingleton<DataManager>.instance.goldAndDiamon.AddMoney(list_goldPackage[i].addGoldValue, MoneyType.GOLD);
				break;
			}
		}
		
		lackMoneyTarget.SendMessage(purchaseGoldCompleteFunction);
	}
	
	void OnPurchaseFailed(string error){
		isPurchasing = false;
		
		MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Failed", "Purchase failed with error: "+error, "OK");
		
		// The completion message is sent on failure too, so the receiver hears about every
		// finished attempt.
		lackMoneyTarget.SendMessage(purchaseGoldCompleteFunction);
	}
	
	
	void UpdateUI(){
		// isRequest keeps this block from running twice, even if isInit is later cleared.
		if(isInit == false && isRequest == false){
			isRequest = true;
			loadingScreen.SetActive(true);
			
			isPurchasing = false;
			
			// Entry i holds the store product id of package i.
			productIdentifiers = new string[list_goldPackage.Length];
		
			for(int i=0; i<list_goldPackage.Length; i++){
				productIdentifiers[i] = list_goldPackage[i].productIdentify;
			}
			
			isInit = true;
			loadingScreen.SetActive(false);
		}
		
		// Runs on every refresh and re-syncs each icon with its package by index.
		for(int i=0; i<list_icon.Length; i++){
			list_icon[i].SyncTo(list_goldPackage[i]);
		}
	}
	
	System.Collections.IEnumerator CloseIfTimeOut(){
		// Waits timeout seconds (10 by default) and sends the completion message only if the panel
		// is still not initialised.
		yield return new WaitForSeconds(timeout);
		
		if(isInit == false){
			lackMoneyTarget.SendMessage(purchaseGoldCompleteFunction);
		}
	}
	
	void ResetSelect(){
		for(int i=0; i<list_icon.Length; i++){
			list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = false;
		}
	}
	
	void OnRefreshPurchaseGold(){
		UpdateUI();
	}
	
	void OnSelectGoldPackage(bool isActive){
		if(isActive){
			SolmezaCharIcon packageIcon = UICheckbox.current.GetComponent<SolmezaCharIcon>();
			// Reads back the GoldPackage that SyncTo stored; before any sync it is null.
			GoldPackage goldPackage = (GoldPackage)packageIcon.syncObject;
			
			selectPackage = goldPackage;
		}
	}
	
	void OnSelectGoldPackageConfirm(){
		
		// Example: a second tap while the store request is pending finds isPurchasing true and
		// does nothing.
		if(selectPackage != null && isInit == true && isPurchasing == false){
			isPurchasing = true;
			loadingScreen.SetActive(true);
			
			// The package's productIdentify is the id sent to the store.
			MonoSingleton<StoreManager>.instance.AndroidPurchase(selectPackage.productIdentify, gameObject);
		}
		
		// Only reachable when the confirm above was skipped for lack of initialisation.
		if(isInit == false){
			MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Failed", "Product list request failed", "OK");
		}
	}
}
