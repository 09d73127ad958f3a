/*
 * Makes a box sink and squash while something keeps pressing it, and spring back once the pressing
 * stops. JellyBoxProperty calls PressDown every frame a registered point covers the box. Update
 * tweens only when the state changes, then resets the request to 0.
 */
using UnityEngine;

public class JellyBox : TweenObject {
	Vector3 originPos;
	GoTweenConfig tweenConfig;

	public int curstate;
	public int newState;
	float downPercent;

	Material myMaterial;
	Renderer myRenderer;

	void Awake() {
		originPos = transform.position;
		myRenderer = GetComponentInChildren<Renderer>();
		myMaterial = myRenderer.sharedMaterial;
	}

	public void PressDown(float p) {
		// Depth is a fraction of maxDown, so values above 1 go no deeper than full depth.
		downPercent = Mathf.Clamp(p,0f,1f);
		newState = -1;
	}

	void Update() {
		// A tween starts only on a change, so a new downPercent while already pressed does not
		// move the target.
		if(curstate != newState) {
			curstate = newState;
			if(curstate == 0) {
				// TWEEN here to original position
				StopRunningTween();
				_tween = Go.to(transform, MonoSingleton<JellyBoxProperty>.instance.backTime,
					new GoTweenConfig().setEaseType(MonoSingleton<JellyBoxProperty>.instance.backEase).position(originPos,false).scale(Vector3.one,false));
				myRenderer.sharedMaterial = myMaterial;
			} else if(curstate == -1) {
				// TWEEN here to pressdown
				StopRunningTween();
				// With maxDown 1 and downPercent 0.5, the box sinks 0.5 units below originPos.
				Vector3 targetPos = originPos + Vector3.down * MonoSingleton<JellyBoxProperty>.instance.maxDown * downPercent;
				_tween = Go.to(transform, MonoSingleton<JellyBoxProperty>.instance.downTime,
					new GoTweenConfig().setEaseType(MonoSingleton<JellyBoxProperty>.instance.downEase).position(targetPos,false).scale(MonoSingleton<JellyBoxProperty>.instance.downScale,false));
				myRenderer.sharedMaterial = MonoSingleton<JellyBoxProperty>.instance.downMaterial;
			}
		}

		// If no PressDown arrives before the next Update, the state becomes 0 and the box springs
		// back.
		newState =0 ;
	}
}
