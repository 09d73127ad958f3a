/*
 * Runs field-of-view zooms and position shakes as time-scale-independent Go tweens. Zoom tweens
 * fov to the target over the fade-in. ResumeFOV then waits the hold time in real seconds and
 * tweens back to the fov captured in Awake. The fov tween is kept apart from the shake tween, so
 * each can be stopped alone.
 */
using UnityEngine;
using System.Collections;

public class CameraMotion : TweenObject {
	Transform myTransform;
	float curFov ;
	Camera myCamera;

	GoTween _tweenFov;

	void Awake () {
		myCamera = camera;
		curFov = myCamera.fov;
		myTransform = transform;
	}
	
	public void Zoom(float fov, float duration, float zoomFadeInDuration, GoEaseType inEase, float zoomFadeOutDuration, GoEaseType outEase) {
		StopFovTween();

		// When the two fades don't fit inside duration, each shrinks to a tenth of it: duration 1
		// with fades 0.5 and 0.8 becomes 0.1 and 0.1, leaving a 0.8-second hold.
		if(duration < zoomFadeInDuration+zoomFadeOutDuration) {
			zoomFadeInDuration = duration*0.1f;
			zoomFadeOutDuration = duration*0.1f;
		}

		_tweenFov = Go.to(myCamera, zoomFadeInDuration, new GoTweenConfig().floatProp("fov", fov).setEaseType(inEase).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
		StartCoroutine(ResumeFOV(duration - zoomFadeInDuration - zoomFadeOutDuration, zoomFadeOutDuration, outEase));
	}

	IEnumerator ResumeFOV (float holdDuration, float fadeOutDuration, GoEaseType ease) {
		float resumeTime = Time.realtimeSinceStartup + holdDuration;
		while(Time.realtimeSinceStartup < resumeTime) {
			yield return null;
		}
		// The return tween starts only if the fade-in tween has finished or been destroyed; a
		// tween that is still running is left alone.
		if(_tweenFov.state == GoTweenState.Complete || _tweenFov.state == GoTweenState.Destroyed) {
			StopFovTween();	
			_tweenFov = Go.to(myCamera, fadeOutDuration, new GoTweenConfig().floatProp("fov", curFov).setEaseType(ease).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
		}
	}

	public void Shake(Vector3 damage, float duration) {
		StopRunningTween();
		CancelInvoke("ResumeFOV");
		_tween = Go.to(myTransform, duration, new GoTweenConfig()
		              .shake(damage, GoShakeType.Position).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
	}

	void StopFovTween() {
		if(_tweenFov != null) {
			_tweenFov.complete();
			_tweenFov.destroy();
			_tweenFov = null;
		}
	}
}
