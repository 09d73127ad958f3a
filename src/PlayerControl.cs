/*
 * Drives one networked fighter character. The Do* methods take local input and turn it into Photon
 * RPCs sent to every client, and the matching On* handlers set flags. Update pushes those flags
 * into the Animator each frame and clears the one-shot ones. OnAnimatorMoveRoot reads the current
 * animator state to move the rigidbody, spawn effects, find hits and run timed sequences such as
 * popping, catching, death and respawn. Only the owner of the photonView moves the body and sends
 * most RPCs, while remote copies lerp toward the pose received in OnPhotonSerializeView. HP
 * changes pass through the master client, which alone sends OnDie, and a game logic object tagged
 * "main" gets SendMessage notices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : Photon.MonoBehaviour
{
	public enum DamageType { NORMAL = 0, FORCE = 3 }

	public int team;

	//Player stat
	public string nameID = string.Empty;
	/// <summary>
	/// Computed on each read, so it turns true whenever the player is down, dead or waiting to
	/// respawn.
	/// </summary>
	public bool isSick
	{
		get
		{
			return isDown || isDie || isReadyToSpawn;
		}
	}

	private float radius = 1f;
	public bool canControl = true;

	
	/// <summary>
	/// Found by the "main" tag in Awake; damage, HP, MP, death, kill, explosion and respawn notices
	/// are sent to it by SendMessage.
	/// </summary>
	[System.NonSerialized] GameObject gameLogicObject;
	[System.NonSerialized] public Transform myTransform ;
	/// <summary>
	/// Seconds spent in the current animator state. OnAnimatorMoveRoot resets it to zero on state
	/// entry, and the pop, pop-follow and death timers compare against it.
	/// </summary>
	[System.NonSerialized] public float stateTime = 0f;
	public bool isCantDie = false;

	/// <summary>
	/// These four values are overwritten by SyncStat from charStat, which also refills HP and MP to
	/// full.
	/// </summary>
	[System.NonSerialized] public float MaxHp = 10f;
	[System.NonSerialized] public float Hp = 10f;
	[System.NonSerialized] public float MaxMp = 10f;
	[System.NonSerialized] public float Mp = 10f;
	
	public CharacterStat charStat;
    public PlayerArmor armor;
	/// <summary>
	/// Last force received in OnDamage. It replaces the velocity when a Hit or Die state is
	/// entered.
	/// </summary>
	private Vector3 damageForce = Vector3.zero;
	
	//Poped
	public bool isMoving;
	
	
	/// <summary>
	/// Entering BeHit.Poped sets isPopedStart. isPopedUpFinish and isPopedFinish arrive by RPC once
	/// the rise tween ends and popedTime has passed, and a follower reads these flags through
	/// popedPlayer.
	/// </summary>
	private bool isPopedStart = false;
	private bool isPopedFinish = false;
	private bool isPopedUpFinish = false;
	private bool isCanPopFollow = false;
	private bool isPopFollowFinish = false;
	private bool isPopFollowUpFinish = false;
	/// <summary>
	/// popedTime is the minimum time in seconds spent in the pop state before the finish RPC.
	/// popedHeight is the rise in world units.
	/// </summary>
	public static float popedTime = 1.5f;
	public static float popedHeight = 3f;
	
	/// <summary>
	/// Top point of this player's pop tween, set by the owner. A follower tweens to it while the
	/// pop is still running.
	/// </summary>
	[System.NonSerialized] public Vector3 popedPosition;
	private PlayerControl popedPlayer;
	
	/// <summary>
	/// World-space direction built by DoMoveInput, with a length of at most 1. Move multiplies it
	/// by walkingSpeed.
	/// </summary>
	private Vector3 movementDirection = Vector3.zero;
	public Vector3 movementTarget = Vector3.zero ;
	/// <summary>
	/// When nonzero, this overrides movementDirection as the direction to turn toward in Move and
	/// Special2.
	/// </summary>
	public Vector3 facingDirection = Vector3.zero;
	private float walkingSpeed = 5f;
	/// <summary>
	/// Gain applied to the velocity error in Move. A larger value reaches the target speed faster.
	/// </summary>
	public float walkingSnappyness  = 50f;
	/// <summary>
	/// The signed yaw error in degrees is multiplied by this and assigned directly as the angular
	/// velocity.
	/// </summary>
	public float turningSmoothing  = 0.3f;
	public float jumpForce = 7f;
	public float moveFactorWhenAttack = 0.3f;
	/// <summary>
	/// The larger absolute input axis. It is sent over the network and fed to the animator's Speed
	/// parameter.
	/// </summary>
	private float msg_speed = 0f;
	
	public int charIndex;
	private bool isAttackCharge = false;
	private Transform chargeTarget;
	public float attckRadius = 1f;

	private float chargeRange = 10f;
	
	/// <summary>
	/// Number of queued attack inputs. OnAttack increments it, each entry into an Attack state
	/// decrements it, and entering any non-Attack state resets it to 0.
	/// </summary>
	private int attackSeq = 0;
	private int inputAttackType = 0;
	/// <summary>
	/// One-shot guard so the attack or special effect spawns only once per state.
	/// </summary>
	private bool isAttackFxSpawn = false;

	public SpecialFx attackFx;
	public SpecialFx hitFx;
	public SpecialFx hitFxHard;
	
	[System.NonSerialized]
	public bool isDeadFxSpawn = false;
	public SpecialFx deadFx;

	/// <summary>
	/// Once a swing has hit something, later frames of the same Attack state skip the overlap test.
	/// </summary>
	private bool isAttackHitTarget = false;
	/// <summary>
	/// Pending hit reactions. OnDamage increments it only when armor is gone, and each entry into a
	/// Hit state decrements it, never below 0.
	/// </summary>
	private int hitCount = 0;
	private bool isJump = false;
	private bool isJumping = false;
	private bool isFall = false;
	private bool isRoll = false;
	
	public bool isDie = false;
	public bool isDown = false;

	[System.NonSerialized] public bool isHit = false;
	[System.NonSerialized] public bool isAttack = false;

	/// <summary>
	/// While set, FixedUpdate zeroes the velocity so the character hangs in place. The owner clears
	/// it after 0.3 s or on landing.
	/// </summary>
	private bool isAirAttack = false;
	private float airAttackTimeStamp = 0f;
	
	/// <summary>
	/// Set 5 s into the Die state once the dead effect has spawned. DestroyWhenReadyToSpawn waits
	/// for it.
	/// </summary>
	public bool isReadyToSpawn = false;
	private bool isReadyToSpawnSend = false;
	
	/// <summary>
	/// Set by OnDamage to 0 for a plain hit or to a knockdown kind. Update mirrors it into isDown
	/// and the animator, then resets it to 0, so it acts as a one-frame signal.
	/// </summary>
	private int downType = 0;


	public SpecialFx[] list_specialFx;
	private int castingSpecialIndex;
	/// <summary>
	/// Time.time of the last cast for each special, at the same indices as list_specialFx. Awake
	/// sets every entry to -10, so a skill with a cooldown of 10 s or less is ready at time 0 (0 -
	/// (-10) = 10).
	/// </summary>
	private float[] list_skillTimeStamp;

	private bool isSpecial = false;
	private bool isSpecial2 = false;

	//Ground
	public Transform groundDustTarget;
	public GameObject groundDustFx;
	GameObject groundDustObject;
	ParticleEmitter groundDustEmit;
	public SpecialFx fx_groundImpact;
	/// <summary>
	/// Ground state from the previous frame. Together with isReachHeightLimitToCauseImpct it
	/// detects a landing after a drop of more than 1 unit.
	/// </summary>
	private bool isEverOnGround = false;
	private bool isReachHeightLimitToCauseImpct = false;


	//Ring prison
	private bool isRingPrison = false;
	private bool isAlreadyRingPrison = false;
	
	private bool isCrossCatch = false;
	
	private bool isFatherCatchSuccess = false;
	private bool isCatchedByFather = false;
	private bool isAlreadyFatherCatch = false;
	private Transform fatherCatchPoint;
	private Vector3 startCatchPos;
	private Animator fatherCatchAnimator;

	//Double damage state
	private bool isDoubleDamage = false;
	
	// Network
	private Vector3 correctPlayerPos = Vector3.zero; //We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity; //We lerp towards this
	
	/// <summary>
	/// Rotation about the vertical axis only, taken from the camera yaw in Awake. The forward and
	/// right vectors map input axes into world space, so pushing up moves away from the camera.
	/// </summary>
	Quaternion screenMovementSpace;
	Vector3 screenMovementForward;
	Vector3 screenMovementRight;

	private Camera mainCamera;
	private CameraBound mainCameraBound;
	private Transform mainCameraTransform;
	Vector3 initOffsetToPlayer;
	//Camera follow
	public float cameraSmoothing = 0.01f;
	Vector3 cameraVelocity = Vector3.zero;
	Vector3 cameraOffset = Vector3.zero ;

	/// <summary>
	/// Last animator state seen, compared with the current one to detect state entry.
	/// </summary>
	AnimatorStateInfo oldState;
	[System.NonSerialized] public Animator animator;
	private int oldHit;

	
	/// <summary>
	/// True only when this client owns the view and this transform is the one held by
	/// GameManager.localPlayer.
	/// </summary>
	public bool IsLocalPlayer()
	{
		return photonView.isMine && myTransform == GameManager.localPlayer ;
	}
	 
	
	/// <summary>
	/// Caches the transform, the Animator, the camera basis and the dust effect. list_specialFx
	/// must be assigned before this runs, because its length sizes the cooldown array. SetStat must
	/// come after this, since SyncStat scales myTransform.
	/// </summary>
	void Awake()
	{
		movementDirection = Vector3.zero;

		damageForce = Vector3.zero;

		list_skillTimeStamp = new float[list_specialFx.Length];

		for (int i = 0; i < list_skillTimeStamp.Length; i++) 
		{
			list_skillTimeStamp[i] = -10f;
		}

		myTransform = transform;
		// The Animator is taken from the child that carries BaseOnAnimateMove. CharIndex is handed
		// to it once here.
		animator = GetComponentInChildren<BaseOnAnimateMove>().GetComponent<Animator>();
		animator.SetInteger("CharIndex",charIndex);
		
		correctPlayerPos = Vector3.zero;
		correctPlayerRot = Quaternion.identity;

		mainCamera	= Camera.mainCamera;
		mainCameraTransform = mainCamera.transform.root;
		
		initOffsetToPlayer = mainCameraTransform.position - myTransform.position;
		
		// Only the camera's yaw is kept, so camera pitch never tilts movement into or away from
		// the ground.
		screenMovementSpace = Quaternion.Euler (0f, mainCameraTransform.eulerAngles.y, 0f);
		screenMovementForward = screenMovementSpace * Vector3.forward;
		screenMovementRight = screenMovementSpace * Vector3.right;
		
		// The dust effect is parented to groundDustTarget and its emitter is cached. Update
		// switches emission on and off.
		groundDustObject = (GameObject)GameObject.Instantiate(groundDustFx);
		if (groundDustObject != null)
		{
			groundDustObject.transform.parent = groundDustTarget;
			groundDustObject.transform.localPosition = Vector3.zero;
			groundDustObject.transform.localRotation = Quaternion.identity;
			groundDustEmit = groundDustObject.GetComponentInChildren<ParticleEmitter>();
		}
		gameLogicObject = GameObject.FindGameObjectWithTag("main");
	}
	
	void Start ()
	{
	}

	/// <summary>
	/// Replaces the stats, then SyncStat refills HP and MP to the new maxima.
	/// </summary>
	public void SetStat(CharacterStat stat)
	{
		charStat.SetStat(stat);
		Debug.Log("add stat " + charStat.characterLevel);
		SyncStat();
	}
	
	/// <summary>
	/// Adds to the stats, and the following SyncStat also refills HP and MP, so adding stats heals
	/// fully.
	/// </summary>
	public void AddStat(CharacterStat stat)
	{
		charStat.AddStat(stat);
		SyncStat();
	}

	/// <summary>
	/// Copies stats into the live values and grows the model with level. The scale step is 0.5
	/// divided by the maximum level: with a maximum level of 10 the step is 0.05, so level 4 gives
	/// scale 1.2 and the maximum level gives 1.5.
	/// </summary>
	void SyncStat()
	{
		
		MaxHp = charStat.Hp;
		Hp = MaxHp;
		MaxMp = charStat.Mp;
		Mp = MaxMp;
		walkingSpeed = charStat.Speed;
		
		float MaxScaleUp = 0.5f;
		float scaleStep = MaxScaleUp / MonoSingleton<CharacterDB>.instance.maxStat.characterLevel ;
		myTransform.localScale = Vector3.one + Vector3.one * scaleStep * charStat.characterLevel ;
	}
	
	void Update ()
	{
		// Wakes the rigidbody every frame, so it never stays asleep.
		rigidbody.WakeUp();
		if ( photonView.isMine )
		{
		}
		else
		{
			// A zero position means nothing has been received yet, so the remote copy stays where
			// it is.
			if (correctPlayerPos != Vector3.zero ) {
				// Each frame moves the copy a fraction deltaTime*5 of the remaining gap, about
				// 0.083 at 60 fps.
				myTransform.position = Vector3.Lerp (myTransform.position, correctPlayerPos, Time.deltaTime * 5);
				myTransform.rotation = Quaternion.Lerp (myTransform.rotation, correctPlayerRot, Time.deltaTime * 5);
			}
		}


		
		isFall = false;
		bool isGround = true;
		RaycastHit hitInfo;
		Vector3 colSize = collider.bounds.size;
		// Stays -1 when nothing is hit or the player is airborne, so the layer-name check in the
		// landing test cannot match.
		int castLayer = -1;
		// The sphere starts one collider height above the pivot and has half the collider width as
		// radius. With a height of 2, a hit at distance 2.5 means airborne, and a hit beyond 3
		// also marks a drop big enough for an impact effect.
		if (Physics.SphereCast(transform.position + Vector3.up*colSize.y, colSize.x/2f, Vector3.down, out hitInfo) )
		{
			if (hitInfo.distance > colSize.y)
			{
				isGround = false;
				if (rigidbody.velocity.y < -0.1f)
				{
					isFall = true;
				}
				if (hitInfo.distance > colSize.y+1f)
				{
					isReachHeightLimitToCauseImpct = true;
				}
			}
			castLayer = hitInfo.collider.gameObject.layer;
		}
		else
		{
			isGround = false;
		}
		// Also counts as grounded when nothing is hit at all and vertical speed is not positive,
		// and when vertical speed lies between -0.1 and 0 over a gap.
		if (!isGround && !isFall)
		{
			//Player Bot fall cause rigidbody.velocity.y = 0 ;
			if (rigidbody.velocity.y <= 0)
			{
				isGround = true;
			}
		}
		
		// While in the Jump state and still rising, the player is forced airborne even if the cast
		// finds ground close below.
		if (isJumping)
		{
			if ( rigidbody.velocity.y > 0)
			{
				isGround = false;
			}
		}

		// Emission is only updated while grounded, so leaving the ground keeps whatever value was
		// last set.
		if (isGround && groundDustEmit != null )
		{
			if (rigidbody.velocity.magnitude >= 1f)
			{
				groundDustEmit.emit = true;
			}
			else
			{
				groundDustEmit.emit = false;
			}
		}
		
		if (!isGround)
		{
			castLayer = -1;
		}
		
		// Fires on the first grounded frame after an airborne one that passed the drop limit. The
		// flag is cleared even when the surface is not on the "Ground" layer, which means no
		// effect spawns in that case.
		if (!isEverOnGround && isGround && isReachHeightLimitToCauseImpct )
		{
			isReachHeightLimitToCauseImpct = false;
			if (LayerMask.LayerToName(castLayer) == "Ground")
			{
				StartCoroutine(fx_groundImpact.Spawn(null));
			}
		}
		
		isEverOnGround = isGround;

		if (hitCount != oldHit)
		{
			oldHit = hitCount;
		}

		if (downType > 0 )
		{
			isDown = true;
		}
		else
		{
			isDown = false;
		}

		// Flags set by the RPC handlers become animator parameters here. This is the only place
		// the animator sees them.
		animator.SetInteger("AttackSeq",attackSeq);
		animator.SetFloat("Speed",msg_speed);
		animator.SetInteger("HitCount",hitCount);
		animator.SetBool("IsJump",isJump);
		animator.SetBool("IsRoll",isRoll);
		animator.SetBool("IsSpecial",isSpecial);
		animator.SetBool("IsSpecial2",isSpecial2);
		animator.SetBool("IsAttackCharge",isAttackCharge);
		animator.SetBool("IsOnGround",isGround);
		animator.SetBool("IsFall",isFall);
		animator.SetBool("IsRingPrison",isRingPrison);
		animator.SetBool("IsCrossCatch",isCrossCatch);
		animator.SetBool("IsCatchedByFather",isCatchedByFather);
		animator.SetInteger("DownType",downType);
		animator.SetInteger("InputAttackType",inputAttackType);
		animator.SetBool("IsFatherCatchSuccess",isFatherCatchSuccess);

		animator.SetBool("IsDie",isDie);
		animator.SetBool("IsPopedFinish",isPopedFinish);
		animator.SetBool("IsPopFollowFinish",isPopFollowFinish);
		animator.SetBool("IsPopFollowUpFinish",isPopFollowUpFinish);
		animator.SetFloat("StateTime",stateTime);
		
		//Repetitive input signal

		if (isJump) isJump = false;
		// Jump, roll and both special triggers, along with downType, are cleared after one frame,
		// so each RPC fires its transition once.
		if (isRoll) isRoll = false;
		if (isSpecial) isSpecial = false;
		if (isSpecial2) isSpecial2 = false;
		downType = 0;

		

		if ( photonView.isMine )
		{
			// The owner ends the air-attack hang after 0.3 s or on landing and tells all clients.
			if (isAirAttack)
			{
				if (Time.time - airAttackTimeStamp >= 0.3f || isGround )
				{
					photonView.RPC("OnUnAirAttack",PhotonTargets.All);
				}
			}
		}
	}
	
	/// <summary>
	/// Zeroing the velocity on every physics step cancels gravity and knockback while the air
	/// attack lasts.
	/// </summary>
	void FixedUpdate ()
	{
		if (isAirAttack)
		{
			rigidbody.velocity = Vector3.zero ;
		}
	}

	/// <summary>
	/// Runs the per-state behaviour. It first clears the per-frame flags and detects state entry,
	/// then acts by tag (Attack, MoveAble, Charge, Special1, Hit) and by state name. It ends with
	/// root motion when MovebyAnimation is 1 or more.
	/// </summary>
	public void OnAnimatorMoveRoot()
	{
		isMoving = false ;
		isAttack = false ;
		isHit = false ;
		isJumping = false ;


		bool isEnterNewState = false;
		bool isEnterNewMachine = false;
		isAlreadyRingPrison = false;
		isAlreadyFatherCatch = false;

		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo nextStateInfo = animator.GetNextAnimatorStateInfo(0);
		// A new state counts as entered when the hash changes, or when the current and next states
		// are the same, which is a state transitioning into itself. Either case resets stateTime.
		if (oldState.nameHash != stateInfo.nameHash || stateInfo.nameHash == nextStateInfo.nameHash )
		{
			if (oldState.nameHash != stateInfo.nameHash)
			{
				isEnterNewMachine = true;
			}
			oldState = stateInfo;
			isEnterNewState = true;
			stateTime = 0f;
		}
		else
		{
			stateTime += Time.deltaTime;
		}

		if (stateInfo.IsTag("Attack"))
		{
			isAttack = true;
			Move(moveFactorWhenAttack);
			if (isEnterNewState)
			{
				// One queued attack is used up on entering each Attack state.
				attackSeq--;
				isAttackFxSpawn = false;
				isAttackHitTarget = false;
				
				if ( photonView.isMine )
				{
					// Vertical speed is kept while horizontal speed and spin are cleared, so each
					// attack starts from a standstill.
					float vy = rigidbody.velocity.y;
					rigidbody.velocity = Vector3.zero + Vector3.up * vy ;
					rigidbody.angularVelocity = Vector3.zero;
                    
					//Attack Lookat
					Transform enemyTransform = LookAtMyEnemy.GetEnemyTarget(this,LookAtFlag.CLOSET);
					if ( enemyTransform != null)
					{
						// A squared distance of 2 or less is about 1.41 units. Only then does the
						// player snap to face the closest enemy.
						float	distance = Vector3.SqrMagnitude( enemyTransform.position - myTransform.position );
						if (distance <= 2f)
						{
							LookAtPlayer(enemyTransform);
						}
					}
				}
			}
			// The animation sets this parameter to 1 or more on the frames where the swing
			// connects.
			float doDamageValue = animator.GetFloat("AttackDoDamage");
			if (doDamageValue >= 1f)
			{
				if (!isAttackFxSpawn)
				{
					isAttackFxSpawn = true;
					StartCoroutine(attackFx.Spawn(null));
				}
				if (photonView.isMine)
				{
					// The first damaging frame of any attack starts the air-attack hang, on the
					// ground as well as in the air.
					if (!isAirAttack)
					{
						photonView.RPC("OnAirAttack",PhotonTargets.All);
					}
					if (!isAttackHitTarget )
					{
						// Searches the sphere at the attack effect point on this object's layer
						// only. Every non-self collider found this frame is hit and the player
						// turns toward each in turn, while the flag stops the test on later
						// frames.
						Collider[] cols = Physics.OverlapSphere(attackFx.spawnTarget.position, attckRadius, 1 << gameObject.layer);
						if (cols.Length > 0)
						{
							foreach (Collider c in cols)
							{
								GameObject target = c.gameObject;
								if (target != gameObject)
								{
									isAttackHitTarget = true;
									Vector3 dirDiff = (target.transform.position - myTransform.position).normalized ;
									float angleDiff = AngleAroundAxis(myTransform.forward,dirDiff,Vector3.up);
									myTransform.Rotate(Vector3.up, angleDiff);

									
									
									PhotonView vtarget = c.GetComponent<PhotonView>();
									// The force is built after the rotation, so it points along
									// the new facing toward the last target turned to.
									Vector3 force = myTransform.forward * animator.GetFloat("AttackForceZ") + Vector3.up * animator.GetFloat("AttackForceY");
									float baseDmg = animator.GetFloat("AttackDamage");


									// This local variable shadows the field of the same name and
									// is only passed on to DoDamage.
									int downType = 0;
									// For knockdown attacks, a damage code of 2 or more gives kind
									// 3. Otherwise the hit direction is compared with the target's
									// facing: an unsigned angle above 140 degrees (a target facing
									// the attacker, near 180) gives 1, and anything else, such as
									// a hit from behind near 0, gives 2.
									if (animator.GetFloat("AttackDoDown") >= 1f)
									{
										if (baseDmg >= 2f)
										{
											downType = 3;
										}
										else
										{
											float anglecheck = AngleAroundAxis(dirDiff,vtarget.transform.forward,Vector3.up);
											anglecheck = Mathf.Abs(anglecheck);
											if (anglecheck > 50 + 90 )
											{
												downType = 1;
											}
											else
											{
												downType = 2;
											}
										}
									}


									// AttackDamage is a code that selects which charStat damage
									// applies. Codes other than 1, 2 or 3 send no damage, but the
									// hit effect below still spawns.
									if (baseDmg == 1 )
									{
										DoDamage(vtarget,charStat.PunchDamage,force, downType);
									}
									else if (baseDmg == 2 )
									{
										DoDamage(vtarget,charStat.KickDamage,force, downType);
									}
									else if (baseDmg == 3 )
									{
										DoDamage(vtarget,charStat.UpperCutDamage,force, downType);
									}
									// A plain hit uses hitFx and any knockdown uses hitFxHard,
									// each turned to face away from the force direction.
									if (downType == 0 )
									{
										StartCoroutine(this.hitFx.Spawn(null));
										this.hitFx.instance.transform.LookAt(myTransform.position - force);
									}
									else
									{
										StartCoroutine(this.hitFxHard.Spawn(null));
										this.hitFxHard.instance.transform.LookAt(myTransform.position - force);
									}
									
									
								}
							}
						}
					}
				}
			}
			
            
			if ( photonView.isMine )
			{
				if (stateInfo.IsName("Attack.AttackRelease"))
				{

				}
			}
		}
		else if (stateInfo.IsTag("MoveAble"))
		{
			if ( photonView.isMine )
			{
				// During the first 70% of a roll the player moves at triple speed. With almost no
				// input the roll goes straight forward.
				if (stateInfo.IsName("Base Layer.Roll") && stateInfo.normalizedTime <= 0.7f)
				{
					if (msg_speed < 0.1f)
					{
						movementDirection = myTransform.forward;
					}
					Move(3f);
				}
				else
				{
					Move();
				}
			}
		}
		else if (stateInfo.IsTag("Charge"))
		{
			// The target is picked once on entry and faced every frame while the body is held
			// still.
			if (isEnterNewState)
			{
				chargeTarget = LookAtMyEnemy.GetEnemyTarget(this,LookAtFlag.CLOSET);
			}
			if (chargeTarget != null )
			{
				LookAtPlayer(chargeTarget);
			}
			rigidbody.velocity = Vector3.zero;
		}
		else if (stateInfo.IsTag("Special1"))
		{
			if (isEnterNewState)
			{
				isAttackFxSpawn = false;

                
				
				// The cooldown is stamped on every client, but only the owner spends MP, through
				// the OnSetMp RPC.
				list_skillTimeStamp[castingSpecialIndex] = Time.time;
				if (photonView.isMine)
				{
					BaseSkill skillInfo = list_specialFx[castingSpecialIndex].fxObject.GetComponent<BaseSkill>();
					photonView.RPC("OnSetMp",PhotonTargets.All,Mp - skillInfo.useMp);
				}

				if (gameLogicObject != null)
				{
					gameLogicObject.SendMessage("OnSpecial",this);
				}
			}
			
			// The special effect spawns once at the damage frame and is linked back to this player
			// through the skill's myControl.
			if (!isAttackFxSpawn && animator.GetFloat("SpecialDoDamage") >= 1f)
			{
				isAttackFxSpawn = true;
				StartCoroutine(list_specialFx[castingSpecialIndex].Spawn(photonView));
				GameObject skillObject = list_specialFx[castingSpecialIndex].instance;
				BaseSkill skill = skillObject.GetComponent<BaseSkill>();
				skill.myControl = this;
			}
			
			rigidbody.velocity = Vector3.zero ;
		}
		// This check is a separate if rather than part of the chain above, so Hit behaviour runs
		// in addition to any tag handled there.
		if (stateInfo.IsTag("Hit"))
		{
			isHit = true;
			if (isEnterNewState)
			{
				downType = 0;
				hitCount--;
				if (hitCount < 0)
				{
					hitCount = 0;
				}
				// The knockback from the last OnDamage replaces the current velocity.
				rigidbody.velocity = Vector3.zero;
				rigidbody.AddForce(damageForce,ForceMode.VelocityChange);
			}

			// When the next state is not a hit, leftover pending hits are dropped so they do not
			// replay later.
			if (nextStateInfo.nameHash != 0 && !nextStateInfo.IsTag("Hit"))
			{
				hitCount = 0;
			}
		}
		// Entering any non-Attack state discards queued attacks.
		if (!stateInfo.IsTag("Attack") && isEnterNewState)
		{
			//OnState out of Attack machine
			attackSeq = 0;
		}
		if (!stateInfo.IsTag("Charge") && stateInfo.IsTag("Attack") && !stateInfo.IsName("Base Layer.Idle") && isEnterNewState)
		{
				//OnState out of Charge machine and ignore Move and Special
			isAttackCharge = false;
		}
		
		
		//Behaviour
		if (stateInfo.IsName("Base Layer.Idle"))
		{
		} 
		else if (stateInfo.IsName("Base Layer.FatherSpecial"))
		{
			// Execute Only Once
			if (isEnterNewState)
			{
				// The catch result is cleared on each entry, so only an OnFatherCatch that arrives
				// during this state counts.
				isFatherCatchSuccess = false;
			}
			
		}
		else if (stateInfo.IsName("Base Layer.Special2"))
		{
			if (isEnterNewState)
			{
				isAttackFxSpawn = false;
				if (photonView.isMine )
				{
					float vy = rigidbody.velocity.y;
					rigidbody.velocity = Vector3.zero + Vector3.up * vy ;
					rigidbody.angularVelocity = Vector3.zero;
				}
			}
			BeamAttack attackDef = GetComponentInChildren<BeamAttack>();
			
			if (!isAttackFxSpawn && animator.GetFloat("SpecialDoDamage") >= 1f)
			{
				isAttackFxSpawn = true;
				// Special2 always uses entry 1, so list_specialFx needs at least two entries.
				StartCoroutine(list_specialFx[1].Spawn(photonView));
				GameObject skillObject = list_specialFx[1].instance;
				BaseSkill skill = skillObject.GetComponent<BaseSkill>();
				skill.myControl = this;
				
			}

			//Special2  Lookat
			Vector3 lookAtVector = facingDirection;
			if (lookAtVector == Vector3.zero)
			{
				lookAtVector = movementDirection;
			}
			if (lookAtVector == Vector3.zero)
			{
				rigidbody.angularVelocity = Vector3.zero ;
			}
			else
			{
				float angleDiff = AngleAroundAxis(myTransform.forward, lookAtVector, Vector3.up);
				rigidbody.angularVelocity = Vector3.up * angleDiff * turningSmoothing;
			}

		}
		else if (stateInfo.IsName("Base Layer.Jump"))
		{
			// Execute Only Once
			if (isEnterNewState )
			{
				if (photonView.isMine)
				{
					// Only the owner applies the jump impulse. Other clients see the result
					// through the synced position.
					rigidbody.AddForce(Vector3.up*jumpForce, ForceMode.VelocityChange);
				}
				
			}
			isJumping = true;
		}
		
		
		else if (stateInfo.IsName("Base Layer.PopFollow"))
		{
			// Execute Only Once
			if (isEnterNewState )
			{
				isPopFollowFinish = false;
				isPopFollowUpFinish = false;
				
				//New Pop
				if (photonView.isMine)
				{
					GoTween T = null;
					if (popedPlayer != null)
					{
						// If the popped player has finished, the follower drops to that player's
						// height. If the pop is still running, it goes to that player's pop top.
						// Otherwise it rises by popedHeight. Every case is a 0.3 s QuadInOut
						// tween.
						if (popedPlayer.isPopedStart)
						{
							if (popedPlayer.isPopedFinish)
							{
								Vector3 fallPosition = myTransform.position;
								fallPosition.y = popedPlayer.myTransform.position.y;
								T = Go.to(myTransform,0.3f,new GoTweenConfig().position(fallPosition).setEaseType(GoEaseType.QuadInOut));
							}
							else
							{
								T = Go.to(myTransform,0.3f,new GoTweenConfig().position(popedPlayer.popedPosition).setEaseType(GoEaseType.QuadInOut));
							}
						}
						else
						{
							T = Go.to(myTransform,0.3f,new GoTweenConfig().position(myTransform.position + Vector3.up * popedHeight).setEaseType(GoEaseType.QuadInOut));
						}
					}
					else
					{
						T = Go.to(myTransform,0.3f,new GoTweenConfig().position(myTransform.position + Vector3.up * popedHeight).setEaseType(GoEaseType.QuadInOut));
					}
					// When the tween ends, the owner tells all clients. The finish RPC follows
					// once popedTime has passed in the state.
					T.setOnCompleteHandler( c =>
					{
						photonView.RPC("OnPopFollowUpFinish",PhotonTargets.All);
					});
				}
				isCanPopFollow = false;
				popedPlayer = null;
			}
			
			rigidbody.velocity = Vector3.zero ;
			
			if (photonView.isMine )
			{
				// With popedTime at 1.5, the finish is sent no earlier than 1.5 s after state
				// entry and never before the rise tween has completed.
				if ( isPopFollowUpFinish && stateTime >= popedTime)
				{
					if (!isPopFollowFinish)
					{
						photonView.RPC("OnPopFollowFinish",PhotonTargets.All);
					}
				}
			}
		}
		else if (stateInfo.IsName("BeHit.Poped"))
		{
			// Execute Only Once
			if (isEnterNewState )
			{
				if (photonView.isMine)
				{
					// The owner tweens the player up popedHeight units in 0.3 s and records the
					// top point for followers.
					popedPosition = myTransform.position + Vector3.up * popedHeight;
					GoTween T = Go.to(myTransform,0.3f,new GoTweenConfig().position(popedPosition).setEaseType(GoEaseType.QuadInOut));
					T.setOnCompleteHandler( c =>
					{
						photonView.RPC("OnPopedUpFinish",PhotonTargets.All);
					});
				}
				isPopedStart = true;
				isPopedFinish = false;
				isPopedUpFinish = false;
			}
			
			// Velocity is held at zero only while no further hits are pending.
			if (hitCount == 0)
			{
				rigidbody.velocity = Vector3.zero ;
			}
			
			if (photonView.isMine )
			{
				if ( isPopedUpFinish && stateTime >= popedTime)
				{
					if (!isPopedFinish)
					{
						photonView.RPC("OnPopedFinish",PhotonTargets.All);
					}
				}
			}
		}
		else if (stateInfo.IsName("Base Layer.RingCatched"))
		{
			isAlreadyRingPrison = true;
		}
		else if (stateInfo.IsName("Base Layer.FatherCatched"))
		{
			isAlreadyFatherCatch = true;
			
			// Keeps the caught player's animation in step with the catcher's current normalized
			// time.
			animator.ForceStateNormalizedTime(fatherCatchAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime);

			if ( photonView.isMine && isCatchedByFather && animator.GetFloat("SpecialDoDamage") >= 1f)
			{
				// Moves from the catch start point to the catch point over the first 49% of the
				// state. Past that point the Lerp clamps, so the player stays on the catch point.
				myTransform.position = Vector3.Lerp(startCatchPos,fatherCatchPoint.position,stateInfo.normalizedTime / 0.49f);
				Debug.DrawLine(myTransform.position,fatherCatchPoint.position);
			}
			else
			{
			}
			
			
			// After the throw, at 90% of the state, the collider and gravity turned off by
			// OnCatchedByFather are restored.
			if (!isCatchedByFather)
			{
				if (stateInfo.normalizedTime >= 0.9 )
				{
					collider.isTrigger = false;
					rigidbody.useGravity = true;
				}
			}
			else
			{
				
				rigidbody.velocity = Vector3.zero ;
				rigidbody.angularVelocity = Vector3.zero ;
			}
		}
		else if (stateInfo.IsName("Base Layer.Die"))
		{
			// Execute Only Once
			if (isEnterNewState )
			{
				isDeadFxSpawn = false;
				rigidbody.velocity = Vector3.zero ;
				rigidbody.AddForce(damageForce,ForceMode.VelocityChange);
			}
			
			// Two seconds after death the dead effect spawns and the owner freezes the player.
			// After 5 s in the state every client marks the player ready to spawn, and the owner
			// notifies the game logic once.
			if (isDie)
			{
				if (!isDeadFxSpawn)
				{
					if (stateTime >= 2f)
					{
						isDeadFxSpawn = true;
						StartCoroutine(deadFx.Spawn(null));
						gameLogicObject.SendMessage("OnPlayerExplode",this);
						if (photonView.isMine)
						{
							DoFreezePlayer();
						}
					}
				}
				else
				{
					if (stateTime >= 5f)
					{
						if (photonView.isMine  && !isReadyToSpawnSend)
						{
							isReadyToSpawnSend = true;
							gameLogicObject.SendMessage("OnPlayerReadyToSpawn",this);
						}
						isReadyToSpawn = true;
						
					}
					else
					{
						
					}
				}
			}
		}
		// Applies the animation's own root movement only when the clip asks for it.
		if (animator.GetFloat("MovebyAnimation") >= 1f)
		{
			myTransform.position += animator.deltaPosition;
		}
	}
	
	/// <summary>
	/// Coroutine that polls every frame until isReadyToSpawn is set, then destroys the object over
	/// the network.
	/// </summary>
	public IEnumerator DestroyWhenReadyToSpawn()
	{
		while (!isReadyToSpawn)
		{
			yield return null;
		}
		PhotonNetwork.Destroy(gameObject);
	}
	

	/// <summary>
	/// Returns living players tagged "Player", excluding this one, that are on another team. A team
	/// of -1 treats everyone as an enemy. Every tagged object is expected to carry a PlayerControl.
	/// </summary>
	public List<PlayerControl> GetOtherTeamPlayer()
	{
		List<PlayerControl> list = new List<PlayerControl>();
		GameObject[] ary =  GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject aGameObject in ary)
		{
			PlayerControl pCtrl = aGameObject.GetComponent<PlayerControl>();
			if (pCtrl != this)
			{
				if (!pCtrl.isDie)
				{
                    if (pCtrl.team != team || team == -1)
                    {
                        list.Add(pCtrl);
                    }
                }
			}
		}
		return list;
	}
	
	

	/// <summary>
	/// Snaps the yaw toward the target only when the turn is within limitAngle. The default of 180
	/// always turns.
	/// </summary>
	public void LookAtPlayer(Transform targetPlayer,float limitAngle = 180f)
	{
        Vector3 dirDiff = (targetPlayer.position - myTransform.position).normalized;
        float angleDiff = AngleAroundAxis(myTransform.forward,dirDiff,Vector3.up);
		if (Mathf.Abs(angleDiff) <= limitAngle )
		{
			myTransform.Rotate(Vector3.up, angleDiff);
			rigidbody.angularVelocity = Vector3.zero ;
		}
	}
	
	/// <summary>
	/// Applies the same facing rule as a light knockdown attack: an unsigned angle above 140
	/// degrees gives 1, otherwise 2.
	/// </summary>
	public int GetDownTypeOfTarget(Transform targetTransform)
	{
        Vector3 dirDiff = (targetTransform.position - myTransform.position).normalized;
        float angleDiff = AngleAroundAxis(dirDiff, targetTransform.forward, Vector3.up);
		angleDiff = Mathf.Abs(angleDiff);
		
		
		int downType = 0;
		if (angleDiff > 50 + 90 )
		{
			downType = 1;
		}
		else
		{
			downType = 2;
		}
		
		return downType;
	}
	
	/// <summary>
	/// Gives the fraction of the cooldown that has elapsed. With a cooldown of 4 and a cast 1 s ago
	/// the result is 0.25. It returns 0 when there are no skills, and index must be valid
	/// otherwise.
	/// </summary>
	public float GetSkillCooldownPercent(int index)
	{
		if (list_specialFx.Length == 0)
		{
			return 0f;
		}
		BaseSkill skillInfo = list_specialFx[index].fxObject.GetComponent<BaseSkill>();

		float diff = Time.time - list_skillTimeStamp[index];
		return Mathf.Clamp(diff/skillInfo.cooldown,0f,1f);
	}
	

	 /// <summary>
	 /// Signed yaw angle in degrees from dirA to dirB. With the up axis, turning from forward
	 /// (0,0,1) to right (1,0,0) gives a cross product of (0,1,0), so the result is +90, which
	 /// matches Rotate about up.
	 /// </summary>
	 public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
        // Project A and B onto the plane orthogonal target axis
        dirA = dirA - Vector3.Project (dirA, axis);
        dirB = dirB - Vector3.Project (dirB, axis);
         
        // Find (positive) angle between A and B
        float angle = Vector3.Angle (dirA, dirB);
         
        // Return angle multiplied with 1 or -1
        return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1);
    }
	

	/// <summary>
	/// Steers the velocity toward movementDirection times walkingSpeed times factor. It does
	/// nothing when factor is 0 or less or the player is down. At speed 5 moving along x with a
	/// current x speed of 2, the error of 3 times snappyness 50 gives an acceleration of 150.
	/// </summary>
	void Move(float factor = 1f)
	{
		if ( factor <= 0f || isDown)
		{
			return ;
		}
		Vector3 targetVelocity = movementDirection * walkingSpeed * factor ;
		Vector3 deltaVelocity = (targetVelocity - rigidbody.velocity);
		if (rigidbody.useGravity)
		{
			// While gravity is on, vertical speed is left to physics so jumps and falls are not
			// cancelled.
			deltaVelocity.y = 0;
		}
		rigidbody.AddForce (deltaVelocity * walkingSnappyness, ForceMode.Acceleration);
		
		Vector3 lookAtVector = facingDirection;
		if (lookAtVector == Vector3.zero)
		{
			lookAtVector = movementDirection;
		}
		if (lookAtVector == Vector3.zero)
		{
			rigidbody.angularVelocity = Vector3.zero ;
		}
		else
		{
			float angleDiff = AngleAroundAxis(myTransform.forward, lookAtVector, Vector3.up);
			rigidbody.angularVelocity = Vector3.up  * angleDiff * turningSmoothing;
		}
		isMoving = true;
	}

    // Network Tx/Rx
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// Position, rotation and speed must be read in the same order they are written.
		if (stream.isWriting) {
			// This is OUR player. We need to send our actual position to the network.
			stream.SendNext(myTransform.position);
			stream.SendNext(myTransform.rotation);
			stream.SendNext(msg_speed);

		} else {
			// This is someone else's player. We need to receive their position (as of a few
			// milliseconds ago, and update our version of that player.
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
			msg_speed = (float)stream.ReceiveNext();

		}
	}
	 
	 
	
	#region Network
	
	#region /////////////////////////RPCs/////////////////////////////
	
	/// <summary>
	/// Sets or clears the flag that makes DoDamage send twice the damage.
	/// </summary>
	[RPC]
	void OnDoubleDamage(bool e)
	{
		isDoubleDamage = e;
	}
	
	
	[RPC]
	void OnUnPrison()
	{
		hitCount = 0;
		isRingPrison = false;
	}
	
	[RPC]
	void OnUnCrossCatch()
	{
		hitCount = 0;
		isCrossCatch = false;
	}
	[RPC]
	void OnAttack(int type)
	{
		// Queues one more attack. The type is 1 from DoAttackL and 2 from DoAttackH.
		attackSeq ++;
		inputAttackType = type;
	}
	
	[RPC]
	void OnSpecial(int index)
	{
		// Out-of-range indices are ignored on every receiving client.
		if (index < 0 || index >= list_specialFx.Length)
		{
			return;
		}
		isSpecial = true;
		castingSpecialIndex = index;
	}
	[RPC]
	void OnSpecial2()
	{
		isSpecial2 = true;
	}
	
	[RPC]
	void OnAttackCharge()
	{
		isAttackCharge = true;
	}
	
	[RPC]
	void OnAttackRelease()
	{
		isAttackCharge = false;
	}
	
	[RPC]
	void OnJump()
	{
		isJump = true;
	}
	
	[RPC]
	void OnRoll()
	{
		isRoll = true;
	}
	
	/// <summary>
	/// Runs on every client and is skipped once the player is dead. A knockdown empties breakable
	/// armor, while any other hit removes 1 point. Armor at 0 or below adds a hit reaction, so
	/// armor with points left absorbs the reaction but not the HP loss. HP itself changes only
	/// through the master.
	/// </summary>
	[RPC]
	void OnDamage(PlayerControl dealer ,float damage, Vector3 force,int d)
	{

		if (isDie)
		{
			return;
		}
		downType = d;
        if (armor.type == PlayerArmor.PlayerArmorType.BREAKABLE )
        {
            if (d > 0)
            {
                armor.armorValue = 0;
            }
            else
            {
                armor.armorValue -= 1;
            } 
        }
		else if (armor.type == PlayerArmor.PlayerArmorType.UNBREAKABLE)
		{
			
		}
		if (armor.armorValue <= 0 )
		{
			if (armor.type == PlayerArmor.PlayerArmorType.UNBREAKABLE)
			{
				armor.type = PlayerArmor.PlayerArmorType.BREAKABLE;
			}
			armor.armorValue = 0;
			hitCount ++;
		}
		else
		{
		}
		
        DamageMessage aMessage = new DamageMessage(dealer, this, d, Hp - damage, force);
        damageForce = force;
		// A lethal force weaker than 7 is raised to length 7 with some lift. For example, (3,0,0)
		// becomes (3,1,0), then about (6.64,2.21,0).
		if (aMessage.restHp <= 0f && force.magnitude < 7 )
		{
			if (damageForce.y == 0)
			{
				damageForce.y = 1f;
			}
			damageForce = damageForce.normalized * 7 ;
		}
        if (dealer != this)
        {
            gameLogicObject.SendMessage("OnDamage", aMessage);
        }
		// The master computes the new HP and broadcasts it, unless the player cannot die or still
		// has unbreakable armor.
		if (PhotonNetwork.isMasterClient)
		{
			float newHp = Hp - damage;
            if (!isCantDie && !isDie && armor.type != PlayerArmor.PlayerArmorType.UNBREAKABLE)
			{
				photonView.RPC("OnSetHp",PhotonTargets.All, dealer, newHp);
            }
		}
	}

    [RPC]
	void OnRingPrison()
    {
		isRingPrison = true;
    }

    [RPC]
    void OnCrossCatch()
    {
		isCrossCatch = true;
    }

    [RPC]
    void OnFatherCatch(float angle)
    {
		// The owner computes the turn angle, so every client rotates the catcher by the same
		// amount.
		isFatherCatchSuccess = true;
		myTransform.Rotate(Vector3.up, angle);
    }

    [RPC]
    void OnCatchedByFather(Transform father,Vector3 lookAtFW)
    {
		// Turns the caught player to face the catcher and switches off collision and gravity. It
		// also records the start point and finds the catch point through the catcher's
		// RefferenceTransform child, for the lerp in FatherCatched.
		myTransform.LookAt(myTransform.position + lookAtFW);
		isCatchedByFather = true;
		collider.isTrigger = true;
		rigidbody.useGravity = false;
		
		fatherCatchPoint = father.GetComponentInChildren<RefferenceTransform>().transform;
		fatherCatchAnimator = father.GetComponentInChildren<Animator>();
		
		startCatchPos = myTransform.position;
    }
	
    [RPC]
    void OnFatherThrowed(Vector3 force)
    {
		Debug.Log(force);
		// Clearing isCatchedByFather lets the FatherCatched state restore collider and gravity at
		// 90%.
		rigidbody.AddForce(force,ForceMode.VelocityChange);
		isCatchedByFather = false;
    }
	
    [RPC]
    void OnSetArmor(PlayerArmor pa)
    {
        armor = pa;
    }

    /// <summary>
    /// Only the owner and the master store the new HP. Only the master checks for death and sends
    /// OnDie. The game logic is notified on every client.
    /// </summary>
    [RPC]
	void OnSetHp(PlayerControl dealer, float newHp)
	{
		// The master keeps its copy too, as it deals the damage and checks for death.
		if ( photonView.isMine || PhotonNetwork.isMasterClient )
		{
			Hp = newHp;
			Hp = Mathf.Clamp(Hp, 0, MaxHp);
			
		}
		if (PhotonNetwork.isMasterClient)
		{
			//Only Server have the authority to kill a player
			
			if (Hp <= 0)
			{
				photonView.RPC("OnDie",PhotonTargets.All, dealer);
			}
		}
		gameLogicObject.SendMessage("OnSetHp",this);
		
	}
	 
	 [RPC]
	void OnSetMp(float newMp)
	{
		// Only the owner stores MP, and IsSkillReady on the owner is the one that checks it.
		if ( photonView.isMine )
		{
			Mp = newMp;
			Mp = Mathf.Clamp(Mp, 0, MaxMp);
		}
		if (gameLogicObject != null)
		{
			gameLogicObject.SendMessage("OnSetMp",this);
		}
	}
	 
	 
	[RPC]
	void OnDie(PlayerControl killer)
	{
		// Credits the killer unless the death is self-inflicted, then reports the death.
		isDie = true;
		
		if (killer != this)
		{
			gameLogicObject.SendMessage("OnKill", killer);
		}
		gameLogicObject.SendMessage("OnDie",this);
	}
	
	[RPC]
	void OnFreezePlayer()
	{
		// Moves the player to RestZone and blocks further input until OnReSpawn.
		myTransform.position = RestZone.staticTransform.position;
		canControl = false;
	}
	
	[RPC]
	void OnReSpawn()
	{
		// Calls the HP and MP handlers directly on each client instead of sending RPCs. The
		// SyncStat call at the end then refills HP and MP and restores speed and scale on every
		// client.
		movementDirection = Vector3.zero ;
		OnSetHp(this,MaxHp);
		OnSetMp(MaxMp);

		isReadyToSpawn = false;
		isEverOnGround = false;
		isFall = true;
		attackSeq = 0;

		hitCount = 0;
		isJump = false;
		isSpecial = false;
		isSpecial2 = false;
		isAttackCharge = false;
		isRingPrison = false;

		isCrossCatch = false;
		isCatchedByFather = false;
        isFatherCatchSuccess = false;

		isDie = false;
		isDeadFxSpawn = false;
		isDown = false;
		downType = 0;

		popedPlayer = null;
		isCanPopFollow = false;
		
		isPopedStart = false;
		isPopedFinish = false;
		isPopedUpFinish = false;
		isPopFollowFinish = false;
		isPopFollowUpFinish = false;

		isAirAttack = false;
		isReadyToSpawnSend = false;
		
		canControl = true;
		
		
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.angularVelocity = Vector3.zero;
		gameLogicObject.SendMessage("OnPlayerReSpawn",this);

		SyncStat();
	}

    [RPC]
    void OnPopedUpFinish()
    {
        isPopedUpFinish = true;
    }

    [RPC]
    void OnPopedFinish()
    {
        isPopedFinish = true;
    }

    [RPC]
    void OnPopFollowUpFinish()
    {
        isPopFollowUpFinish = true;
    }

    [RPC]
    void OnPopFollowFinish()
    {
        isPopFollowFinish = true;
    }
	
	[RPC]
	void OnAirAttack()
	{
		// The timestamp starts the 0.3 s limit that Update checks on the owner.
		airAttackTimeStamp = Time.time;
		isAirAttack = true;
	}
	
	[RPC]
	void OnUnAirAttack()
	{
		isAirAttack = false;
	}
	#endregion
	
	#region /////////////////////////FUNCs/////////////////////////////
    
	/// <summary>
	/// Diagonal input is limited to length 1, so (1,1) becomes about (0.707,0.707) and is mapped
	/// through the camera-yaw basis. Without ownership or control the direction is zero, but
	/// msg_speed still takes the larger raw axis.
	/// </summary>
	public void DoMoveInput(float h, float v)
	{
		
		if (photonView.isMine && canControl)
		{
			
		        Vector2 input_movement = new Vector2(h, v);
		        if (input_movement.magnitude > 1)
		        {
		            input_movement.Normalize();
		        }
		        movementDirection = input_movement.x * screenMovementRight + input_movement.y * screenMovementForward;
		}
		else
		{
			movementDirection = Vector3.zero;
		}
		if (Mathf.Abs(h) > Mathf.Abs(v))
		{
			msg_speed =  Mathf.Abs(h);
		}
		else
		{
			msg_speed = Mathf.Abs(v);
		}
	}
	
	public void DoJump()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnJump",PhotonTargets.All);
		}
	}
	
	public void DoRoll()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnRoll",PhotonTargets.All);
		}
	}

	public void DoAttackL()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnAttack",PhotonTargets.All,1);
		}
	}
	
	public void DoAttackH()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnAttack",PhotonTargets.All,2);
		}
	}
	
	/// <summary>
	/// Upper bound checked here; IsSkillReady also rejects negative indices.
	/// </summary>
	public void DoSpecial(int index)
	{
		if (photonView.isMine && canControl)
		{
			if (index >= list_specialFx.Length)
			{
				return;
			}
			
			if (IsSkillReady(index))
			{
				photonView.RPC("OnSpecial",PhotonTargets.All, index);
			}
			else
			{
				
			}
		}
	}

	/// <summary>
	/// Ready when the cooldown has elapsed since the last cast and the current MP covers the cost.
	/// </summary>
	public bool IsSkillReady(int index)
	{
		if (index < 0 || index >= list_specialFx.Length)
		{
		    return false;
		}
		BaseSkill skillInfo = list_specialFx[index].fxObject.GetComponent<BaseSkill>();
		if ((Time.time - list_skillTimeStamp[index] >= skillInfo.cooldown) && Mp >= skillInfo.useMp)
		{
		    return true;
		}
		return false;
	}

	public void DoCharge()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnAttackCharge",PhotonTargets.All);
		}
	}
	
	public void DoReleaseCharge()
	{
		if ( photonView.isMine && canControl)
		{
			photonView.RPC("OnAttackRelease",PhotonTargets.All);
		}
	}
	
    /// <summary>
    /// Only the owner deals damage. A target on the same team, other than this view, is skipped,
    /// and the double-damage flag doubles the amount before the RPC goes to the target's view.
    /// </summary>
    public void DoDamage(PhotonView in_targetView, float damage, Vector3 in_attackForce, int _downType = 0)
	{
		if ( photonView.isMine )
		{
            if (in_targetView != photonView && IsSameTeam(in_targetView.GetComponent<PlayerControl>()))
            {
                //Can't hit themself
                return;
            }
            if (isDoubleDamage)
            {
                damage *= 2f;
            }


            in_targetView.RPC("OnDamage", PhotonTargets.All, this, damage, in_attackForce, _downType);

			
		}
	}
    public void DoSetArmor(PlayerArmor pa)
    {
            photonView.RPC("OnSetArmor", PhotonTargets.All, pa);
    }
	/// <summary>
	/// Clamps before broadcasting. The dealer is passed along so a kill can be credited.
	/// </summary>
	public void DoSetHp(PlayerControl dealer, float newHp)
	{
		newHp = Mathf.Clamp(newHp,0f,MaxHp);
		photonView.RPC("OnSetHp",PhotonTargets.All,dealer,newHp);
	}
	
	public void DoSetMp(PlayerControl dealer, float newMp)
	{
		newMp = Mathf.Clamp(newMp,0f,MaxMp);
		photonView.RPC("OnSetMp",PhotonTargets.All,newMp);
	}
	 
	public void DoRingPrison()
	{
		if (photonView.isMine)
		{
			photonView.RPC("OnRingPrison",PhotonTargets.All);
		}
	}
	
    public void DoCrossCatch()
    {
		if (photonView.isMine)
		{
            photonView.RPC("OnCrossCatch",PhotonTargets.All);
		}
        
    }

    public void DoFatherCatch(PlayerControl catchedPlayer)
    {
        if (photonView.isMine)
        {
            Vector3 dirDiff = (catchedPlayer.myTransform.position - myTransform.position).normalized;
            float angleDiff = AngleAroundAxis(myTransform.forward,dirDiff,Vector3.up);
            photonView.RPC("OnFatherCatch", PhotonTargets.All, angleDiff);
        }
    }

    /// <summary>
    /// The direction toward the thrower becomes the facing that every client applies in
    /// OnCatchedByFather.
    /// </summary>
    public void DoCatchedByFather(Transform thrower)
    {
		if (photonView.isMine)
		{
			Vector3 dirDiff = (thrower.position - myTransform.position).normalized;
			photonView.RPC("OnCatchedByFather", PhotonTargets.All, thrower,dirDiff);
		}
       
    }

    public void DoFatherThrowed(Vector3 force)
    {
		if (photonView.isMine)
		{
			photonView.RPC("OnFatherThrowed", PhotonTargets.All, force);
		}
    }

	public void DoUnPrison()
	{
		if (photonView.isMine)
		{
			photonView.RPC("OnUnPrison", PhotonTargets.All);
		}
	}
	
	public void DoUnCrossCatch()
    {
		if (photonView.isMine)
		{
			photonView.RPC("OnUnCrossCatch", PhotonTargets.All);
		}
    }
	
	/// <summary>
	/// Reactivates the object and broadcasts the reset, then moves the owner to a spawn point.
	/// Remote copies follow through the synced position.
	/// </summary>
	public void DoReSpawn()
	{
		if ( photonView.isMine )
		{
			gameObject.SetActive(true);
			photonView.RPC("OnReSpawn",PhotonTargets.All);
			myTransform.position = SpawnPointManager.GetSpawnPoint().position ;
			
		}
	}

	public void DoFreezePlayer()
	{
		if ( photonView.isMine )
		{
			photonView.RPC("OnFreezePlayer",PhotonTargets.All);
		}
	}
	
	public void DoDoubleDamage()
	{
		if (photonView.isMine)
		{
			photonView.RPC("OnDoubleDamage",PhotonTargets.All,true);
		}
	}
	public void DoUnDoubleDamage()
	{
		if (photonView.isMine)
		{
			photonView.RPC("OnDoubleDamage",PhotonTargets.All,false);
		}
	}
	#endregion 
	
	
	/// <summary>
	/// A team of -1 is never the same team as anyone. p must not be null.
	/// </summary>
	public bool IsSameTeam(PlayerControl p )
	{
		if ( team != p.team || team == -1 )
		{
			return false;
		}
		return true;
        
	}

    #endregion
}
