/*
 * An item cell that shows an InAppItem's icon sprite and owned quantity and keeps the item in
 * syncObject. On click it sends syncObject to eventReciever under clickFunctionName; with no
 * receiver the click is ignored.
 */
using UnityEngine;

public class SolmezaItemIcon : MonoBehaviour {

	public UILabel quantity;
	public UISprite iconSprite;
	public string valueTag;
	
	public GameObject eventReciever;
	public string clickFunctionName;
	
	[System.NonSerialized]
	public object syncObject;
	
	public void SyncTo(InAppItem item, int num){
		syncObject = item;
		// valueTag is overwritten with the item name on each sync.
		valueTag = item.name;
		
		iconSprite.spriteName = item.iconName;
		quantity.text = num.ToString();
	}
	
	void OnClick(){
		if(eventReciever != null){
			eventReciever.SendMessage(clickFunctionName, syncObject);
		}
	}
}
