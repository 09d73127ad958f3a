using UnityEngine;


//	Control UI for item which can be use when play.
//


public class ItemInGameActiveUIControl : ItemInGameUIControl
{
	void Awake()
	{
		page_panel.SetActive(true);
		Init();
		UpdateUI();
	}
	
	/// <summary>
	/// The item is used first, then one is removed from the inventory, which RemoveItem keeps from
	/// going below zero.
	/// </summary>
	void OnUseItem(object syncObject)
	{
		InAppItem	item = (InAppItem)syncObject;
		item.Use( GameManager.localPlayer.gameObject);
		MonoSingleton<DataManager>.instance.inventory.RemoveItem(item.name);
		UpdateUI();
	}
}
