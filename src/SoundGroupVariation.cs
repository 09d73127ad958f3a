/*
 * Remembers the parent at Start and, on disable, re-enables its AudioSource and itself and moves
 * it back under that parent.
 */
using UnityEngine;

public class SoundGroupVariation : MonoBehaviour
{
	public Texture logoTexture;
	public int weight = 1;
	public string possibleName = string.Empty;
	public float randomPitch;
	public float randomVolume;
	
	Transform trans;
	AudioSource aud;
	Transform originalParent;
	
	void Awake () {
		trans = transform;
		aud = audio;
	}
	
	void Start () {
		originalParent = trans.parent;
	}
	
	void OnDisable () {
		Reparent();
	}
	
	void Reparent() {
		aud.enabled = true;
		enabled = true;
		// Before Start runs, originalParent is still null, so this moves the object to the scene
		// root.
		if(trans.parent != originalParent) {
			trans.parent = originalParent;
		}
	}
}
