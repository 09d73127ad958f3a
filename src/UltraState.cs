/*
 * Controls a character through its Animator and Rigidbody, with an optional follow camera. When
 * isControlByPlayer is set, Update writes the Horizontal and Vertical axes and Fire1 into the
 * animator's Speed and Attack parameters. OnAnimatorMove then acts on the current base-layer
 * state: Run sets the velocity from input turned into camera space, while Punch, Punch2 and Kick
 * dash toward a nearby object on the same layer. When the AttackDoDamage curve reaches 1, it sends
 * OnDamage to a nearby object with a force read from animator curves.
 */
using UnityEngine;

public class UltraState : MonoBehaviour {	
	
	private Animator animator; // the animator for the puppet!
	private Rigidbody rigid; // the an attach rigidbody for the puppet, it is optional
	
	private Quaternion screenMovementSpace;  // Quaternion screenSpace
	private Vector3 screenMovementForward; 
	private Vector3 screenMovementRight;
	
	private AnimatorStateInfo oldState; // For storing the state
	
	private Vector3 inputDirection;
	
	public float runSpeed = 10f;
	
	private bool isAttackDash;
	private bool isHitEnemy;
	private Vector3 lastPos;
	private Vector3 dashDir;
	
	private Camera mainCamera;
	private Transform mainCameraTransform;
	private Vector3 initOffsetToPlayer;
	
	private Vector3 cameraOffset;
	private Vector3 cameraVelocity;
	
	public bool isControlByPlayer;
	private float cameraSmoothing= 0.01f;
	private float cameraPreview = 2.0f;
	
	void Awake () {
		animator 	= GetComponent<Animator>();
		rigid 	= GetComponent<Rigidbody>();
		
		mainCamera = Camera.main;
		mainCameraTransform = mainCamera.transform;
		
		// The camera follows by keeping this starting offset from the character.
		initOffsetToPlayer = mainCameraTransform.position - transform.position;
		
		cameraOffset = mainCameraTransform.position - transform.position;
	}
	
	void Start () {
		cameraVelocity = Vector3.zero;
		
		// Only the camera's yaw is used, so move directions stay horizontal; they are computed
		// once here, so later camera turns do not change them.
		screenMovementSpace = Quaternion.Euler (0, Camera.mainCamera.transform.eulerAngles.y, 0);
		screenMovementForward = screenMovementSpace * Vector3.forward;
		screenMovementRight = screenMovementSpace * Vector3.right;
	}
	
	void Update () {
		if (isControlByPlayer){
			var h = Input.GetAxis("Horizontal");
			var v = Input.GetAxis("Vertical");
			inputDirection.x = h;
			inputDirection.y = 0;
			inputDirection.z = v;
			var inputMag = inputDirection.magnitude;
			
			var fire1 = Input.GetButtonDown("Fire1");
			
			animator.SetFloat("Speed", inputMag);
			animator.SetBool("Attack",fire1);
		}
	}
	
	/// <summary>
	/// The push is applied as an instant velocity change at twice dmgDir: a force of (3,2,0) adds
	/// (6,4,0).
	/// </summary>
	void OnDamage(Vector3 dmgDir){
		Debug.Log(dmgDir);
		animator.SetBool("IsHit",true);
		if (rigid) {
			rigid.AddForce(dmgDir*2,ForceMode.VelocityChange);
		}
	}
	
