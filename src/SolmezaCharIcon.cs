/*
 * A reusable list cell that can show an InAppCharacter, a GoldPackage or a DiamonPackage. Each
 * SyncTo overload fills the labels and stores the data object in syncObject, which owners read
 * back after a selection. The character handlers forward syncObject by SendMessage to the object
 * given through SetParent, which must be set before any of them fire.
 */
using UnityEngine;

public class SolmezaCharIcon : MonoBehaviour {
	public UILabel label_characterName;
	public UILabel label_price;
	public UILabel label_detail;
	public UISprite sprite_moneyType;
	public UILabel label_goldPrice;
	public GameObject button_buyGold;
	
	public GameObject group_3dChar;
	public GameObject saleObject;
	
	public object syncObject;
	GameObject parent;
	
	void OnSelectCharacterReal(){
		parent.SendMessage("OnSelectCharacterReal", syncObject);
	}
	
	void OnSelectCharacterGold(){
		parent.SendMessage("OnSelectCharacterGold", syncObject);
	}
	
	/// <summary>
	/// Checkbox handler; only the checked state forwards, and it uses the same message as the
	/// real-money select.
	/// </summary>
	void OnSelectCharacter(bool isActive){
		if(isActive){
			parent.SendMessage("OnSelectCharacterReal", syncObject);
		}
	}
	
	public void SetParent(GameObject parentVal){
		parent = parentVal;	
	}
	
	public void SyncTo(InAppCharacter inChar, bool isOwn){
		syncObject = inChar;
		
		label_characterName.text = inChar.nameID;
		
		// Owned characters show "OWNED" with no money sprite, sale badge, gold price or buy-gold
		// button; the gold label and button are optional and null-checked.
		if(isOwn == true){
			saleObject.SetActive(false);
			
			sprite_moneyType.gameObject.SetActive(false);
			label_price.text = "OWNED";
			if(label_goldPrice != null) label_goldPrice.text = string.Empty;
			if(button_buyGold != null) button_buyGold.SetActive(false); 
			sprite_moneyType.gameObject.SetActive(false);
		}
		else{
			// The sale badge shows only for the character whose nameID is "ACE".
			if (inChar.nameID == "ACE") {
				saleObject.SetActive(true);
			}
			else {
				saleObject.SetActive(false);
			}
			
			sprite_moneyType.gameObject.SetActive(true);
			if(inChar.unlockCost != string.Empty){
				label_price.text = inChar.unlockCost; 
			}
			else{
				label_price.text = string.Empty;
			}
			// The gold cost is formatted with group separators, e.g. 25000 becomes "25,000".
			if(label_goldPrice != null)	label_goldPrice.text = inChar.unlockGoldCost.ToString("N0");
			if(button_buyGold != null)	button_buyGold.SetActive(true);
		}
		
		label_detail.text = inChar.description;
		
		//change enable char gameobject
		bool foundMatch = false;
		// Every model under group_3dChar is disabled, and any whose name equals nameID is enabled
		// again; two children with that name would both stay active.
		foreach(Transform aChar in group_3dChar.transform){
			aChar.gameObject.SetActive(false);
			if(aChar.name == inChar.nameID){
				foundMatch = true;
				aChar.gameObject.SetActive(true);
			}
		}
		
		if(!foundMatch){
			Debug.LogWarning("WORNING:: SolmezaCharIcon no character in group_3dChar name match: "+inChar.nameID);
		}
	}
	
	public void SyncTo(GoldPackage goldPackage){
		syncObject = goldPackage;
		
		label_characterName.text = goldPackage.name;
		
		if(goldPackage.price_diamon != string.Empty){
			label_price.text = goldPackage.price_diamon.ToString();
		}
		else{
			label_price.text = goldPackage.price_diamon.ToString() + string.Empty;
		}
		
		if(goldPackage.moneyType == MoneyType.DIAMON){
			sprite_moneyType.spriteName = MonoSingleton<DataManager>.instance.goldAndDiamon.diamonSpriteName;
		}
		else if(goldPackage.moneyType == MoneyType.GOLD){
			sprite_moneyType.spriteName = MonoSingleton<DataManager>.instance.goldAndDiamon.goldSpriteName;
		}
		
		sprite_moneyType.gameObject.SetActive(false);
		// Example: addGoldValue 500 shows "+500 GOLD".
		label_detail.text = "+" + goldPackage.addGoldValue.ToString() + " GOLD";
	}
	
	public void SyncTo(DiamonPackage diamonPackage){
		syncObject = diamonPackage;
		
		label_characterName.text = diamonPackage.name;
		
		label_price.text = diamonPackage.price.ToString();
		
		// Singular only when the value is 1 or less: 1 gives "+ 1 DIAMOND", 5 gives "+ 5
		// DIAMONDS".
		if(diamonPackage.addDiamonValue > 1)
			label_detail.text = "+ " + diamonPackage.addDiamonValue.ToString()+" DIAMONDS";
		else
			label_detail.text = "+ " + diamonPackage.addDiamonValue.ToString()+" DIAMOND";
	}
}
