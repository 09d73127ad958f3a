/*
 * Drives Time.timeScale from an animation curve. SetTimeScale starts a tween that moves t from 0
 * to the time of the curve's last key. While that tween runs, Update evaluates the curve at t each
 * frame and scales the physics step and frame cap to match. When no tween is running and clamping
 * is on, Update restores scale 1; SetToNormal stops the tween and restores scale 1 at once.
 */
using UnityEngine;

public class TimeScaleControl : TweenObject {
	
	float _curveTime = 1.0f;
	float pauseTimeStamp = 0;
	
	AnimationCurve timeCurve;
	int mode = -1;
	
	
	
	public float t{
		get {
			return _curveTime;
		}
		set {
			_curveTime = value ;
		}
	}
	private bool isClamp = true;
	
	void Awake () {
		t = 1;
	}
	
	public void SetTimeScale(AnimationCurve curve ,bool clamp =true){
		
		isClamp = clamp;
		
		StopRunningTween();
		
		timeCurve = curve;
		
		
		
		// The curve needs at least one key; its last key's time is both the tween length and the
		// final value of t.
		float duration =timeCurve[timeCurve.length -1].time ;
		
		t = 0;
		
		// Updating independently of time scale keeps t advancing at real speed even while the
		// curve slows or stops game time.
		_tween  = Go.to(this,duration, new GoTweenConfig()
			.floatProp("t",duration,false)
			.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
		);
		
		_tween.setOnCompleteHandler((c)=>{
			_tween = null;
		});
		
	}
	
	public void SetToNormal (){
		StopRunningTween();
		Time.timeScale =1;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		Time.maximumDeltaTime = 0.3333333f * Time.timeScale;
	}
	
	void Update () {
		if(_tween!=null && _tween.state == GoTweenState.Running){
			Time.timeScale =  timeCurve.Evaluate(t);
			// The 0.02 base physics step and the engine's 1/3 second frame cap are scaled with the
			// time scale. For example, scale 0.5 gives 0.01.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
			Time.maximumDeltaTime = 0.3333333f * Time.timeScale;
		}else{
			if(isClamp && Time.timeScale != 1){
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
				Time.maximumDeltaTime = 0.3333333f * Time.timeScale;
			}
			
		}
		
	}
}
