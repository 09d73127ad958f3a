/*
 * Logs into Facebook by requesting the user's profile on click. Success opens the leaderboard and
 * saves isConnectedFB as true; failure saves it as false.
 */
using UnityEngine;

public class OnFBLogin : MonoBehaviour {
	
	public TitleControl titleControl;
	
	void OnClick(){
		MonoSingleton<AbFacebookManager>.instance.RequestMe(gameObject, "OnFBMeCompleted", "OnFBMeFailed");
	}
	
	void OnFBMeCompleted(FacebookMe fbMe){
		
		titleControl.ShowLeaderboard();
		
		MonoSingleton<DataManager>.instance.isConnectedFB = true;
		MonoSingleton<DataManager>.instance.Save();
	}
	
	void OnPostScoreCompleted(){
		
	}
	
	void OnPostScoreFailed(){
		
	}
	
	void OnFBMeFailed(){
		MonoSingleton<DataManager>.instance.isConnectedFB = false;
		MonoSingleton<DataManager>.instance.Save();
	}
}
