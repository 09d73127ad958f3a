/*
 * Shop panel for two stamina packages, a plus-5 pack and an unlimited pack, each with its price
 * shown on a label. The selection handlers store the chosen price and amount, with -999 marking
 * unlimited. Confirm charges the price in gold through DataManager's goldAndDiamon. On success it
 * adds the stamina or makes the stamina manager unlimited; on failure it sends
 * lackDiamonFunctionName to titleGameObject.
 */
using UnityEngine;

public class StaminaShopUIControl : MonoBehaviour {
public UILabel label_plus5;
	public UILabel label_plusInfinity;
	public int plus5StaminaPrice = 1;
	public int infiniteStaminaPrice = 20;
	
	public GameObject titleGameObject;
	public string lackDiamonFunctionName;
	
	int selectStamina = 0;
	int selectPrice = 0;
	
	void Awake(){
		label_plus5.text = plus5StaminaPrice.ToString();
		label_plusInfinity.text = infiniteStaminaPrice.ToString();
		selectPrice = plus5StaminaPrice;
	
	}
	
	
	void UpdateUI () {
		label_plus5.text = plus5StaminaPrice.ToString();
		label_plusInfinity.text = infiniteStaminaPrice.ToString();
		
	}
	
	void OnSelectInfinity () {
		selectPrice = infiniteStaminaPrice;
		selectStamina = -999;	
	}
	
	void OnSelect5 () {
		selectPrice = plus5StaminaPrice;
		selectStamina = 5;
	}
	
	void OnSelectStaminaPackageConfirm () {
		
		Debug.Log(selectPrice);
		
		// The stored price is charged as MoneyType.GOLD for both packages.
		bool purchaseOK =MonoSingleton<DataManager>.instance
			 .goldAndDiamon.Purchase(selectPrice,MoneyType.GOLD);
		
		if( purchaseOK ){
				if(selectStamina == -999){
					MonoSingleton<DataManager>.instance.staminaManager.isUnlimited = true;
				}else{
					MonoSingleton<DataManager>.instance.staminaManager.AddStamina(selectStamina);
				}
			
		}else{
			
			titleGameObject.SendMessage(lackDiamonFunctionName);
		}
		
	}
}
