/*
 * Displays one shop entry: icon, name, description, quantity, and a price with a gold or diamond
 * money sprite. SyncTo fills all of these from an item and hands the item to the buy button's
 * BuyButtonMessage. For a permanent item that is already owned, the buy button is hidden and the
 * price is not set.
 */
using UnityEngine;

public class SolmezaItemBox : MonoBehaviour {
	public UILabel label_name ;
	
	
	public UILabel label_descript ;
	public UISprite sprite_moneyType;
	public string sprite_moneyType_gold = string.Empty;
	public string sprite_moneyType_diamon = string.Empty;
	
	
	public GameObject buyButton;
	
	public UILabel label_price;
	
	public UISprite iconSprite;
	int price = 0;
	
	public UILabel label_quantity;
	
	public void SetIcon (string name) {
		iconSprite.spriteName = name;
	}
	
	public void SetDescript (string des) {
		label_descript.text = des;
	}
	
	public void SetName (string name) {
		label_name.text = name;
	}
	
	/// <summary>
	/// Money types other than GOLD and DIAMON leave the previous money sprite in place.
	/// </summary>
	public void SetPrice (int p,MoneyType mType) {
		price = p;
		label_price.text = p.ToString();
		
		if(mType==MoneyType.GOLD){
			sprite_moneyType.spriteName = sprite_moneyType_gold;
		}
		else if (mType == MoneyType.DIAMON){
			sprite_moneyType.spriteName = sprite_moneyType_diamon;
		}
	}
	
	public void SetQuantity (string n) {
		label_quantity.text = n;
	}
	
	
	public void ShowBuyButton (bool e){
		buyButton.SetActive(e);
	}
	/// <summary>
	/// Holds the item name passed to the last SyncTo call.
	/// </summary>
	public string valueTag = string.Empty;
	
	public void SyncTo(InAppItem item , int quantity){
		valueTag = item.name;
		buyButton.GetComponent<BuyButtonMessage>().syncObject = item;
		
		SetIcon(item.iconName);
		SetName( item.name);
		SetDescript( item.description);
		SetQuantity(quantity.ToString());
		
		if(item.isPermanent && quantity > 0 ){
			ShowBuyButton(false);
		}else{
			SetPrice(item.price, item.moneyType);
			ShowBuyButton(true);
		}
	}
	
	
}