	void OnAnimatorMove (){

		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		
		bool isEnterNewState = false;
		// A changed state hash marks the first frame in a new state, and IsHit is cleared on every
		// such change.
		if(stateInfo.nameHash != oldState.nameHash){
			isEnterNewState = true;
			oldState = stateInfo;
			
			animator.SetBool("IsHit",false);
		}
		
		if (rigid && animator) {
			if (stateInfo.IsName("Base Layer.Idle_Ready")){
				
			}
			else if (stateInfo.IsName("Base Layer.Run")) {
				var moveDir = 
					inputDirection.x * screenMovementRight * runSpeed +
					inputDirection.z * screenMovementForward * runSpeed;
				// Keeping the current vertical velocity leaves gravity acting while running.
				moveDir.y = rigid.velocity.y;
				rigid.velocity = moveDir;
				rigid.angularVelocity = Vector3.zero;
				
				Debug.Log(inputDirection);
				//rotate to the moving direction when input isDown
				if (inputDirection != Vector3.zero){
					Vector3 euler = transform.rotation.eulerAngles;
					// Faces the camera-rotated move direction.
					euler.y = Mathf.Atan2(moveDir.x,moveDir.z) * Mathf.Rad2Deg;//only axis y rotate!
					transform.root.eulerAngles = euler;
				}
				
			}
			else if (stateInfo.IsName("Base Layer.Punch") ||
			         stateInfo.IsName("Base Layer.Punch2") ||
			         stateInfo.IsName("Base Layer.Kick") ){
				
				if (isEnterNewState){
					isAttackDash = false;
					isHitEnemy = false;
					
					GameObject nearPlayer = GetNearPlayer(5f);
					if (nearPlayer != null){
						isAttackDash = true;
					
						lastPos = transform.position;
						dashDir = nearPlayer.transform.position - transform.position;
						
						//rotate euler to enemy
						Vector3 euler = transform.rotation.eulerAngles;
						euler.y = Mathf.Atan2(dashDir.x,dashDir.z) * Mathf.Rad2Deg;//only axis y rotate!
						transform.root.eulerAngles = euler;
					
						//range 2
						if (dashDir.magnitude <= 2){
							dashDir = Vector3.zero;
						}
						else{
							float m = dashDir.magnitude - 2;
							dashDir = dashDir.normalized*m;
						}
						// Dividing by 0.15 sets a speed that covers the dash in about 0.15
						// seconds.
						rigid.velocity = dashDir/0.15f;
					}
				}
				
				if (isAttackDash){
					var dist = (transform.position-lastPos).sqrMagnitude;
					// The dash ends once the distance travelled from lastPos reaches the dash
					// length, keeping only vertical velocity.
					if (dist >= dashDir.sqrMagnitude){
						isAttackDash = false;
						
						var moveDir = Vector3.zero;
						moveDir.y = rigid.velocity.y;
						rigid.velocity = moveDir;
					}
				}
				
				//get damage if anim state designed to deal damage at the frame
				if (!isHitEnemy && animator.GetFloat("AttackDoDamage") >= 1f){
					isHitEnemy = true;
					GameObject nearPlayer = GetNearPlayer(3f);
					if (nearPlayer != null){
						
						Debug.Log("hit "+nearPlayer.name);
						// The X force curve pushes along the attacker's forward and the Y curve
						// lifts.
						Vector3 dmgForce = transform.forward * animator.GetFloat("AttackForceX");
						dmgForce.y = animator.GetFloat("AttackForceY");
						
						Debug.Log( animator.GetFloat("AttackForceX") +
							" " +animator.GetFloat("AttackForceY"));
						
						nearPlayer.SendMessage("OnDamage",dmgForce);
					}
				}
				
				
			}
			
			//reseting
			isEnterNewState = false;
			
			//end handle state logic
			
			
			
			
			
			
			//handle player camera!
			if (isControlByPlayer){
				
				// A 0.01 second smoothing time makes the camera follow almost without lag.
				Vector3 desiredCameraPosition = transform.position + initOffsetToPlayer;
				mainCameraTransform.position = Vector3.SmoothDamp(
					mainCameraTransform.position,
					desiredCameraPosition,
					ref cameraVelocity,
					cameraSmoothing);
			}
			//end handle player camera!
		}
	}
	
	/// <summary>
	/// Returns the first collider within radius on this object's layer that is not this object, in
	/// the order OverlapSphere gives; no sorting by distance is done.
	/// </summary>
	GameObject GetNearPlayer(float radius = 3f){
		Collider[] list_col = Physics.OverlapSphere(transform.position,radius,1 << gameObject.layer);
		if (list_col.Length > 0){
			foreach(Collider col in list_col){
				if (col.gameObject != gameObject){
					return col.gameObject;
				}
			}
		}
		return null;
	}
}
