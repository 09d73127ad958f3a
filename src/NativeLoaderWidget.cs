using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a loading label that destroys itself after a timeout, first sending timeOutFunction to
/// messageGo.
/// </summary>
public class NativeLoaderWidget : MonoBehaviour {
	public UILabel labelText;
	string timeOutFunction = string.Empty;
	GameObject messageGo;
	Coroutine stopCoId;
	
	public void Init(string text, GameObject Go, float timeOut, string timeOutFunc) {
		labelText.text = text;
		messageGo = Go;
		timeOutFunction = timeOutFunc;
		stopCoId = StartCoroutine(LoadingTimeOut(timeOut));
	}

	IEnumerator LoadingTimeOut(float delay) {
		yield return new WaitForSeconds(delay);
		messageGo.SendMessage(timeOutFunction);
		CloseTrue();
	}

	void CloseTrue() {
		Destroy(gameObject);
	}

	public void Close() {
		// Stopping the timer first means a manual Close never sends the timeout message.
		StopCoroutine(stopCoId);
		CloseTrue();
	}
}
