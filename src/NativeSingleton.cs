/*
 * A singleton that places shared UI widgets under nativeUIContainer and starts the Game Center
 * controller in Start. It holds at most one confirm box and one loader at a time. A create request
 * made while one already exists is dropped rather than queued.
 */
using UnityEngine;

public class NativeSingleton : MonoSingleton<NativeSingleton> {
	public GameCenterController gameCenterController;
	
	public GameObject nativeUIContainer;
	
	public UIConfirmBox confirmBoxPrefab;
	/// <summary>
	/// Unity's null check treats a destroyed widget as null, so a new box can be created once the
	/// old one is gone.
	/// </summary>
	UIConfirmBox confirmBoxWidget;
	
	public NativeLoaderWidget nativeLoadingPrefab;
	NativeLoaderWidget nativeLoadingWidget;
	
	public GoogleAnalyticsV3 googleAnalytics;
	
	public void ShowAlertBox(string title, string message, string button){
		// Only the message is shown, as the confirm box header; title and button are not passed
		// on.
		CreateConfirmWidget(message);
	}
	
	public void CreateConfirmWidget(string header, GameObject reciever=null, string okFunction=""){
		// While a box is open, further calls have no effect.
		if(confirmBoxWidget == null){
			GameObject newWidgetGo = NGUITools.AddChild(nativeUIContainer, confirmBoxPrefab.gameObject);
			confirmBoxWidget = newWidgetGo.GetComponent<UIConfirmBox>();
			confirmBoxWidget.Init(header, reciever, okFunction);
		}
		
	}
	
	public void UpdateUserProfileWidget(){
		Debug.LogError("UpdateUserProfileWidget");	
	}
	
	public void CreateLoaderInSceneWidget(string text, GameObject Go, float timeOut, string timeOutFunc){
		if(nativeLoadingWidget == null){
			GameObject newWidgetGo = NGUITools.AddChild(nativeUIContainer, nativeLoadingPrefab.gameObject);
			nativeLoadingWidget = newWidgetGo.GetComponent<NativeLoaderWidget>();
			
			// The loader is given the receiver and the name of the method it should call when the
			// timeout expires.
			nativeLoadingWidget.Init(text, Go, timeOut, timeOutFunc);
		}
	}
	
	public void CloseLoaderInSceneWidget(){
		// Does nothing when no loader exists, so callbacks can call it freely.
		if(nativeLoadingWidget != null){
			nativeLoadingWidget.Close();
		}
	}
	
	// Use this for initialization
	void Start () {
		gameCenterController.Init();
	}
}
