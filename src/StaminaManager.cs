/*
 * Tracks stamina with a string state machine that advances each time Update is called. In IDLE,
 * any shortfall below maxStamina moves to RECHARGE. RECHARGE adds up frame time and, once a full
 * unit's time has passed, adds whole units capped at the maximum and goes back to IDLE. Resume
 * rebuilds the elapsed recharge time from lastUseStaminaTimeStamp. isStaminaChange is true for
 * exactly one Update after currentStamina changes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StaminaManager {
	public int maxStamina = 10 ;
	public int currentStamina = 5;
	public float rechargeTimeSecPerUnit =30;
	int lastStamina ;
	public float currentRechargeTime;
	
	public DateTime lastUseStaminaTimeStamp ;
	
	public string state ="IDLE";
	string lastState = string.Empty;
	
	public bool isStaminaChange = false;
	public bool isUnlimited = false;
	
	void Changestate(string s){
		state = s;
	}
	public void AddStamina(int s){
		currentStamina +=s;
	}
	
	public void SetStamina(int s){
		if(currentStamina!=s){
			currentStamina = s;
		}
	}
	
	public void Resume(){
		if(currentStamina < maxStamina){
			state = "RECHARGE";
			lastState = "RECHARGE";
			// Setting lastState as well keeps Update from treating RECHARGE as newly entered,
			// which would reset this wall-clock elapsed time to zero.
			currentRechargeTime = (float ) (DateTime.Now - lastUseStaminaTimeStamp).TotalSeconds;
		}else{
			lastState = string.Empty;
			state = "IDLE";
		}
		
	}
	
	public void Update (){
		bool FirstUpdateState = false;
		
		if(state != lastState){
			FirstUpdateState = true;
			lastState = state;
		}
		
		// UNLIMITED replaces whatever state was set, in the same frame, and from then on sets
		// maxStamina to 99 and fills stamina to it.
		if(isUnlimited == true){
			Changestate("UNLIMITED");
		}
		
		switch(state){
		case "IDLE":
			if(FirstUpdateState){
				currentRechargeTime =0;
				lastUseStaminaTimeStamp = DateTime.Now;
			}
			if(currentStamina < maxStamina){
				lastUseStaminaTimeStamp = DateTime.Now;
				Changestate("RECHARGE");
			}
			break;
		case "RECHARGE":
			if(FirstUpdateState){
				currentRechargeTime =0;
			}
			currentRechargeTime += Time.deltaTime;
			if(currentRechargeTime >= rechargeTimeSecPerUnit) {
				// Example: 30 seconds per unit, 75 seconds accumulated, stamina 8 of 10. Then
				// floor(75/30) = 2, and min(2, 10 - 8) = 2 units are added. The leftover 15
				// seconds is lost because entering IDLE resets the timer.
				int increase = Mathf.FloorToInt(
					currentRechargeTime/rechargeTimeSecPerUnit
				);
				increase = Mathf.Min(increase , maxStamina - currentStamina);
				AddStamina(increase);
				Changestate("IDLE");
				
			}
			if(currentStamina >= maxStamina){
				Changestate("IDLE");
			}
			break;
		case "UNLIMITED":
			maxStamina = 99;
			if(currentStamina!=maxStamina){
				currentStamina = maxStamina;
			}
			break;
		}
		
		isStaminaChange = false;
		if( lastStamina != currentStamina ){
			lastStamina = currentStamina;
			isStaminaChange = true;
		}
		
	}
	
	
}
