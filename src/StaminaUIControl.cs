/*
 * Shows the shared stamina manager's count as current/max, or an infinity sign when stamina is
 * unlimited, refreshing it on enable and every frame. OnBuy forwards the buy request by sending
 * buyStaminaFunctionName to titleGameObject.
 */
using UnityEngine;



public class StaminaUIControl : MonoBehaviour {

	public UILabel label_staminaNum;
	public GameObject titleGameObject;
	public string buyStaminaFunctionName;
	public UILabel label_rechargeTime;
	
	
	void OnEnable()
	{
		UpdateDisplay();
	}
	
	void Update () {
		UpdateDisplay();
		
	}
	
	void UpdateDisplay () {
		if(MonoSingleton<DataManager>.instance.staminaManager.isUnlimited){
			label_staminaNum.text = "∞" ;
			label_rechargeTime.text = string.Empty;
		}else{
			label_staminaNum.text = MonoSingleton<DataManager>.instance.staminaManager.currentStamina
				+"/"+ MonoSingleton<DataManager>.instance.staminaManager.maxStamina ;
			
			float leftTime =  MonoSingleton<DataManager>.instance.staminaManager.rechargeTimeSecPerUnit
				- MonoSingleton<DataManager>.instance.staminaManager.currentRechargeTime;
			
			// The countdown shows only once some recharge time has built up. Example: 30 seconds
			// per unit with 12.5 seconds elapsed leaves 17.5, shown as 00:00:17.
			if(leftTime < MonoSingleton<DataManager>.instance.staminaManager.rechargeTimeSecPerUnit){
				var time_span = System.TimeSpan.FromSeconds( leftTime);
			
				var time_str = string.Format("{0:D2}:{1:D2}:{2:D2}",
	            time_span.Hours,
	            time_span.Minutes,
	            time_span.Seconds
	        );
				label_rechargeTime.text = time_str;
			
			}else{
				label_rechargeTime.text = string.Empty;
			}
		}
	}
	
	void OnBuy(){
		titleGameObject.SendMessage(buyStaminaFunctionName);
	}
}
