/*
 * Builds the in-game item bars once, in Start, from the player's inventory. Every owned item is
 * first put on standby. Each item with a positive count gets a copy of the matching template icon
 * under the passive, active or on-death panel, and passive items are also used on the local player
 * straight away. The templates are then destroyed and each grid is repositioned. The on-death page
 * stays hidden until OnMyPlayerDie shows it, and OnContinue hides it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInGameManager : MonoBehaviour {

	

	public string coolDownMaskSprite = string.Empty;


	IteamDB itemManager;
	
	public UIAtlas atlas;
	
	public GameObject	page_passive;
	public GameObject	panel_passiveItem;
	public GameObject	pref_passiveItemIcon;
	
	public GameObject	page_active;
	public GameObject	panel_activeItem;
	public GameObject	pref_activeItemIcon;

	public GameObject	page_dead;
	public GameObject	panel_deadItem;
	public GameObject	pref_deadItemIcon;
	
	/// <summary>
	/// Set true only at the end of a Start that builds the icons; it stays false if any template
	/// check fails.
	/// </summary>
	bool isInitComplete = false;
	
	
	
	void Start () {
		// Each template must be a child of its panel and carry SolmezaItemIcon. Otherwise nothing
		// is built.
		if(!CheckPrefIcon( pref_passiveItemIcon , panel_passiveItem)
			||!CheckPrefIcon( pref_activeItemIcon , panel_activeItem) 
			||!CheckPrefIcon( pref_deadItemIcon , panel_deadItem)
			){
			return ;
		}
		
		page_dead.SetActive(true);
		page_active.SetActive(true);
		page_passive.SetActive(true);

		// Keys are item name IDs and values are their counts; each key is looked up in IteamDB.
		Dictionary<string,int> itemQty = MonoSingleton<DataManager>.instance.inventory.GetAllItemNameIDInInventory();
		
		GameObject currentSupportPanel = panel_activeItem;
		GameObject currentSupportPrefIcon = panel_activeItem;
		foreach (KeyValuePair<string,int> qtyPair in itemQty){
			InAppItem i = MonoSingleton<IteamDB>.instance.GetItem(qtyPair.Key);
			i.Standby();
			// Items used down to zero stay in the inventory; they get no icon and no effect.
			if(qtyPair.Value <= 0){
				continue;
			}
			if(i.type == InAppItemType.PASSIVE ){
				i.Use(GameManager.localPlayer.gameObject);
				currentSupportPanel = panel_passiveItem;
				currentSupportPrefIcon = pref_passiveItemIcon;
			}else if (i.type == InAppItemType.ACTIVE_WHEN_DEAD ){
				 currentSupportPanel = panel_deadItem ;
				 currentSupportPrefIcon = pref_deadItemIcon ;
			}else if (i.type == InAppItemType.ACIVE_WHEN_PLAY){
				currentSupportPanel = panel_activeItem ;
				 currentSupportPrefIcon = pref_activeItemIcon ;
			}
			
			// The copy is parented to the panel and reset to unit scale at the local origin so the
			// grid can lay it out. The template, also a child of that panel, is destroyed after
			// the loop.
			GameObject newItemIcon = (GameObject) GameObject.Instantiate( currentSupportPrefIcon);
			newItemIcon.name = "icon_"+i.name;
			newItemIcon.transform.parent = currentSupportPanel.transform;
			newItemIcon.transform.localScale = Vector3.one;
			newItemIcon.transform.localPosition = Vector3.zero;
			SolmezaItemIcon icon = newItemIcon.GetComponent<SolmezaItemIcon>();
			Debug.Log(newItemIcon+" "+icon);
			icon.SyncTo(i,qtyPair.Value);
		}
		
		
		
		
		//clean up
		Destroy(pref_passiveItemIcon);	
		Destroy(pref_activeItemIcon);
		Destroy(pref_deadItemIcon);
		
		// Panels without a UIGrid component keep their icons where they were placed.
		RepositionPanel(panel_passiveItem);
		RepositionPanel(panel_activeItem);
		RepositionPanel(panel_deadItem);
		
		page_dead.SetActive(false);
		
		isInitComplete =true;
	}
	
	/// <summary>
	/// Returns false and logs an error when the template is not a direct child of the panel, or
	/// when it has no SolmezaItemIcon component.
	/// </summary>
	bool CheckPrefIcon(GameObject pref , GameObject panel){
		if(pref.transform.parent != panel.transform ){
			Debug.LogError("ERROR:: pref: "+pref.name+"  not child of panel: "+panel.name);
			return false;
		}
		if(pref.GetComponent<SolmezaItemIcon>()==null){
			Debug.LogError("ERROR:: pref not contain SolmezaItemIcon  "+pref.name);
			return false;
		}
		return true;
	}
	
	void RepositionPanel (GameObject panel){
		if(panel.GetComponent<UIGrid>()){
			panel.GetComponent<UIGrid>().Reposition();
		}
	}
	
	/// <summary>
	/// The on-death item page is visible only between a death and a continue.
	/// </summary>
	void OnMyPlayerDie (){
		page_dead.SetActive(true);
	}
	void OnContinue(){
		page_dead.SetActive(false);
	}
}
