using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// Shows the developer message once per event ID and grants its gold reward only the first time it
/// is shown.
/// </summary>
public class DeveloperMessageEventUIControl : MonoBehaviour
{
	public UILabel label_message;
	
	public string messageUrl;
	
	private bool isInit = false;
	private bool isFetchData = false;
	private bool isNewMessage = false;

	public float timeout = 15.0f;

	void Awake()
	{
		StartCoroutine(GetMessage());
		StartCoroutine(CheckTimeout());
	}

	/// <summary>
	/// Notifies listeners on this object through OnTriggerMessage, so any handler for
	/// "OnDeveloperMessageShow" must sit on the same GameObject.
	/// </summary>
	void OnDeveloperMessageShow()
	{
		SendMessage("OnTriggerMessage","OnDeveloperMessageShow");
	}
	
	private IEnumerator GetMessage()
	{
		WWW www = new WWW(messageUrl);
		Debug.Log("load www");
		yield return www;
		Debug.Log("load www complete");
		// A fetch that outlasted the timeout is dropped, as CheckTimeout already ended the flow.
		if(isFetchData)
		{
			yield break;
		}
		
		// On success isInit is set but the message itself is applied later in Update, once the
		// singleton reports isLoadComplete.
		if(www.error == null)
		{
			print ("message: "+www.text);
			try
			{
				MonoSingleton<DeveloperMessageEvent>.instance.LoadFromJson(www.text);
			}catch 
			{
				label_message.text = "Error:: bad message";
				Debug.LogError("ERROR:: cant convert to json: "+www.text);
				OnDeveloperMessageDone();
			}
		}
		else
		{
			OnDeveloperMessageDone();
		}
		// This is set even after a failed fetch or bad JSON, which stops CheckTimeout from calling
		// the done handler a second time.
		isInit = true;
	}
	
	/// <summary>
	/// If the fetch has not set isInit within timeout seconds (15 by default), this ends the flow
	/// so the UI is not left waiting.
	/// </summary>
	private IEnumerator CheckTimeout()
	{
		yield return new WaitForSeconds(timeout);
		if(!isInit)
		{
			isFetchData = true;
			OnDeveloperMessageDone();
		}
	}

	/// <summary>
	/// Gold is added only when this run showed a new message with a positive eventValue, and only
	/// once, so seen or failed messages and a second OK never pay out.
	/// </summary>
	void OnDeveloperMessageDone()
	{
		if(isNewMessage && MonoSingleton<DeveloperMessageEvent>.instance.eventValue>0)
		{
			MonoSingleton<DataManager>.instance.goldAndDiamon.AddMoney(MonoSingleton<DeveloperMessageEvent>.instance.eventValue,MoneyType.GOLD);
			isNewMessage = false;
		}
		SendMessage("OnTriggerMessage","OnDeveloperMessageDone");
	}	
	
	void Update()
	{
		// isFetchData makes this block run once, so the message is recorded and shown at most once
		// per component.
		if(!isFetchData && isInit && MonoSingleton<DeveloperMessageEvent>.instance.isLoadComplete)
		{
			if(MonoSingleton<DataManager>.instance.developerMessageInventory.HaveMessage(MonoSingleton<DeveloperMessageEvent>.instance.eventID))
			{
				OnDeveloperMessageDone();
			}else
			{
				label_message.text = MonoSingleton<DeveloperMessageEvent>.instance.message;
				// The ID is recorded before the reward is paid, which is what stops the same event
				// being shown or paid again.
				MonoSingleton<DataManager>.instance.developerMessageInventory.AddMessage(MonoSingleton<DeveloperMessageEvent>.instance.eventID);
				OnDeveloperMessageShow();
				isNewMessage = true;
			}
			isFetchData = true;
		}
	}
}
