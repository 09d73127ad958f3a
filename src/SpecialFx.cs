/*
 * Describes an effect prefab and spawns it at a target transform. CreateFx makes the object either
 * with PhotonNetwork.Instantiate or from the FX pool, and records its ParticleEmitter and
 * ParticleSystem components. Spawn is a coroutine that places the object and keeps it inactive
 * with emission off for one frame, then turns emission on and activates it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpecialFx {
	public Transform spawnTarget;//if islocal is true the  spwan at localposition: i.e child of spawnTarget otherwise spawn at position
	public GameObject fxObject;
	public Vector3 localOffset;
	public bool isLocal;
	public bool isNetwork = false;
	public bool isCache = true;
	
	[System.NonSerialized]
	public GameObject instance;
	
	ParticleEmitter [] list_oldEmitter;
	ParticleSystem [] list_newEmitter;
	
	/// <summary>
	/// Returns null with a warning when fxObject is unset, or when the effect is networked and no
	/// PhotonView that is mine is given. A networked object is created at the origin and positioned
	/// afterwards by Spawn.
	/// </summary>
	GameObject CreateFx(PhotonView view = null){
		if(fxObject == null){
			Debug.LogWarning("fxObject is null");
			return null;
		}
		
		GameObject go = null;
		
		if(isNetwork){
			 if( view != null && view.isMine ){
				go = PhotonNetwork.Instantiate(
					fxObject.name,Vector3.zero,Quaternion.identity,0
				);
				
			}else {
				Debug.LogWarning("Special Fx is network need photonview as arg");
				return null;
			}
		}else{
			// A pool named FX must exist in PoolManager.Pools.
			go = PoolManager.Pools["FX"].Spawn(fxObject.transform).gameObject;
		}
		
		
		// These lists are kept in fields so that Spawn can later stop and restart the emitters of
		// the object just created.
		list_oldEmitter = go.GetComponentsInChildren<ParticleEmitter>();
		list_newEmitter = go.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleEmitter pe in list_oldEmitter){
			pe.emit = false;
		}
		foreach(ParticleSystem pe in list_newEmitter){
			pe.enableEmission = false;
		}
		
		
		return go;
	}
	
	public IEnumerator Spawn(PhotonView view = null){
		
		instance = null;
		
		
		if(instance == null){
			instance = CreateFx(view);
			if(instance!=null){
				if(isLocal){
					instance.transform.parent = spawnTarget;
					instance.transform.localPosition = localOffset;
					instance.transform.localRotation = Quaternion.identity;
				}else{
					// Here localOffset is added along world axes and is not rotated by the target.
					instance.transform.position = spawnTarget.position + localOffset;
					instance.transform.rotation = spawnTarget.rotation;
				}
				
			}else{ 
				Debug.LogWarning ("Can't create FX");
			}
		}else{
			if(isLocal){
				instance.transform.parent = spawnTarget;
				instance.transform.localPosition = localOffset;
				instance.transform.localRotation = Quaternion.identity;
			}else{
				instance.transform.position = spawnTarget.position + localOffset;
				instance.transform.rotation = spawnTarget.rotation;
			}
		}
		
		if(instance!=null){
			instance.SetActive(false);
			foreach(ParticleEmitter pe in list_oldEmitter){
				pe.emit = false;
			}
			foreach(ParticleSystem pe in list_newEmitter){
				pe.Stop();
				pe.enableEmission = false;
			}
			
			yield return null;
			
			foreach(ParticleEmitter pe in list_oldEmitter){
				pe.emit = true;
			}
			foreach(ParticleSystem pe in list_newEmitter){
				pe.enableEmission = true;
				pe.Play();
			}
		
			instance.SetActive(true);
			
		}
		

		yield break ;
		
	}
	
}
