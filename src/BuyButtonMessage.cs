/*
 * On click, forwards syncObject to the receiver under functionName, or logs a warning if either is
 * missing.
 */
using UnityEngine;

public class BuyButtonMessage : MonoBehaviour {
	/// <summary>
	/// Not serialized, so it must be set in code at runtime.
	/// </summary>
	[System.NonSerialized]
	public object syncObject;
	public GameObject reciever;

	public string functionName = "OnBuy";

	void OnClick() {
		if(reciever != null) {
			if(syncObject == null) {
				Debug.LogWarning("ERROR:: no owner or owner's syncObject = null in : " + gameObject);
			} else {
				reciever.SendMessage(functionName, syncObject);	
			}
		} else {
			Debug.LogWarning("WORNING:: no reciver in BuyButtonMessage of Object :" + gameObject);
		}
	}
}
