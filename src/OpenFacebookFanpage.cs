using UnityEngine;

/// <summary>
/// Click handler that opens the game's Facebook fan page, in the app if possible.
/// </summary>
public class OpenFacebookFanpage : MonoBehaviour {
	void OnClick(){
		OpenFacebookPage();
	}
	
	void OpenFacebookPage(){
		float startTime = Time.timeSinceLevelLoad;
		Application.OpenURL("fb://profile/000000000000000");//open the fanpage in the Facebook app
		if(Time.timeSinceLevelLoad - startTime <= 1){	
			//app did not launch within 1 sec, so open the Facebook site
			Application.OpenURL("https://www.facebook.com/ExampleFanPage");
		}
	}
}
