/*
 * Item panel shown on death. When the local player dies, it shows usable items with a countdown,
 * or sends OnDeadItemTimeOut at once if none can be used. The countdown also ends with
 * OnDeadItemTimeOut unless OnContinue stops it first.
 */
using UnityEngine;
using System.Collections;

public class ItemInGameDeadUIControl : ItemInGameUIControl
{
	public	UILabel		label_continueNum;
	
	public int conitnueCount = 9;
	private int curContinue;
	
	/// <summary>
	/// The panel is activated so that Init can build the icons, then hidden until a death.
	/// </summary>
	void Awake()
	{
		page_panel.SetActive(true);
		Init();
		UpdateUI();
		page_panel.SetActive(false);
	}
	
	void OnMyPlayerDie()
	{
		
		bool	haveItem =false;
		foreach(SolmezaItemIcon icon in list_icon)
		{
			InAppItem	iteminv = (InAppItem)icon.syncObject;
			if(iteminv.CanUseInGame() && MonoSingleton<DataManager>.instance.inventory.GetItemQuantity(iteminv.name)>0)
			{
				haveItem = true;
				break;
			}
		}

		if(haveItem)
		{
			UpdateUI();
			page_panel.SetActive(true);
			StartCoroutine("StartContinue");
		}else
		{
			SendMessage("OnDeadItemTimeOut");
		}
	}
	
	
	void OnUseItem(object syncObject)
	{
		InAppItem	item = (InAppItem)syncObject;
		item.Use( GameManager.localPlayer.gameObject);
		MonoSingleton<DataManager>.instance.inventory.RemoveItem(item.name);
		UpdateUI();
	}
	
	void OnContinue()
	{
		// Stopping by name works because StartContinue was started by name.
		StopCoroutine("StartContinue");
		page_panel.SetActive(false);
	}
	
	IEnumerator	StartContinue()
	{
		curContinue = conitnueCount;
		label_continueNum.text = curContinue.ToString();
		// Example: a count of 9 loops through 9 down to 0 with a one-second wait each, about ten
		// seconds, and the label ends at -1.
		while(curContinue >=0)
		{
			yield return new WaitForSeconds(1);
			curContinue--;
			label_continueNum.text = curContinue.ToString();
		}
		
		page_panel.SetActive(false);
		SendMessage("OnDeadItemTimeOut");
		
	}
}
