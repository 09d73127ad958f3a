/*
 * Plays NGUI tweeners on a target when OnTriggerMessage receives a matching string. Play collects
 * the UITweener components on the target, or on its children too, enables the target first if that
 * is allowed, then plays or toggles each tweener in the chosen group and sets its finish
 * callbacks. Update watches the collected tweeners. Once all tweeners in the group are disabled,
 * it deactivates the target if they ended in the direction disableWhenFinished names, then drops
 * the list.
 */
using UnityEngine;
using AnimationOrTween;

public class UIMessageTween : MonoBehaviour {
	
	public string messageTriggerName;
	public GameObject tweenTarget;
	public int tweenGroup;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public EnableCondition ifDisabledOnPlay;
	public DisableCondition disableWhenFinished;
	public bool includeChildren;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public UITweener.OnFinished onFinished;
	
	UITweener[] mTweens;
	bool mStarted;
	bool mHighlighted;
	
	void Start () {
		mStarted = true;
		if(tweenTarget == null){
			tweenTarget = gameObject;
		}
	}
	
	void OnTriggerMessage (string message) {
		if(enabled && message == messageTriggerName){
			Play(true);
		}
	}
	
	void Update () {
		if(disableWhenFinished != DisableCondition.DoNotDisable && mTweens != null){
			bool allDone = true;
			bool rightDirection = true;
			
			for(int i = 0, count = mTweens.Length; i < count; i++){
				UITweener tw = mTweens[i];
				if(tw.tweenGroup != tweenGroup){
					continue;
				}
				if(tw.enabled){
					allDone = false;
					break;
				}
				// The tweener's direction and the disable condition are compared as integer
				// values.
				if((int)tw.direction != (int)disableWhenFinished){
					rightDirection = false;
				}
			}
			
			if(allDone){
				if(rightDirection){
					NGUITools.SetActive(tweenTarget, false);
				}
				mTweens = null;
			}
		}
	}
	
	public void Play (bool forward) {
		GameObject target = (tweenTarget == null) ? gameObject : tweenTarget;
		
		// An inactive target is skipped unless ifDisabledOnPlay is EnableThenPlay.
		if(!NGUITools.GetActive(target)){
			if(ifDisabledOnPlay != EnableCondition.EnableThenPlay){
				return;
			}
			NGUITools.SetActive(target, true);
		}
		
		mTweens = includeChildren ? target.GetComponentsInChildren<UITweener>() : target.GetComponents<UITweener>();
		
		// With no tweeners at all, the target is deactivated at once whenever a disable condition
		// is set.
		if(mTweens.Length == 0){
			if(disableWhenFinished != DisableCondition.DoNotDisable){
				NGUITools.SetActive(tweenTarget, false);
			}
		}else{
			bool isActivated = false;
			if(playDirection == Direction.Reverse){
				// Reverse inverts the requested direction; Toggle ignores it and flips each
				// tweener instead.
				forward = !forward;
			}
			
			for(int i = 0, count = mTweens.Length; i < count; i++){
				UITweener tw = mTweens[i];
				if(tw.tweenGroup == tweenGroup){
					if(!isActivated && !NGUITools.GetActive(target)){
						isActivated = true;
						NGUITools.SetActive(target, true);
					}
					
					if(playDirection == Direction.Toggle){
						tw.Toggle();
					}else{
						tw.Play(forward);
					}
					
					if(resetOnPlay){
						tw.Reset();
					}
					
					tw.onFinished = onFinished;
					
					// The receiver and method name are copied only when both are set; otherwise
					// each tweener keeps its own.
					if(eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)){
						tw.eventReceiver = eventReceiver;
						tw.callWhenFinished = callWhenFinished;
					}
				}
			}
		}
	}
}
