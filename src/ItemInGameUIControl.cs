/*
 * Base for in-game item panels. Init clones a template icon for each inventory item of itemType
 * with a positive count, and the template must sit directly under the icon group; it then destroys
 * the template. UpdateUI does nothing before Init completes. After that it hides icons whose item
 * is used up or out of stock, refreshes the counts on the rest, and lays out the grid. Subclasses
 * call Init and UpdateUI from their own message handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInGameUIControl : MonoBehaviour
{
	public	GameObject	page_panel;
	public	GameObject	panel_itemIconGroup;
	public	GameObject	pref_icon;
	
	public	InAppItemType	itemType = InAppItemType.ACIVE_WHEN_PLAY;
	
	protected bool isInitComplete = false;
	
	protected	List<SolmezaItemIcon>	list_icon;
	

	protected void Init()
	{
		list_icon = new List<SolmezaItemIcon>();
		page_panel.SetActive(true);
		// check if prefab is a child of panel
		if(!CheckPrefIcon(pref_icon,panel_itemIconGroup))
		{
			// A bad template leaves isInitComplete false, so later UpdateUI calls do nothing.
			return;
		}
		
		
		
		// Get all item name in inventory
		Dictionary<string,int> inventory = MonoSingleton<DataManager>.instance.inventory.GetAllItemNameIDInInventory();
		// load item from db
		foreach(KeyValuePair<string, int> pair in inventory)
		{
			// GetItem returns null for a name that is not in the item database.
			InAppItem	item = MonoSingleton<IteamDB>.instance.GetItem(pair.Key);
			// Every item in the inventory gets Standby, even those of another type or with a zero
			// count.
			item.Standby();
			// Add only item in group inventory and have quantity number more than zero
			
			if(item.type == itemType && MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(item.name) >0)
			{
				GameObject icon = (GameObject)GameObject.Instantiate(pref_icon);
				icon.name = "icon_"+item.name;
				// Icons start at the group's origin with unit scale; if the group has a UIGrid,
				// UpdateUI arranges them.
				icon.transform.parent = panel_itemIconGroup.transform;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				SolmezaItemIcon itemIcon = icon.GetComponent<SolmezaItemIcon>();
				itemIcon.SyncTo(item,MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(item.name));
				list_icon.Add(itemIcon);
				
			}
			
		}
		
		// destroy prefab
		Destroy(pref_icon);
		

		isInitComplete = true;
		UpdateUI();
	}
	
	bool CheckPrefIcon(GameObject pref,GameObject panel)
	{
		// The template must be a direct child of the panel, not a deeper descendant.
		if(pref.transform.parent != panel.transform)
		{
			Debug.LogError("ERROR:: pref: "+pref.name + "  not child of panel: "+panel.name);
			return false;
		}
		
		
		if(pref.GetComponent<SolmezaItemIcon>() == null)
		{
			Debug.LogError("ERROR:: pref not contain SolmezaItemIcon  "+pref.name);
			return false;
		}
		return true;
	}
	
	void RepositionPanel(GameObject panel)
	{
		if(panel.GetComponent<UIGrid>() )
		{
			panel.GetComponent<UIGrid>().Reposition();
		}
	}
	
	protected void UpdateUI()
	{
		if(!isInitComplete)
		{
			return;
		}
		foreach(SolmezaItemIcon icon in list_icon)
		{
			InAppItem	item = (InAppItem)icon.syncObject;
			
			// Icons hidden here stay in list_icon, and this method never reactivates them.
			if(!item.CanUseInGame() || MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(item.name) <=0)
			{
				// hide icon
				icon.gameObject.SetActive(false);
			}else
			{
				// show icon and update quantity
				icon.SyncTo(item,MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(item.name));
			}
			
		}
		RepositionPanel(panel_itemIconGroup);
	}
	
}
