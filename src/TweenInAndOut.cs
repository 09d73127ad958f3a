/*
 * Runs configured in and out tweens on this transform and tracks them in state, which Update moves
 * from IN or OUT to the matching complete value once the tween completes or is destroyed.
 */
using UnityEngine;
using System.Collections;

public enum TweenInAndOutState
{
	IN,OUT,IN_COMPLETE,OUT_COMPLETE
}

public class TweenInAndOut : TweenObject {
	public MyTweenConfig tweenConfig_in;
	public MyTweenConfig tweenConfig_out;
	[System.NonSerialized] public TweenInAndOutState state;
	
	void Start () {

	}
	
	public void In()
	{
		StopRunningTween();
		_tween = tweenConfig_in.GetTween (transform);
		state = TweenInAndOutState.IN;
	}
	
	public void Out()
	{
		StopRunningTween();
		_tween = tweenConfig_out.GetTween (transform);
		state = TweenInAndOutState.OUT;
	}
	
	public IEnumerator InAndOut(float stayForSec)
	{
		this.In ();
		// Waits the in tween's duration plus delay plus stayForSec, e.g. 0.5 + 0.2 + 1 = 1.7 s,
		// before Out; run it with StartCoroutine.
		yield return new WaitForSeconds(tweenConfig_in.duration + tweenConfig_in.delay + stayForSec);
		this.Out ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_tween != null) 
		{
			if (_tween.state == GoTweenState.Complete || _tween.state == GoTweenState.Destroyed)
			{
				if(state == TweenInAndOutState.IN)
				{
					state = TweenInAndOutState.IN_COMPLETE;
				}
				else if(state == TweenInAndOutState.OUT)
				{
					state = TweenInAndOutState.OUT_COMPLETE; 
				}
			}
		}
	}
}
