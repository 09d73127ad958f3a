/*
 * Base class for components that hold one Go tween; StopRunningTween completes it, destroys it and
 * clears the field.
 */
using UnityEngine;

public class TweenObject : MonoBehaviour {
	
	public AbstractGoTween _tween;
	
	protected void StopRunningTween (){
		if(_tween!=null ){
			_tween.complete();
			_tween.destroy();
			_tween = null;
		}
	}
	
}
