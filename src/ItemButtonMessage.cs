/*
 * Button that sends OnUseItem with its synced object to the receiver, then hides itself once that
 * InAppItem has no in-game uses left.
 */
using UnityEngine;

public class ItemButtonMessage : BuyButtonMessage {
	
	void OnClick()
	{
		if(reciever !=null)
		{
			if(syncObject==null)
			{
				Debug.LogWarning("ERROR:: no owner or owner's syncObject = null in : "+this.gameObject);
				return;
			}
			
			reciever.SendMessage("OnUseItem",syncObject);
			
			// hide button if inventory not enought
			if(syncObject.GetType()==typeof(InAppItem))
			{
				InAppItem item = (InAppItem)syncObject;
				if(!item.CanUseInGame())
				{
					this.gameObject.SetActive(false);
				}
			}
			
		}
		else
		{
			Debug.LogWarning("ERROR:: no reciver in BuyButtonMessage of Object :"+this.gameObject);
		}
	}
}
