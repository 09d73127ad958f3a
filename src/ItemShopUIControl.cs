/*
 * Builds the item shop list from the item database and keeps it in step with the player's
 * inventory. Awake clones one icon per InAppItem from a template child of the icon panel, and
 * UpdateUI later pairs icon i with item i by index. Checking an icon sets selectItem and the name,
 * detail and price labels. Buying checks funds, adds one unit to the inventory, charges the price
 * and refreshes. When funds are short, it sends the matching message to lackMoneyTarget. An item
 * whose owned quantity reaches its stock limit gets a disabled icon, and the selection moves off
 * it.
 */
using UnityEngine;

public class ItemShopUIControl : MonoBehaviour {

	public GameObject lackMoneyTarget;
	public string lackGoldFunctionName;
	public string lackDiamonFunctionName;

	public GameObject panel_itemIconGroup;
	public GameObject prefItemIcon;
	public UILabel label_itemName;
	public UILabel label_itemDetail;
	public UILabel label_itemPriceGold;
	public UILabel label_itemPriceDiamon;
	public UIButton buyButton;
	
	private SolmezaItemIcon[] list_itemIcon;
	private InAppItem[] list_inAppItem;
	bool isInitComplete;
	
	/// <summary>
	/// Null until an icon is checked; UpdateUI and OnBuy read it to drive the buy button and the
	/// purchase.
	/// </summary>
	InAppItem selectItem;
	
	// Use this for initialization
	void Awake () {
		// The template must be a direct child; a deeper descendant fails this test. Returning
		// early leaves isInitComplete false, so OnRefreshShopAndUpgrade and OnBuy do nothing
		// afterwards.
		if(prefItemIcon.transform.parent != panel_itemIconGroup.transform){
			Debug.LogError("ERROR:: prefItemIcon must be child of panel_itemIconGroup");
			return;
		}
		
		if(prefItemIcon.GetComponent<SolmezaItemIcon>() == null){
			Debug.LogError("ERROR:: prefItemIcon must have SolmezaItemIcon component");
			return;
		}
		
		list_inAppItem = MonoSingleton<IteamDB>.instance.list_item;
		// One icon per database item in the same order, which lets UpdateUI use a single index for
		// both arrays.
		list_itemIcon = new SolmezaItemIcon[list_inAppItem.Length];
		
		for(int i=0; i<list_itemIcon.Length; i++){
			GameObject icon = (GameObject)Instantiate(prefItemIcon);
			icon.name = i + " icon";
			icon.transform.parent = panel_itemIconGroup.transform;
			// Setting transform.parent keeps the world transform, so scale and local position are
			// reset to give the clone the panel's local space.
			icon.transform.localScale = Vector3.one;
			icon.transform.localPosition = Vector3.zero;
			
			list_itemIcon[i] = icon.GetComponent<SolmezaItemIcon>();
			
			// Only the first icon starts checked.
			if(i == 0){
				icon.GetComponent<UICheckbox>().isChecked = true;
			}
		}
		
		// The template is removed once cloning is done, so only the clones remain under the panel.
		Destroy(prefItemIcon);
		
		//reposition
		if(panel_itemIconGroup.GetComponent<UIGrid>()){
			panel_itemIconGroup.GetComponent<UIGrid>().Reposition();
		}
		
		selectItem = null;
		isInitComplete = true;
		
		UpdateUI();
	}
	
	/// <summary>
	/// Message handler for an external refresh; the flag skips it if Awake returned early.
	/// </summary>
	void OnRefreshShopAndUpgrade(){
		if(isInitComplete){
			UpdateUI();
		}
	}
	
	void UpdateUI(){
		for(int i=0; i<list_itemIcon.Length; i++){
			InAppItem item = list_inAppItem[i];
			int num = MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(item.name);
			
			list_itemIcon[i].SyncTo(item, num);
			
			//disable the button if buy limit 
			if(num >= item.stockLimit){
				list_itemIcon[i].GetComponent<UIButton>().isEnabled = false;
				if(selectItem != null && selectItem == item){
					// This runs inside the loop, so icons after index i still carry the enabled
					// state from the previous pass.
					ActiveNewIcon();
				}
			}
			else{
				list_itemIcon[i].GetComponent<UIButton>().isEnabled = true;
			}
		}
		
		// With nothing selected, the buy button keeps whatever state it already had.
		if(selectItem != null){
			int num = MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(selectItem.name);
			if(num >= selectItem.stockLimit){
				buyButton.isEnabled = false;
			}
			else{
				buyButton.isEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// Walks the icons in order, unchecking each disabled one, and checks the first enabled icon
	/// before stopping. Icons after that one are left as they were.
	/// </summary>
	void ActiveNewIcon(){
		for(int i=0; i<list_itemIcon.Length; i++){
			if(list_itemIcon[i].GetComponent<UIButton>().isEnabled){
				list_itemIcon[i].GetComponent<UICheckbox>().isChecked = true;
				break;	
			}
			list_itemIcon[i].GetComponent<UICheckbox>().isChecked = false;
		}
	}
	
	void OnSelectItem(bool isActive){
		if(isActive){
			// UICheckbox.current identifies which icon raised the event; its syncObject is the
			// InAppItem last passed to SyncTo.
			SolmezaItemIcon icon = UICheckbox.current.GetComponent<SolmezaItemIcon>();
			InAppItem item = (InAppItem)icon.syncObject;
			
			selectItem = item;
			
			label_itemName.text = item.name;
			label_itemDetail.text = item.description;
			
			if(item.moneyType == MoneyType.DIAMON){
				label_itemPriceDiamon.text = item.price.ToString();
				// The currency not used by the item shows "0"; a moneyType that is neither value
				// leaves both price labels unchanged.
				label_itemPriceGold.text = "0";
			}
			else if(item.moneyType == MoneyType.GOLD){
				label_itemPriceGold.text = item.price.ToString();
				label_itemPriceDiamon.text = "0";
			}
			// The buy button follows the chosen item's stock.
			UpdateUI();
		}
	}
	
	void OnBuy(){
		if(isInitComplete){
			if(selectItem != null){
				InAppItem item = selectItem;
				
				// The stock limit is not checked here; the buy button's enabled state covers that.
				if(MonoSingleton<DataManager>.instance.goldAndDiamon.CanBuy(item.price, item.moneyType)){
					Debug.Log("buy item "+item.name);
					
					// One unit is added, then the price is charged, and UpdateUI refreshes
					// quantities and may disable the icon that was just bought.
					MonoSingleton<DataManager>.instance.inventory.AddItem(item.name, 1);
					MonoSingleton<DataManager>.instance.goldAndDiamon.Purchase(item.price, item.moneyType);
					
					UpdateUI();
				}
				else{
					if(item.moneyType == MoneyType.DIAMON){
						// SendMessage calls the method named in the inspector on lackMoneyTarget,
						// chosen by the currency that was short.
						lackMoneyTarget.SendMessage(lackDiamonFunctionName);
					}
					else if(item.moneyType == MoneyType.GOLD){
						lackMoneyTarget.SendMessage(lackGoldFunctionName);	
					}	
				}
			}
			else{
				Debug.LogError("ERROR:: not item select: ");	
			}
		}
	}
}
