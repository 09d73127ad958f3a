/*
 * Sends a Facebook invite to the single id stored in inviteId, which LeaderboadItem.Init fills for
 * invite rows. The completion and failure callbacks, passed by name, do nothing.
 */
using UnityEngine;

public class OnFBInvite : MonoBehaviour {
	public LeaderboadItem leaderboardItem;
	
	public string inviteId;
	
	void OnClick(){
		string[] selectedIds  = new string[]{inviteId};
		MonoSingleton<AbFacebookManager>.instance.InviteFriends(gameObject, selectedIds, "OnInviteCompleted", "OnInviteFailed");
	}
	
	void OnInviteCompleted(){
		
	}
	
	void OnInviteFailed(){
		
	}
}
