/*
 * Builds the diamond package list from the package database by cloning one icon per DiamonPackage
 * under the list panel. Awake also collects each package's product identifier, by index, into
 * productIdentifiers. An external OnRefreshPurchaseDiamon message fills the icons, and checking an
 * icon records selectPackage. Confirming checks the selection, the isInit flag and the purchasing
 * flag.
 */
using UnityEngine;

public class PurchaseDiamonUIControl : MonoBehaviour {
	
	public GameObject panel_diamonPackageList;
	public GameObject pref_diamonPackageIcon;
	
	public UILabel label_totalGold;
	public UILabel label_totalDiamon;
	
	DiamonPackage[] list_diamonPackage;
	private SolmezaCharIcon[] list_icon;
	
	bool isInit;
	
	int currentGold;
	int currentDiamon;
	
	DiamonPackage selectPackage;
	
	bool purchasing;
	
	string[] productIdentifiers;
	
	void Awake(){
		// IsChildOf also accepts deeper descendants, but every clone is parented directly under
		// the panel.
		if(pref_diamonPackageIcon.transform.IsChildOf(panel_diamonPackageList.transform)==false){
			Debug.LogError("ERROR:: pref_diamonPackage must be child of panel_diamonPackageList");
			return;
		}
		
		list_diamonPackage = MonoSingleton<DiamonPackageDB>.instance.list_diamonPackage;
		list_icon = new SolmezaCharIcon[list_diamonPackage.Length];
		
		for(int i=0; i<list_icon.Length; i++){
			GameObject packageIcon =	(GameObject)Instantiate(pref_diamonPackageIcon);
			packageIcon.transform.parent = panel_diamonPackageList.transform;
			packageIcon.transform.localScale = Vector3.one;
			packageIcon.transform.localPosition = Vector3.zero;
			list_icon[i] = packageIcon.GetComponent<SolmezaCharIcon>();
			
			if(i == 0){
				// GetComponentInChildren searches the icon and its children, so the checkbox may
				// sit on a child object; only the first package starts checked.
				list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = true;
			}
		}
		
		// The template is removed so that only the clones remain in the list.
		Destroy(pref_diamonPackageIcon);
		
		//reposition
		if(panel_diamonPackageList.GetComponent<UIGrid>()){
			panel_diamonPackageList.GetComponent<UIGrid>().Reposition();
		}
		
		// The total labels start blank.
		label_totalDiamon.text = string.Empty;
		label_totalGold.text = string.Empty;
		
		//platform specific init
		productIdentifiers = new string[list_diamonPackage.Length];
		for(int i=0; i<list_diamonPackage.Length; i++){
			// The entry at index i is the product id of package i.
			productIdentifiers[i] = list_diamonPackage[i].productIdentify;
		}
	}
	
	
	void UpdateUI(){
			for(int i=0; i<list_icon.Length; i++){
				// Icons show the database data only after this runs; until then syncObject is
				// null.
				list_icon[i].SyncTo(list_diamonPackage[i]);
			}
	}
	
	
	void ResetSelect(){
		for(int i=0; i<list_icon.Length; i++){
			// Unchecks every package icon, leaving no visible selection.
			list_icon[i].gameObject.GetComponentInChildren<UICheckbox>().isChecked = false;
		}
	}
	
	void OnRefreshPurchaseDiamon(){
		UpdateUI();
	}
	
	void OnSelectDiamonPackage(bool isActive){
		if(isActive){
			SolmezaCharIcon packageIcon = UICheckbox.current.GetComponent<SolmezaCharIcon>();
			// If UpdateUI has not run yet, syncObject is null and the cast yields null, so
			// selectPackage becomes null.
			DiamonPackage diamonPackage = (DiamonPackage)packageIcon.syncObject;
			
			selectPackage = diamonPackage;
		}
	}
	
	void OnSelectDiamonPackageConfirm(){
		
		// The first check needs a selection, an initialised flag and no purchase already in
		// progress.
		if(selectPackage != null && isInit == true && purchasing == false){
			purchasing = true;
		}
		
		// Runs only when isInit is false, which the first check excludes, so the two branches
		// never both fire.
		if(isInit == false){
			MonoSingleton<NativeSingleton>.instance.ShowAlertBox("Failed", "Product list request failed", "OK");
		}
	}
	
	void OnDisable(){
		
	}
	
	public void Closed(){
	}
}
