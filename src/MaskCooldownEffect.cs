/*
 * Puts a button on cooldown after a click. The button is disabled and the fill sprite drains from
 * full to empty over cooldown seconds, after which the button is enabled again. Example: with
 * cooldown 40, ten seconds after a click the fill is 30 / 40 = 0.75.
 */
using UnityEngine;

public class MaskCooldownEffect : MonoBehaviour {
	
	public float cooldown = 40;
	public UISprite filledSprite;
	
	float curCoolDown;
	bool isCooldown;
	UIButton button;
	// Use this for initialization
	void Awake () {
		button = GetComponent<UIButton>();
		
		ReActionButton();
	}
	
	void OnClick(){
		// Clicks during a cooldown are ignored.
		if(isCooldown == false){
			StartCooldownButton();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isCooldown == true){
			curCoolDown -= Time.deltaTime;
			
			if(curCoolDown <= 0){
				// Re-enables the button once the remaining time is zero or below.
				ReActionButton();	
			}
			
			float fillAmount = curCoolDown / cooldown;
			
			filledSprite.fillAmount = fillAmount;
		}
	}
	
	/// <summary>
	/// Also called from Awake, so the button always starts enabled with an empty fill.
	/// </summary>
	void ReActionButton(){
		isCooldown = false;
		button.isEnabled = true;
		
		filledSprite.fillAmount = 0f;
	}
	
	void StartCooldownButton(){
		button.isEnabled = false;
		
		isCooldown = true;
		curCoolDown = cooldown;
		filledSprite.fillAmount = 1f;
	}
}
