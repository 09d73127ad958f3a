/*
 * Tweens the main camera between viewpoints. Awake records the transform and field of view of
 * every object tagged TweenCamera, then removes their Camera components so only the transforms
 * remain as markers. FocusToCamera moves the main camera to a marker's position and rotation over
 * duration with QuadOut easing. The overloads choose a marker by clamped index or by name, or step
 * to the next or previous marker with wraparound.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraData {
	public Transform transform;
	public float fov;
}

public class TweenCamera : TweenObject {
	
	public float duration = 0.3f;
	public List<CameraData> list_cameraData;
	public int cameraIndex = 0;
	
	Transform mainCameraTransform;
	Camera mainCamera;
	void Awake () {
		
		list_cameraData = new List<CameraData>();
		GameObject[] list_cameraObj = GameObject.FindGameObjectsWithTag("TweenCamera");
		
		foreach(var cameraObj in list_cameraObj){
			Camera c = cameraObj.camera;
			CameraData d = new CameraData();
			d.transform = c.transform;
			d.fov = c.fov;
			
			list_cameraData.Add(d);
			UnityEngine.Object.Destroy(c);
		}
		
		
		mainCamera = Camera.mainCamera;
		mainCameraTransform = mainCamera.transform;
		
	}
	
	public void FocusToCamera (int index) {
		cameraIndex = Mathf.Clamp(index,0,list_cameraData.Count -1);
		Transform t = list_cameraData[cameraIndex].transform;
		
		
		StopRunningTween();
		
		Vector3 fromAngle = mainCameraTransform.rotation.eulerAngles;
		Vector3 toAngle = t.rotation.eulerAngles;
		
		// The tween turns by the shortest per-axis angle difference.
		Vector3 deltaAngle = new Vector3(
			Mathf.DeltaAngle(fromAngle.x,toAngle.x),
			Mathf.DeltaAngle(fromAngle.y,toAngle.y),
			Mathf.DeltaAngle(fromAngle.z,toAngle.z)
		);
		
		_tween = Go.to(mainCameraTransform,duration, new GoTweenConfig()
			.position(t.position,false)
			.rotation(fromAngle + deltaAngle,false)
			.setEaseType(GoEaseType.QuadOut)
		);
		 
	}
	
	/// <summary>
	/// Takes the first marker whose name matches, or only logs a warning if none does.
	/// </summary>
	public void FocusToCamera (string name) {
		Debug.Log("aa "+name);
		for(int i = 0; i< list_cameraData.Count ;i++){
			if(list_cameraData[i].transform.name == name){
				FocusToCamera(i);
				return;
			}
		}
		Debug.LogWarning("No TweenCamera name "+name);
		
	}
	
	public void FocusNextCamera () {
		cameraIndex ++ ;
		// Wraps forward: with 3 markers, index 2 becomes 0.
		cameraIndex %=list_cameraData.Count;
		FocusToCamera(cameraIndex);
	}
	
	public void FocusPrevCamera () {
		cameraIndex -- ;
		if(cameraIndex <0 ) {
			cameraIndex = list_cameraData.Count -1 ;
		}
		
		FocusToCamera(cameraIndex);
	}
	
	
}
