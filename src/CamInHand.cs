/*
 * Sways the object around its starting pose. Awake records the local or world position and
 * rotation. Sway then repeats, each time stopping the last tween and easing to a random point
 * within swayDamage on x and y, with the rotation eased back to the original.
 */
using UnityEngine;

public class CamInHand : TweenObject {
	public GoEaseType easeType;

	Vector3 originPos;
	Vector3 originRotate;

	public float swayDamage = 0.2f;
	public bool isLocal = true;
	public float speed = 1.0f;
	public float swayFrequenzy = 0.05f;

	void Awake () {
		if(isLocal) {
			originPos = transform.localPosition;
			originRotate = transform.localRotation.eulerAngles;
		} else {
			originPos = transform.position;
			originRotate = transform.rotation.eulerAngles;
		}
		// With the defaults, a new 1-second tween replaces the previous one every 0.05 seconds.
		InvokeRepeating("Sway",0.0f,swayFrequenzy);
	}
	
	void Sway() {
		if(!gameObject.activeSelf)
			return;

		StopRunningTween();
		Vector2 randomOffset = Random.insideUnitCircle * swayDamage;

		Vector3 randomPos = originPos + new Vector3(randomOffset.x, randomOffset.y, 0.0f);
		Vector3 recoiledRotation = originRotate;		
		
		if(isLocal) {
			_tween = Go.to(transform, speed, new GoTweenConfig()
				.localPosition(randomPos, false)
				.setEaseType(easeType)
				.localRotation(recoiledRotation, false));
		} else {
			_tween = Go.to(transform, speed, new GoTweenConfig()
				.position(randomPos, false)
				.setEaseType(easeType)
				.rotation(recoiledRotation, false));
		}
	}
	
}
