/*
 * Removes an object destroyTime plus a random extra of up to destroyTimeRand seconds after each
 * enable. TrueDestroy waits one frame, then takes the first fitting path: Photon destroy by the
 * owner, despawn to the FX pool, hiding, or Destroy.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterTime : MonoBehaviour {
	
	public float destroyTime = 3f;
	public float destroyTimeRand = 0;
	public bool isOnlyHide = false;
	
	void OnEnable() {
		StartCoroutine( StartDestroy() );
	}
	
	IEnumerator StartDestroy() {
		yield return new WaitForSeconds(destroyTime + AbUtilRand.RandRange(0, destroyTimeRand) );
		MyDestroy();
	}
	
	void MyDestroy() {
		this.BroadcastMessage("OnDestroyAfter");
	}
	
	public void OnDestroyAfter() {
		StartCoroutine( TrueDestroy() );
	}
	
	IEnumerator TrueDestroy() {
		yield return null;
		PhotonView view = GetComponent<PhotonView>();
		if(view != null) {
			if(view.isMine) {
				PhotonNetwork.Destroy(this.gameObject);
			}
		}
		else if(PoolManager.Pools["FX"].IsSpawned(this.transform)) {
			PoolManager.Pools["FX"].Despawn(this.transform);
		}
		else if(isOnlyHide) {
			transform.gameObject.SetActive(false);
		}
		else {
			Destroy(transform.gameObject);
		}
	}
}
