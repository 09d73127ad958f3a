/*
 * Moves the camera after the local player with a smooth follow. It keeps the offset measured in
 * Start and a fixed height. Damage and special messages can set an interest target; the camera
 * then shifts partway toward that player until it dies or interestTimeOut seconds pass since the
 * last set. All motion is damped with SmoothDamp.
 */
using UnityEngine;

public class SolmezaCameraControl : MonoBehaviour {
	private Vector3 initOffsetToPlayer;
	private PlayerControl myControl;
	public Transform mainCameraTransform;
	public float cameraSmoothing = 0.5f;
	
	public float maxInterestDistanceFromPlayer = 4;
	public float interestTimeOut = 5;
	
	private Vector3 originCamposition;
	
	PlayerControl interestTargetControl;
	float interestTimeStamp;
	
	private Vector3 cameraVelocity;
	
	// Use this for initialization
	void Start () {
		cameraVelocity = Vector3.zero;
		originCamposition = mainCameraTransform.position;
		
		// GameManager.localPlayer must already be set when Start runs.
		myControl = GameManager.localPlayer.GetComponent<PlayerControl>();
		initOffsetToPlayer = mainCameraTransform.position - myControl.myTransform.position;
	}
	
	void LateUpdate () {
		// The camera freezes once the local player's death effect has spawned.
		if(!myControl.isDeadFxSpawn){
			Vector3 newPos = myControl.myTransform.position + initOffsetToPlayer;
			// Height stays at the camera's starting y whatever the player's height.
			newPos.y = originCamposition.y;
			
			if(interestTargetControl != null){
				// Half the way to the target, clamped: a target 6 units away gives 3; one 10 units
				// away gives 5, clamped to 4 with the default maximum.
				Vector3 toInterestTarget = (interestTargetControl.myTransform.position - myControl.myTransform.position) * 0.5f;
				toInterestTarget = Vector3.ClampMagnitude(toInterestTarget, maxInterestDistanceFromPlayer);
				
				// Limits the downward shift to 1 unit below the fixed height.
				if(toInterestTarget.y <= -1f){
					toInterestTarget.y = -1f;
				}
				
				newPos += toInterestTarget;
				
				// The target is dropped after this frame's shift is applied, either when it dies
				// or, with the default 5, five seconds after the last SetInterestTarget.
				if(interestTargetControl.isDeadFxSpawn == true || Time.time - interestTimeStamp >= interestTimeOut){
					interestTargetControl = null;
				}
			}
			
			// cameraVelocity is carried between frames by ref, which SmoothDamp needs for
			// continuous damping.
			mainCameraTransform.position = Vector3.SmoothDamp(mainCameraTransform.position, newPos, ref cameraVelocity, cameraSmoothing);
		}
	}
	
	void OnDamage(DamageMessage msg){
		// When the local player attacks, the camera looks toward the receiver; when it is hit,
		// toward the dealer. Hits between other players change nothing.
		if(msg.dealer.myTransform == GameManager.localPlayer){
			//attack
			SetInterestTarget(msg.receiver);
		}
		else if(msg.receiver.myTransform == GameManager.localPlayer){
			//get hit
			SetInterestTarget(msg.dealer);
		}
	}
	
	void OnSpecial(PlayerControl caster){
		if(caster.myTransform == GameManager.localPlayer){
			// A special cast by the local player clears the interest target; one cast by anyone
			// else makes the caster the target.
			interestTargetControl = null;
		}
		else{
			SetInterestTarget(caster);
		}
	}
	
	void SetInterestTarget(PlayerControl pc){
		// Each call restarts the timeout, so repeated hits keep the same target in view.
		interestTimeStamp = Time.time;
		interestTargetControl = pc;	
	}
}
