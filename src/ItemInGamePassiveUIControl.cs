using UnityEngine;

public class ItemInGamePassiveUIControl : ItemInGameUIControl
{

	void Awake()
	{
		page_panel.SetActive(true);
		Init();
		UpdateUI();
	}
	
	/// <summary>
	/// Runs in Start, after Awake built the icons, so every listed passive item is used once per
	/// scene.
	/// </summary>
	void Start()
	{
		// passive item will active at start of scene
		foreach(SolmezaItemIcon icon in list_icon)
		{
			InAppItem	iconItem = (InAppItem)icon.syncObject;
			iconItem.Use( GameManager.localPlayer.gameObject);
		}
	}

}
