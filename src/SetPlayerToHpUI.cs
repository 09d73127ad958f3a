/*
 * Binds player controllers to HP and MP bar slots. Awake hides every slot. On respawn the local
 * player takes slot 0, and any other player takes the first later slot that is empty or whose
 * player is dead; the remaining empty or dead slots are then hidden. HP and MP changes tween the
 * matching slot's fill toward the new value.
 */
using UnityEngine;

[System.Serializable]
public class PlayerUI {
	public UISprite face ;
	public UIFilledSprite hp ;
	public UIFilledSprite mp ;
	
	/// <summary>
	/// The slot root is the HP sprite's parent; setting it reparents only the HP sprite.
	/// </summary>
	public Transform root {
		get { 
			return hp.transform.parent;
		}
		set{
			 hp.transform.parent = value;
		}
	}
	[System.NonSerialized]
	public PlayerControl playerControl;
}

public class SetPlayerToHpUI : MonoBehaviour {
	
	public PlayerUI [] list_playerUI;
	
	public float uiFadeTime = 1.0f;
	public Vector3 uiFadeFrom;
	public GoEaseType uiFadeEase;
	public bool uiFadeRelative = true;
	
	private bool isStart = false;
	
	void Awake () {
		
		for(int i = 0 ;i < list_playerUI.Length ;i++){
			list_playerUI[i].root.gameObject.SetActive(false);
		}	
		
		
	}
	
	void OnPlayerReSpawn(PlayerControl pc){
		if(pc.IsLocalPlayer()){
			FadeInPlayerUI( list_playerUI[0],pc);
		}else{
			// If every later slot holds a living player, the respawned player gets no bar.
			for(int i = 1;i < list_playerUI.Length;i++){
				if(list_playerUI[i].playerControl ==null || list_playerUI[i].playerControl.isDie){
					FadeInPlayerUI( list_playerUI[i],pc);
					break;
				}
			}
		}
		
		for(int i = 1;i< list_playerUI.Length;i++){
			if(list_playerUI[i].playerControl ==null || list_playerUI[i].playerControl.isDie){
				list_playerUI[i].root.gameObject.SetActive(false);
			}
		}
	}
	
	void FadeInPlayerUI(PlayerUI pui,PlayerControl pc){
		pui.face.spriteName = pc.nameID.ToLower();
		pui.playerControl = pc;
		
		Transform t = pui.root;
		
		// Both bars start empty and fill to 1 after a 0.3 second delay.
		TweenFillSprite(pui.hp, 0, 1, 0.3f );
		TweenFillSprite(pui.mp, 0, 1, 0.3f );
		
		pui.root.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Sets the starting fill at once, then tweens fillAmount to fillTo over 0.5 seconds with
	/// QuadOut easing after the delay.
	/// </summary>
	void TweenFillSprite(UIFilledSprite fs,float fillFrom,float fillTo ,float delay = 0.0f){
		fs.fillAmount = fillFrom;
		Go.to(fs, .5f,new GoTweenConfig().floatProp("fillAmount", fillTo, false).setDelay(delay).setEaseType(GoEaseType.QuadOut) );
	}
	
	void OnSetHp (PlayerControl pc){
		foreach(PlayerUI p in list_playerUI){
			if(p.playerControl == pc){			
				// Maps the ratio onto a fill of 0.5 to 1: full HP gives 1.0, half gives 0.75 and
				// zero gives 0.5. The MP bar uses the same mapping.
				float percent =  (pc.Hp / pc.MaxHp)*0.5f+0.5f ;
				TweenFillSprite(p.hp,p.hp.fillAmount, percent);
			}
		}
	}
	
	void OnSetMp (PlayerControl pc){
		
		foreach(PlayerUI p in list_playerUI){
			if(p.playerControl == pc){	
				float percent =  (pc.Mp / pc.MaxMp)*0.5f+0.5f ;
				TweenFillSprite(p.mp, p.mp.fillAmount ,percent);
			}
		}
	}
	
}
