using UnityEngine;

/// <summary>
/// Scrolls the texture on the shared material, so all renderers using it scroll together.
/// </summary>
public class AnimateMaterialOffset : MonoBehaviour {
	public Vector2 offsetSpeed;
	Material myMaterial;
	// Use this for initialization
	void Awake () {
		myMaterial = renderer.sharedMaterial;
	}
	
	// Update is called once per frame
	void Update () {
		myMaterial.mainTextureOffset += offsetSpeed * Time.deltaTime;
	}
}
