/*
 * Lowers the UIRoot's manual height on screens wider than width:height; 1920x1080 against 1024x768
 * gives round(1024 / 1.778) = 576.
 */
using UnityEngine;

public class ChangeManualHeight : MonoBehaviour {
	public int width = 1024;
	public int height = 768;
	// Use this for initialization
	void Start () {
		UIRoot root = GetComponent<UIRoot>();

		float targetScale = (float)width / (float)height;
		float screenScale = (float)Screen.width / (float)Screen.height;

		if(screenScale > targetScale) {
			root.manualHeight = Mathf.RoundToInt(width / screenScale);
		}


	
	}
}
