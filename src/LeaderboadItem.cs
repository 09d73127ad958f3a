/*
 * Fills one leaderboard row in one of two modes. A score row shows the name, the score and a
 * Facebook profile picture. An invite row hides the score, shows the invite button and loads the
 * friend's picture from the given URL.
 */
using UnityEngine;
using System.Collections;

public class LeaderboadItem : MonoBehaviour {
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UITexture pictureTexture;
	
	public GameObject inviteButtonGo;
	public OnFBInvite onFBInvite;
	
	public void Init(FbScoreData scoreData){
		nameLabel.text = scoreData.user.name;
		// "N0" formats with group separators and no decimals, e.g. 12345 becomes "12,345" under an
		// English culture.
		scoreLabel.text = scoreData.score.ToString("N0");
		StartCoroutine(LoadFbPicture(scoreData.user.id));
	}
	
	public void Init(InviteFriendData inviteData){
		nameLabel.text = inviteData.name;
		// The invite button's OnFBInvite sends to this id when clicked.
		onFBInvite.inviteId = inviteData.id;
		
		scoreLabel.gameObject.SetActive(false);
		inviteButtonGo.SetActive(true);
		
		StartCoroutine(LoadInvitePicture(inviteData.picture.data.url));
	}
	
	IEnumerator LoadFbPicture(string fbId){
		WWW www = new WWW("http://graph.facebook.com/"+fbId+"/picture?type=square");
		// Yielding the WWW suspends the coroutine until the download finishes.
		yield return www;
		// The texture is replaced only on success; a failed load keeps the current picture.
		if(www.error == null){
			pictureTexture.mainTexture = www.texture;
		}
	}

	IEnumerator LoadInvitePicture(string url){
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null){
			pictureTexture.mainTexture = www.texture;
		}
	}
}
