/*
 * Serializable tween settings that are turned into a Go tween config and tween. GetConfig builds
 * the GoTweenConfig on its first call and caches it, so later edits to these fields do not change
 * it. The config always has position, scale and rotation properties, and gets a shake only when
 * shakeMagnitude is non-zero. GetTween plays that config from or to those values on the given
 * transform.
 */
using UnityEngine;
using PathologicalGames;
using System;

[System.Serializable]
public class MyTweenConfig {
	public float duration = 1.0f;
	public float delay ;
	public GoEaseType ease ;
	public bool isLocalPosition = true;
	
	public UnityEngine.Vector3 position ;
	public Vector3 scale ;
	public Vector3 rotation ;
	public Vector3 shakeMagnitude;
	public MyShakeMode shakeMode;
	
	public bool isRelativePosition = true;
	public bool isRelativeScale = true;
	public bool isLocalRotation = true;
	public bool isRelativeRotation = true;
	
	
	public bool isFrom = true;
	public GoUpdateType updateType ;	
	
	public GoTweenConfig GetConfig () {
		
		if(config!=null)return config;
		
		config = new GoTweenConfig();
		
		config.setDelay(delay)
			.setEaseType(ease)
			.setUpdateType(updateType);
		
		if(isLocalPosition){
			config.localPosition(position, isRelativePosition);
		}else{
			config.position(position, isRelativePosition);
		}
		config.scale(scale, isRelativeScale);
		
		if(isLocalRotation){
			config.localRotation(rotation, isRelativeRotation);
		}else{
			config.rotation(rotation, isRelativeRotation);
		}
		
		if(shakeMagnitude!= Vector3.zero){
			GoShakeType t = GoShakeType.Position;
			
			// Maps the local shake mode onto GoShakeType; Position stays the default when no case
			// matches.
			switch(shakeMode){
			case MyShakeMode.Position:
				t = GoShakeType.Position;
				break;
			case MyShakeMode.Scale:
				t = GoShakeType.Scale;
				break;
			case MyShakeMode.Rotate:
				t = GoShakeType.Rotation;
				break;
			case MyShakeMode.Position_Rotate:
				t = GoShakeType.PositionRotation;
				break;
			case MyShakeMode.Position_Scale:
				t = GoShakeType.PositionScale;
				break;
			case MyShakeMode.Scale_Rotate:
				t = GoShakeType.ScaleRotation;
				break;
			}
			
			config.shake(shakeMagnitude,t , 1, true);
		}
		
		return config;
	}
	
	/// <summary>
	/// Built once by GetConfig and shared by every GetTween call. duration is not stored here but
	/// passed per call, so changes to it still take effect.
	/// </summary>
	GoTweenConfig config =null;
	
	public GoTween GetTween (Transform target)  {
		GoTween tween ;
		if (isFrom ) {
			tween = Go.from(target, duration, GetConfig());
		}else{
			tween = Go.to(target, duration, GetConfig());
		}
		
		// The tween stays registered with Go after it completes instead of being removed
		// automatically.
		tween.autoRemoveOnComplete = false;

		
		return tween;
	}
	
}
