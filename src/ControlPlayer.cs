/*
 * Drives a 2D side-view player character. Each frame it reads keyboard keys, and it also handles
 * joystick events; both turn input into direction flags, a horizontal speed target and jump or
 * fire requests. Update then adds gravity and damping and moves the character through the
 * character controller. The direction flags (isLeft, isRigh, isUp, isDown, isLie, isLan) and
 * onWater are shared by the input handlers, Fire and SetMoveBullet, so flags set earlier in a
 * frame decide the animation and the bullet direction. Trigger events from the controller branch
 * on the level number read in Start to start spawns, move the camera or kill the player. PlayerDie
 * sets the shared GameContext death flag and plays a short hop; a delay coroutine then removes a
 * life and destroys the object, and on level 3 a respawn point on visible ground is chosen first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlPlayer : MonoBehaviour
{
	//bullet
	public Transform posBullet;


	/// <summary>
	/// Held true while the S key is down (set in MoveByKeyboard). Every movement handler and the
	/// no-input branch of Update call Fire while it is true, and Fire limits how often shots
	/// actually leave.
	/// </summary>
	public bool isFire = false;
	/// <summary>
	/// Target horizontal direction: -1, 0 or 1 in the input handlers, and localScale.x in
	/// PlayerDie. Update multiplies it by runSpeed and eases _velocity.x toward the product.
	/// </summary>
	[HideInInspector]
	private float normalizedHorizontalSpeed = 0;


	private Prime31.CharacterController2D _controller;
	private Animator _animator;
	/// <summary>
	/// Working velocity. Update adds gravity and horizontal easing, passes it scaled by deltaTime
	/// to move, then replaces it with the controller's resulting velocity so collisions feed into
	/// the next frame.
	/// </summary>
	private Vector3 _velocity;

	/// <summary>
	/// Gates the plain run animation in MoveByKeyboard; toggled by the public StartAnimation and
	/// EndAnimation methods.
	/// </summary>
	bool isEndAnimation = true;
	private bool isDown = false;
	private bool isUp = false; 
	private bool  isLeft = false;
	/// <summary>
	/// Set by pressing down on dry ground. While it is true, Jump drops through one-way platforms
	/// instead of jumping.
	/// </summary>
	private bool isLie = false;
	/// <summary>
	/// Set by pressing down on water. It blocks keyboard left/right, and in onTriggerEnterEvent it
	/// spares the player from two of the three lethal tags.
	/// </summary>
	private bool isLan = false;
	/// <summary>
	/// Set while the A key is held off water. Update calls Jump every frame while it is true, so
	/// holding A jumps again on each landing until DisableJump clears it.
	/// </summary>
	[HideInInspector]
	public bool needJump = false;
	/// <summary>
	/// Set by Jump on a grounded jump and cleared by DisableJump or by entering water. While true,
	/// the ground animations in the move handlers are skipped and Update replays the airborne
	/// animation.
	/// </summary>
	[HideInInspector]
	public bool isJump = false;
	[HideInInspector]
	public bool isRigh = false;
	private Rigidbody2D myRigid;
	public Transform posBulletS;
	/// <summary>
	/// Fire takes one spread bullet from the pool per entry and places it at that transform's
	/// position and rotation.
	/// </summary>
	public Transform[] arrPostBulletS;
	bool onWater = false;
	/// <summary>
	/// Update linecasts from the player to this point against layerBoudary; any hit zeroes the
	/// horizontal speed and clears canMove.
	/// </summary>
	public Transform checkWall;
	public LayerMask layerBoudary;
	GamePlayControl gpc = null;
	RaycastHit2D hit;
	/// <summary>
	/// True whenever the controller is not grounded. The first grounded Update after that plays the
	/// landing sound, and SetMoveBullet uses the flag to pick aimed air shots.
	/// </summary>
	bool jumping = false;
	//con so trong luc su dung de trong ham update
	public float gravity = -25f;

	//con so de dieu khien toc do nhan vat di chuyen va nhay
	public float runSpeed = 2f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	/// <summary>
	/// Used as h in vy = sqrt(2·h·-gravity); with 3 and -25 that gives sqrt(150) ≈ 12.25. PlayerDie
	/// and JumpToEndGame overwrite it with 0.3 and 1.
	/// </summary>
	public float jumpHeight = 3f; 
	bool isFacingRight = true;
	/// <summary>
	/// Starts true. While it is true, only the first of the three lethal tags kills in the trigger
	/// check, and falling stones on level 3 never kill.
	/// </summary>
	public bool isImmortal = true;


	ObjecPooling op;

	SetTweenAlpha sta;

	//check level
	int curLevel;

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened player.
	/// </summary>
	public static ControlPlayer Instance;



	/// <summary>
	/// Camera orthographic size read in Start; PlayerDie uses it as the half-height of the view for
	/// its fallback raycasts.
	/// </summary>
	float sizeCam;
	/// <summary>
	/// Written by Update's wall linecast. The joystick handlers set a horizontal speed only when it
	/// is true, using the value from the latest Update.
	/// </summary>
	bool canMove;

	//fire
	float nextFire;
	//bullet spawed
	GameObject objBullSpawed;
	/// <summary>
	/// Set when Jump drops through a one-way platform; it suppresses Update's airborne animation
	/// replay until DisableJump clears it.
	/// </summary>
	bool isIrgnoreOneway = false;
	Bullet _bullScript;

	public LayerMask layerGround;
	RaycastHit2D[] _hit2;
	RaycastHit2D _hit;
	/// <summary>
	/// Muzzle position captured before the first L bullet, so the delayed second bullet starts from
	/// the same point even if the player has moved.
	/// </summary>
	Vector3 posSpawL2;
	/// <summary>
	/// Must be true for Update's grounded death branch to play the death animation; it is cleared
	/// once that animation starts.
	/// </summary>
	bool isEndAnimDie;
	/// <summary>
	/// Caches the components used every frame and hooks the controller's collision and trigger
	/// events. It runs before Start, which is where GameManager and other singletons are read.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		_animator = GetComponent<Animator>();
		_controller = GetComponent<Prime31.CharacterController2D>();
		myRigid = GetComponent<Rigidbody2D> ();
		sta = GetComponent<SetTweenAlpha> ();

		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
	}
	/// <summary>
	/// Respawn ground position found by PlayerDie on level 3; a zero x and y is treated as nothing
	/// found.
	/// </summary>
	Vector3 posSpawPlayer;
	// Use this for initialization
	void Start ()
	{
		// Start reads singletons, so GameManager.Instance and GamePlayControl.Instance must
		// already exist before this object's first frame.
		sizeCam = Camera.main.orthographicSize;
		curLevel = GameManager.Instance.curLevel;

		op=GameManager.Instance.objectPooling;
		gpc = GamePlayControl.Instance;

		// Animations throughout are played by the hash of a state name produced by
		// EncryptManager.decode.
		_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("eB0nAA==")));

		//set player bat tu
		sta.SetImortalPlayer (2);
	}

	void OnDrawGizmos ()
	{
		
	}

	/// <summary>
	/// Waits one second, then turns the controller's one-way ignore flag back off and stops a
	/// coroutine by its decoded name.
	/// </summary>
	IEnumerator DelayOneWay ()
	{
		yield return new WaitForSeconds (1.0f);
		_controller.ignoreOneWayPlatformsThisFrame = false;
		StopCoroutine (EncryptManager.getInstance ().decode ("dg0mER4ZXA0dER4="));
	}
	/// <summary>
	/// Sets isImmortal, then plays the same animation after 0.5 s and again 2 s later; it does not
	/// clear isImmortal itself.
	/// </summary>
	IEnumerator PlayerImmortal ()
	{
		isImmortal = true;
		yield return new WaitForSeconds (0.5f);
		_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("cAk+BBI=")));
		yield return new WaitForSeconds (2f);
		_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("cAk+BBI=")));
	}
	void onControllerCollider (RaycastHit2D hit)
	{
	}

	/// <summary>
	/// Level-specific tags are handled first, chosen by the curLevel read in Start; the lethal-tag
	/// check at the end runs on every level. Several tags increment static GameContext counters, so
	/// the Nth trigger box of a type met in a level picks the Nth outcome, and most boxes are
	/// destroyed after use.
	/// </summary>
	void onTriggerEnterEvent (Collider2D col)
	{
		if (curLevel == 1) {

			// This water check is a separate if, so a water contact also runs through the else-if
			// chain below without matching any of it.
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("ZQk+FRU=")) {
				// Entering water cancels all jump state, so Jump, Update and the move handlers
				// switch to their water branches.
				onWater = true;
				jumping = false;
				isJump = false;
				needJump = false;

				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
			}

			//neu cham vao vat can
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cQAvEwwRQAc/HgM=")) {
				// The player is also nudged 0.1 toward the facing side and 0.4 up; for example,
				// facing right at (2.0, 1.0) it ends at (2.1, 1.4).
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJewwmFQ==")));
				if (isFacingRight) {
					transform.position = new Vector3 (transform.position.x + 0.1f, transform.position.y + 0.4f, transform.position.z);
				} else {
					transform.position = new Vector3 (transform.position.x - 0.1f, transform.position.y + 0.4f, transform.position.z);
				}

			//check bridge
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cBojFwMz")) {
				Bridge br = col.gameObject.GetComponent<Bridge> ();
				StartCoroutine (br.BrigdeDestroy ());
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0c5XA1qFQk7")) {
				gpc.SpawEnemBaloRight (1);
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0czXAVqHAg5Qg==")) {
				// The first box sets spawn point 1. The second sets point 2 when the player is
				// below y = 0.5 and point 1 otherwise. The third sets point 1, and the fourth only
				// stops left-side looping. Every box turns right-side looping on.
				GameContext.countTriggerBoxEnemyLoop++;

				if (GameContext.countTriggerBoxEnemyLoop == 1) {
					gpc.numberPosRight = 1;
				} else if (GameContext.countTriggerBoxEnemyLoop == 2) {
					if (transform.position.y < 0.5f) {
						gpc.numberPosRight = 2;
					} else {
						gpc.numberPosRight = 1;
					}
				} else if (GameContext.countTriggerBoxEnemyLoop == 3) {
					gpc.numberPosRight = 1;
				} else if (GameContext.countTriggerBoxEnemyLoop == 4) {
					if (gpc.isSpawEnmLoopLeft) {
						gpc.isSpawEnmLoopLeft = false;
					}
				}
				gpc.isSpawEnmLoopRight = true;
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0c/Rg0nUBc5RQ04")) {
				GameContext.countTriggerBoxItemPower++;
				// The first box spawns an R power item and the second an S. The third spawns both
				// R and L, the L at index 1. From the fourth on nothing spawns, but the box is
				// still destroyed.
				if (GameContext.countTriggerBoxItemPower == 1) {
					gpc.SpawItemPowerBullet (GameContext.BULLET_R, 0);
				} else if (GameContext.countTriggerBoxItemPower == 2) {
					gpc.SpawItemPowerBullet (GameContext.BULLET_S, 0);
				} else if (GameContext.countTriggerBoxItemPower == 3) {
					gpc.SpawItemPowerBullet (GameContext.BULLET_R, 0);
					gpc.SpawItemPowerBullet (GameContext.BULLET_L, 1);
				}
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRwlAEclQgk9UAI4V0gmHwgm")) {
				gpc.isSpawEnmLoopRight = false;
				gpc.isSpawEnmLoopLeft = false;
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cQAvEwx2UAc5Aw==")) {
				GameManager.Instance.sfp.MoveCamera ();
				// Blocks joystick steering and stops horizontal motion while the camera moves;
				// keyboard input does not read this flag.
				isDisableJoystick = true;
				normalizedHorizontalSpeed = 0f;
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cQcnAAszRg1qHAIgVwQ=")) {
				print (EncryptManager.getInstance ().decode ("UQcnAAszRg1qHAIgVwRmUAkzShxqHAIgVwRqHggh"));
				// Stops every coroutine on this behaviour, including a pending delayDie or L
				// burst.
				StopAllCoroutines ();
			}
		} else if (curLevel == 3) {
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRwlHgIbXR4v")) {
				// Parenting to this object makes the player move with it; onTriggerExitEvent
				// clears the parent for the same tag.
				transform.parent = col.gameObject.transform;
			}

			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRwlHgIQUwQmNAghXA==")) {
				bool check = col.gameObject.GetComponent <StoneFallingDown> ().isFallingDown;
				// A stone kills only while its isFallingDown is true, and never while the player
				// is immortal or already dead.
				if (check && !isImmortal && !GameContext.playerDie) {
					PlayerDie ();
				}
			}
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0c5XA1qFQk7")) {
				GameContext.countTriggerBoxSpawOneEnm++;
				// The third box of this type spawns with argument 2; every other one uses 4.
				if (GameContext.countTriggerBoxSpawOneEnm == 3) {
					gpc.SpawOneEnemy (2, true);
				} else {
					gpc.SpawOneEnemy (4, true);
				}

				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0czXAVqHAg5QkgmFQEiEhojFw8i")) {
				gpc.isSpawEnmLoopLeftRight = true;
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRwlAEclQgk9UAI4V0gmHwgm")) {
				gpc.isSpawEnmLoopLeftRight = false;
				gpc.isSpawEnmFollowPos = false;
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0czXAVqFgg6Xgc9UBc5QQ==")) {
				// Each box of this type moves the follow spawn point: the 1st to (-4.6, 36), the
				// 2nd to (4.38, 43) and the 3rd to (4.38, 45). Later boxes keep the last point but
				// still enable following, and the box is not destroyed here.
				GameContext.countTriggerBoxEnemyLoopFollowPos++;

				gpc.isSpawEnmFollowPos = true;
				if (GameContext.countTriggerBoxEnemyLoopFollowPos == 1) {
					gpc.posSpawEnem = new Vector3 (-4.6f, 36f, 0f);
				} else if (GameContext.countTriggerBoxEnemyLoopFollowPos == 2) {
					gpc.posSpawEnem = new Vector3 (4.38f, 43f, 0f);
				} else if (GameContext.countTriggerBoxEnemyLoopFollowPos == 3) {
					gpc.posSpawEnem = new Vector3 (4.38f, 45f, 0f);
				}

			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cQAvEwx2UAc5Aw==")) {
				Camera.main.GetComponent <SmoothFollowPlayer> ().MoveCameraMap3 ();
				Destroy (col.gameObject);
			} else if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRgrB0c/Rg0nUBc5RQ04")) {
				GamePlayControlMap3.Instance.ActiveBulletPower ();
				Destroy (col.gameObject);
			}
		}
		//check player die, kiem tra va cham voi thanh bullet danh cho nhan vat: 
		if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cAcyNA4z") || col.gameObject.tag == EncryptManager.getInstance ().decode ("cB0mHAIidwYvHR4=") || col.gameObject.tag == EncryptManager.getInstance ().decode ("dwYvHR4=")) {
			// An already dead player ignores further hits. Otherwise a hit kills unless isImmortal
			// or isLan is true, and the first of the three tags kills even then. For example, an
			// immortal player touching the second tag survives, but touching the first tag dies.
			if (!GameContext.playerDie) {
				
				if (!isImmortal && !isLan) {
				
					PlayerDie ();
				} else {
					if (col.gameObject.tag == EncryptManager.getInstance ().decode ("cAcyNA4z")) {
						PlayerDie ();
					}
				}
			}
		}
				
	}

	/// <summary>
	/// Undoes what onTriggerEnterEvent set for water and for the carrying object; no other tag is
	/// handled on exit.
	/// </summary>
	void onTriggerExitEvent (Collider2D col)
	{
		if (curLevel == 1) {
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("ZQk+FRU=")) {
				onWater = false;
			}
		} else if (curLevel == 3) {
			if (col.gameObject.tag == EncryptManager.getInstance ().decode ("YRwlHgIbXR4v")) {
				transform.parent = null;
			}
		}
	}
	/// <summary>
	/// Order matters here. Keyboard input runs first, then the wall check can override its
	/// horizontal speed, then animations and jumps are chosen, and only then is velocity integrated
	/// and applied.
	/// </summary>
	void Update ()
	{
		MoveByKeyboard ();
		if (!GameContext.gameWin) {
			// Skipped after a win, so canMove keeps its last value from then on.
			hit = Physics2D.Linecast (transform.position, checkWall.position, layerBoudary);
			if (hit && hit.collider != null) {
				// Zeroed after MoveByKeyboard has set it, so pressing a key toward a wall produces
				// no horizontal motion this frame.
				normalizedHorizontalSpeed = 0;
				canMove = false;
			} else {
				canMove = true;
			}
		}


		if (_controller.isGrounded) {
			// Grounded frames reset the vertical speed so gravity does not build up while
			// standing.
			_velocity.y = 0;

			if (jumping) {
				jumping = false;
				SoundManager.current.PlaySound (SoundManager.current.clipPlayerOnGround);
			}
		} else {
			jumping = true;
			if (isJump) {
				if (!GameContext.playerDie && !isIrgnoreOneway) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("eB0nAA==")));
				
				}
			}
		}

		// No-input branch: it runs only when no direction flag is set and the level is not
		// complete. On the ground it stops horizontal motion and picks the water, death or
		// dry-ground animation; in the air it only keeps firing.
		if (!isUp && !isDown && !isLie && !GameContext.isCompleteLevel && !isRigh && !isLeft) {
			if (_controller.isGrounded) {
				normalizedHorizontalSpeed = 0f;
				if (onWater) {
					if (!GameContext.playerDie) {
						if (isFire) {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxov")));
							Fire ();
						} else {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
						}
					} else {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("dgEvLws/Vw==")));
						isEndAnimDie = false;
					}
				} else if (GameContext.playerDie && isEndAnimDie) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("dgEvLws/Vw==")));
					isEndAnimDie = false;
				} else if (!GameContext.playerDie) {
					if (isFire) {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJdAE4FQ==")));
					} else {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJewwmFQ==")));
					}
				}
			} else {
				if (isFire) {
					Fire ();
				}
			}
		}
		//jump tren bo
		if (needJump && !onWater && !GameContext.isCompleteLevel && !GameContext.playerDie) {
			// Jump itself acts only when grounded, so calling it every frame while needJump holds
			// makes the player jump again on landing.
			Jump ();
		}
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// Example: groundDamping 20 at deltaTime 0.016 gives t = 0.32, so from rest toward 1 ×
		// runSpeed 2 the first frame reaches 0.64.
		_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		_velocity.y += gravity * Time.deltaTime;
		_controller.move (_velocity * Time.deltaTime);

		_velocity = _controller.velocity;

	}

	/// <summary>
	/// Shots are rate-limited: a shot at Time.time 10.0 with fireRatePlayer 0.25 blocks further
	/// shots until after 10.25. The S flag wins over L, and L wins over M, F and the default R, so
	/// each call fires one kind only.
	/// </summary>
	void Fire ()
	{
		if (Time.time > nextFire && !GameContext.playerDie && !GameContext.gameWin) {
			if (!GameContext.isBulletS) {
				if (!GameContext.isBulletL) {
					if (GameContext.isBulletM) {
						objBullSpawed = op.GetPooledBullet (GameContext.BULLET_M);
						SoundManager.current.PlaySound (SoundManager.current.clipPlayerFire);
					} else if (GameContext.isBulletF) {
						objBullSpawed = op.GetPooledBullet (GameContext.BULLET_F);
						SoundManager.current.PlaySound (SoundManager.current.clipPlayerFireBulletL);
					} else {
						objBullSpawed = op.GetPooledBullet (GameContext.BULLET_R);
						SoundManager.current.PlaySound (SoundManager.current.clipPlayerFire);
					}
					SetMoveBullet (objBullSpawed);
				} else {
					
					SoundManager.current.PlaySound (SoundManager.current.clipPlayerFireBulletL);
					if (GameContext.isBulletR) {
						// The L fire rate depends on the R flag: 0.25 with it and 0.4 without. It
						// is stored in GameContext before nextFire is computed below.
						GameContext.fireRatePlayer = 0.25f;
					} else {
						GameContext.fireRatePlayer = 0.4f;
					}
					// Starts a coroutine by its decoded name; a coroutine started by name can be
					// stopped by the same name.
					StartCoroutine (EncryptManager.getInstance ().decode ("YRgrByUjXgQvBCs="));
				}
			} else {
				
				SoundManager.current.PlaySound (SoundManager.current.clipPlayerFireBulletS);
				GameObject bulletSpaw;
				// Each spread bullet keeps its array transform's position and rotation, because
				// SetMoveBullet does not reposition bullets while the S flag is on.
				for (int j = 0; j < arrPostBulletS.Length; j++) {
					bulletSpaw = op.GetPooledBullet (GameContext.BULLET_M);
					bulletSpaw.transform.position = arrPostBulletS [j].position;
					bulletSpaw.transform.rotation = arrPostBulletS [j].rotation;
					SetMoveBullet (bulletSpaw);
				}
			}
			nextFire = Time.time + GameContext.fireRatePlayer;
		}
	}
	//jump
	public void Jump ()
	{
		// Does nothing on water or after level completion. When grounded and not lying, it
		// launches with vy = sqrt(2·jumpHeight·-gravity) and lowers runSpeed to 1.5 until a
		// grounded move handler restores 2. When lying, it drops through one-way platforms
		// instead. In the air it only fires.
		if (!onWater && !GameContext.isCompleteLevel) {
			if (_controller.isGrounded) {
				isJump = true;
				if (!isLie) {
					runSpeed = 1.5f;
					_velocity.y = Mathf.Sqrt (2f * jumpHeight * -gravity);
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("eB0nAA==")));
					isLan = false;
				} else {
					//jump with one way
					_controller.ignoreOneWayPlatformsThisFrame = true;
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("ew8kHxUzfQYvJwYv")));
					isIrgnoreOneway = true;
				}
			} else {
				if (isFire) {
					Fire ();
				}
			}
		}
	}
		
	/// <summary>
	/// Called when A is released; clearing needJump stops Update's repeated Jump calls.
	/// </summary>
	public void DisableJump ()
	{
		isJump = false;
		needJump = false;
		isIrgnoreOneway = false;
	}

	/// <summary>
	/// Picks the bullet's move vector from the current flags. On water, shots go up or
	/// horizontally. Airborne shots can aim diagonally, with a 1.2 vertical part against 1
	/// horizontal. Ground shots go up or horizontally. Horizontal shots follow facing through the
	/// sign of localScale.x, applied either to speed or to the vector.
	/// </summary>
	void SetMoveBullet (GameObject bullet)
	{
		// A null bullet, when the pool returns none, is ignored.
		if (bullet == null) {
			return;
		}
		bullet.SetActive (true);

		// Fire has already placed spread bullets on their own points, so only single shots are
		// moved to the muzzle.
		if (!GameContext.isBulletS) {
			bullet.transform.position = posBullet.position;
			bullet.transform.rotation = posBullet.rotation;
		}

		_bullScript = bullet.GetComponent<Bullet> ();
		if (onWater) {
			if (isUp) {
				if (!GameContext.isBulletL) {
					_bullScript.vectorMove = Vector2.up;
				} else {
					_bullScript.speed = _bullScript.speed * transform.localScale.x;
					_bullScript.vectorMove = Vector2.right;
				}
			} else {
				_bullScript.speed = _bullScript.speed * transform.localScale.x;
				_bullScript.vectorMove = Vector2.right;
			}
		} else if (jumping) {
			if (isDown) {
				if (isLeft) {
					_bullScript.vectorMove = new Vector2 (-1, -1.2f);
				}else  if (isRigh) {
					_bullScript.vectorMove = new Vector2 (1, -1.2f);
				}else if(!isLeft&&!isRigh){
					_bullScript.vectorMove = Vector2.down;
				}
			} else if (isUp) {
				if (isRigh) {
					_bullScript.vectorMove = new Vector2 (1, 1.2f);
				}else if (isLeft) {
					_bullScript.vectorMove = new Vector2 (-1, 1.2f);
				}else if(!isRigh&&!isLeft){
					_bullScript.vectorMove = Vector2.up;
				}
			} else {
				_bullScript.speed = _bullScript.speed * transform.localScale.x;
				_bullScript.vectorMove = Vector2.right;
			}
		} else {
			if (isUp) {
				if (_bullScript.speed < 0) {
					_bullScript.vectorMove = Vector2.down;
				} else {
					_bullScript.vectorMove = Vector2.up;
				}
			} else {
				_bullScript.vectorMove = Vector2.right * transform.localScale.x;
			}
		}
	}
	/// <summary>
	/// Fires two L bullets 0.08 s apart from the same captured muzzle point, then stops a coroutine
	/// by its decoded name.
	/// </summary>
	IEnumerator SpawBulletL ()
	{
		//get bullet
		GameObject objBull = op.GetPooledBullet (GameContext.BULLET_L);

		posSpawL2 = posBullet.transform.position;

		objBull.transform.position = posBullet.position;
		objBull.transform.rotation = posBullet.rotation;
		objBull.SetActive (true);
		SetMoveBulletL (objBull);

		yield return new WaitForSeconds (0.08f);

		GameObject objBull2 = op.GetPooledBullet (GameContext.BULLET_L);

		objBull2.transform.position = posSpawL2;
		objBull2.transform.rotation = posBullet.rotation;
		objBull2.SetActive (true);
		SetMoveBulletL (objBull2);

		StopCoroutine (EncryptManager.getInstance ().decode ("YRgrByUjXgQvBCs="));

	}

	/// <summary>
	/// Every case sets vectorMove to right. The cases differ only in rotation (±50 or 90 degrees)
	/// and in the speed sign, which is first multiplied by localScale.x, so a left-facing player
	/// (scale -1) gets a negative speed.
	/// </summary>
	void SetMoveBulletL (GameObject bull)
	{
		Bullet bulletScript = bull.GetComponent<Bullet> ();
		bulletScript.speed = bulletScript.speed * transform.localScale.x;
		if (isUp) {
			if (isRigh && !isLeft) {
				bull.transform.rotation = Quaternion.Euler (0, 0, 50);
				bulletScript.vectorMove = Vector2.right;
			} else if (isLeft && !isRigh) {
				bull.transform.rotation = Quaternion.Euler (0, 0, -50);
				bulletScript.vectorMove = Vector2.right;
			} else {
				// Straight up forces a positive speed so that facing does not change it.
				if (bulletScript.speed < 0) {
					bulletScript.speed = bulletScript.speed * -1;
				}
				bull.transform.rotation = Quaternion.Euler (0, 0, 90);
				bulletScript.vectorMove = Vector2.right;
			}
		} else if (isDown) {
			if (isRigh && !isLeft) {
				bull.transform.rotation = Quaternion.Euler (0, 0, -50);
				bulletScript.vectorMove = Vector2.right;
			} else if (isLeft && !isRigh) {
				bull.transform.rotation = Quaternion.Euler (0, 0, 50);
				bulletScript.vectorMove = Vector2.right;
			} else {
				bulletScript.vectorMove = Vector2.right;
			}
		} else {
			bulletScript.vectorMove = Vector2.right;
		}
	}

	public void StartAnimation ()
	{
		isEndAnimation = false;
	}
	public void EndAnimation ()
	{
		isEndAnimation = true;
	}

	/// <summary>
	/// Acts only on the ground: it plays the same animation as Update's grounded no-fire branch and
	/// stops firing. Airborne calls change nothing.
	/// </summary>
	public void SetPlayerIdle ()
	{
		if (_controller.isGrounded) {
			_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJewwmFQ==")));
			isFire = false;
		}
	}

	/// <summary>
	/// Ignored after a win or level completion. It does not check playerDie itself; the trigger
	/// handler checks it before calling.
	/// </summary>
	public void PlayerDie ()
	{
		if (!GameContext.gameWin) {
			if (!GameContext.isCompleteLevel) {
				GameContext.playerDie = true;
				GameContext.isReady = false;

				SoundManager.current.PlaySound (SoundManager.current.clipPlayerDie);

				GameManager.Instance.DisableJoystick ();
				// Death hop: with jumpHeight 0.3 and gravity -25, vy = sqrt(15) ≈ 3.87, and the
				// horizontal speed takes localScale.x, so the body drifts toward its facing side.
				jumpHeight = 0.3f;
				_velocity.y = Mathf.Sqrt (2f * jumpHeight * -gravity);
				normalizedHorizontalSpeed = transform.localScale.x;
				_controller.move (_velocity * Time.deltaTime);
				StartCoroutine (delayDie ());

				// Level 3 also stores a respawn point in GameManager. The first choice is a ground
				// object within 3 units whose y lies between camera y − 2.5 and camera y + 2.2,
				// skipping the carrying-object tag. Failing that, a vertical ray is cast up the
				// whole view at the player's x; failing that, rays are cast at x = 1.6, 2.6 … 9.6.
				if (GameContext.currentLevel == 3) {
					_hit2 = Physics2D.CircleCastAll (transform.position, 3f, Vector2.up, 0.1f, layerGround);
					foreach (RaycastHit2D hit in _hit2) {
						GameObject objHit = hit.collider.gameObject;
						Vector3 posObjHit = objHit.transform.position;
						float valueCamYL = Camera.main.transform.position.y - 2.5f;
						float valueCamYU = Camera.main.transform.position.y + 2.2f;


						if (posObjHit.y > valueCamYL && posObjHit.y < valueCamYU && objHit.gameObject.tag != EncryptManager.getInstance ().decode ("YRwlHgIbXR4v")) {
							posSpawPlayer = posObjHit;
							break;
						}
					}
					// Zero x and y mean the circle cast found nothing usable. If every fallback
					// also misses, the point stays at zero and the respawn becomes (0, 1, 0).
					if (posSpawPlayer.y == 0 && posSpawPlayer.x == 0) {
						Vector3 curPosCam = Camera.main.transform.position;
						Vector3 posStartCast = new Vector3 (transform.position.x, curPosCam.y - sizeCam, 0);
						_hit = Physics2D.Raycast (posStartCast, Vector2.up, sizeCam * 2, layerGround);
						if (_hit.collider != null) {
							GameObject objHit = _hit.collider.gameObject;
							posSpawPlayer = objHit.transform.position;
						} else {
							for (int i = 0; i < 9; i++) {
								Vector3 posCastLeft = new Vector3 (i + 1.6f, curPosCam.y - sizeCam, 0);
								_hit = Physics2D.Raycast (posCastLeft, Vector2.up, sizeCam * 2, layerGround);
								if (_hit) {
									posSpawPlayer = _hit.collider.gameObject.transform.position;
									break;
								}
							}
						}
					}
					//check x pos
					if (posSpawPlayer.x < -3.5f) {
						// Points far out on either side are pulled inward, and every point is
						// raised by 1. Ground at (4.0, 10) gives a respawn at (3.8, 11, 0); at
						// (-4.0, 10) it gives (-3.5, 11, 0).
						GameManager.Instance.posPlayerBornMap3 = new Vector3 (posSpawPlayer.x + 0.5f, posSpawPlayer.y + 1, 0);
					} else if (posSpawPlayer.x > 3.5f) {
						GameManager.Instance.posPlayerBornMap3 = new Vector3 (posSpawPlayer.x - 0.2f, posSpawPlayer.y + 1, 0);
					} else {
						GameManager.Instance.posPlayerBornMap3 = new Vector3 (posSpawPlayer.x, posSpawPlayer.y + 1, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// After 0.5 s the controller and rigidbody are destroyed so the body stops. 1 s later a life
	/// is removed and the player object is destroyed, 1.5 s in all.
	/// </summary>
	IEnumerator delayDie ()
	{
		_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("dgEv")));
		yield return new WaitForSeconds (0.5f);
		normalizedHorizontalSpeed = 0f;
		Destroy (_controller);
		Destroy (myRigid);
		yield return new WaitForSeconds (1f);
		GameManager.Instance.MinusLife ();
		Destroy (gameObject);

	}
	/// <summary>
	/// Resets the scale to (1, 1, 1) if facing left, then walks right. The walk lasts only while
	/// GameContext.isCompleteLevel is true; otherwise Update's no-input branch zeroes the speed on
	/// the ground once the direction flags are cleared here.
	/// </summary>
	public void MoveToEndGame ()
	{
		if (transform.localScale.x < 0) {
			transform.localScale = Vector3.one;
		}
		normalizedHorizontalSpeed = 1f;
		if (_controller.isGrounded) {
			_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0k")));
		}
		isLeft = false;
		isRigh = false;
		isUp = false;
		isDown = false;
	}
	/// <summary>
	/// Setting isCompleteLevel first blocks further keyboard, joystick and Jump input. With
	/// jumpHeight 1, vy = sqrt(50) ≈ 7.07 while moving right at runSpeed 1.5.
	/// </summary>
	public void JumpToEndGame ()
	{
		GameContext.isCompleteLevel = true;
		runSpeed = 1.5f;
		jumpHeight = 1f;
		normalizedHorizontalSpeed = 1;
		_velocity.y = Mathf.Sqrt (2f * jumpHeight * -gravity); 
		_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("eB0nAA==")));
		_controller.move (_velocity * Time.deltaTime);
	}

	/// <summary>
	/// Joystick handler. It clears the other direction flags, faces left by making scale.x negative
	/// and sets speed only when canMove is true. On the ground it picks a water or run animation,
	/// skipped mid-jump, and restores runSpeed 2; in the air it only fires.
	/// </summary>
	void MoveLeft ()
	{
		isLeft = true;
		isRigh = false;
		isUp = false;
		isDown = false;
		if (onWater) {
			isLan = false;
		}
		isFacingRight = false;
		if (canMove) {
			normalizedHorizontalSpeed = -1;
		}
		if (transform.localScale.x > 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}


		if (_controller.isGrounded) {

			if (onWater) {
				if (isFire) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxov")));
					Fire ();
				} else {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
				}
			} else {
				if (!isJump) {
					if (isFire) {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0=")));
						Fire ();
					} else {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0k")));
					}
				}
			}


			runSpeed = 2;
		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	/// <summary>
	/// Mirror of MoveLeft, with positive scale.x and speed 1.
	/// </summary>
	void MoveRight ()
	{
		isRigh = true;
		isLeft = false;
		isUp = false;
		isDown = false;
		if (onWater) {
			isLan = false;
		}
		isFacingRight = true;
		if (canMove) {
			normalizedHorizontalSpeed = 1;
		}
		if (transform.localScale.x < 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		if (_controller.isGrounded) {
			if (onWater) {
				if (isFire) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxov")));
					Fire ();
				} else {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
				}
			} else {
				if (!isJump) {
					if (isFire) {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0=")));
						Fire ();
					} else {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0k")));
					}
				}
			}


			runSpeed = 2;

		} else {
			if (isFire) {
				Fire ();
			}
		}
	}


	/// <summary>
	/// Both side flags are cleared just above, so only the grounded test decides whether the player
	/// stops and plays the upward animation.
	/// </summary>
	void MoveUp ()
	{
		isUp = true;
		isDown = false;
		isRigh = false;
		isLeft = false;
		if (onWater) {
			isLan = false;
		}
		if (isLie) {
			isLie = false;
		}
		if (_controller.isGrounded && !isLeft && !isRigh) {
			normalizedHorizontalSpeed = 0;
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLxIm")));
				if (isFire) {
					Fire ();
				}
			} else {
				if (isFire && !isJump) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTgjQg==")));
					Fire ();
				} else {
					if (!isJump) {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJRxgVGQM6Vw==")));
					}
				}
			}
		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	/// <summary>
	/// On water it sets isLan and stops. On dry ground, unless mid-jump, it sets isLie so the next
	/// Jump drops through one-way platforms.
	/// </summary>
	void MoveDown ()
	{
		isDown = true;
		isUp = false;
		isRigh = false;
		isLeft = false;
		if (onWater) {
			_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
			isLan = true;
			normalizedHorizontalSpeed = 0;
		} else if (_controller.isGrounded && !isLeft && !isRigh) {
			normalizedHorizontalSpeed = 0;
			if (!isJump) {
				isLie = true;
				if (isFire) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("fgEv")));
					Fire ();
				} else {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("fgEvLw4yXg0=")));
				}
			}
		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	/// <summary>
	/// Diagonal handlers set a side flag and a vertical flag together; SetMoveBullet and
	/// SetMoveBulletL read that pair to aim diagonally.
	/// </summary>
	void MoveCornerLeftUp ()
	{
		isLeft = true;
		isUp = true;
		isDown = false;
		isRigh = false;
		if (onWater) {
			isLan = false;
		}
		if (canMove) {
			normalizedHorizontalSpeed = -1;
		}
		isFacingRight = false;
		if (transform.localScale.x > 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		if (_controller.isGrounded) {
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLwQ5QAYvAjg6Vw4+")));
				if (isFire) {
					Fire ();
				}
			} else { 
				if (!isJump) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTg1XRokFRUJXg0sBA==")));
					if (isFire) {
						Fire ();
					}
				}
			}


			runSpeed = 2;

		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	/// <summary>
	/// On the ground in water, the down-diagonal behaves like lying in water: isLan is set and the
	/// speed that canMove may have set is zeroed.
	/// </summary>
	void MoveCornerLeftDown ()
	{
		isLeft = true;
		isDown = true;
		isRigh = false;
		isUp = false;
		if (canMove) {
			normalizedHorizontalSpeed = -1;
		}
		if (isLie) {
			isLie = false;
		}
		isFacingRight = false;
		if (transform.localScale.x > 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		if (_controller.isGrounded) {
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
				isLan = true;
				normalizedHorizontalSpeed = 0;
			} else {
				if (!isJump) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0VEwgkXA04LwM5RQYVHAIwRg==")));
					if (isFire) {
						Fire ();
					}
				}
			}


			runSpeed = 2;

		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	void MoveCornerRightUp ()
	{
		isRigh = true;
		isUp = true;
		isLeft = false;
		isDown = false;
		if (onWater) {
			isLan = false;
		}
		isFacingRight = true;
		if (canMove) {
			normalizedHorizontalSpeed = 1;
		}
		if (transform.localScale.x < 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}

		if (_controller.isGrounded) {
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLwQ5QAYvAg==")));
				if (isFire) {
					Fire ();
				}
			} else {
				if (!isJump) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTg1XRokFRU=")));
					if (isFire) {
						Fire ();
					}
				}
			}


			runSpeed = 2;
		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	void MoveCornerRightDown ()
	{
		isRigh = true;
		isDown = true;
		isLeft = false;
		isUp = false;
		if (isLie) {
			isLie = false;
		}
		isFacingRight = true;
		if (canMove) {
			normalizedHorizontalSpeed = 1;
		}
		if (transform.localScale.x < 0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}

		if (_controller.isGrounded) {
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
				isLan = true;
				normalizedHorizontalSpeed = 0;
			} else {
				if (!isJump) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0VFAghXA==")));
					if (isFire) {
						Fire ();
					}
				}
			}


			runSpeed = 2;
		} else {
			if (isFire) {
				Fire ();
			}
		}
	}

	/// <summary>
	/// Subscribes to the static joystick events. Because a static event holds the handler, both
	/// OnDisable and OnDestroy unsubscribe; removing a handler that is not subscribed has no
	/// effect.
	/// </summary>
	void OnEnable ()
	{
		// listen to some events for illustration purposes
		EasyJoystick.On_JoystickTouchUp += On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}
	// Functions to be sure to unsubscribe the Events :
	// OnDisable and OnDestroy

	void OnDisable () 
	{
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	void OnDestroy () 
	{
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	void On_JoystickTouchUp (MovingJoystick move)
	{
	}
	/// <summary>
	/// Set by a level 1 camera trigger; only On_JoystickMove reads it.
	/// </summary>
	[HideInInspector]
	public bool isDisableJoystick = false;
	/// <summary>
	/// Maps the joystick angle to one of eight handlers: 0 is up, positive angles turn toward
	/// right, and ±180 is down. For example, 90 calls MoveRight and -45 calls MoveCornerLeftUp.
	/// Angles exactly on a border (25, 70, 115, 150 and their negatives) match no range and leave
	/// the state unchanged.
	/// </summary>
	void On_JoystickMove (MovingJoystick move)
	{
		if (!GameContext.playerDie) {
			if (!GameContext.isCompleteLevel) {
				if (!isDisableJoystick) {
					float angle = move.Axis2Angle (true);
					if (25 < angle && angle < 70) {
						MoveCornerRightUp ();
					}
					if (70 < angle && angle < 115) {
						MoveRight ();
					}
					if (115 < angle && angle < 150) {
						MoveCornerRightDown ();
					}
					if (150 < angle || angle < -150) {
						MoveDown ();
					}
					if (-150 < angle && angle < -115) {
						MoveCornerLeftDown ();
					}
					if (-115 < angle && angle < -70) {
						MoveLeft ();
					}
					if (-70 < angle && angle < -25) {
						MoveCornerLeftUp ();
					}
					if (-25 < angle && angle < 25) {
						MoveUp ();
					}


				}
			}
		}
	}

	/// <summary>
	/// Releasing the stick clears every direction and posture flag. On the ground it also stops and
	/// plays the water or dry-ground animation.
	/// </summary>
	void On_JoystickMoveEnd (MovingJoystick move)
	{
		if (isRigh) {
			isRigh = false;
		}
		if (isUp) {
			isUp = false;
		}
		if (isLeft) {
			isLeft = false;
		}
		if (isDown) {
			isDown = false;
		}
		if (isUp) {
			isUp = false;
		}
		if (isLan) {
			isLan = false;
		}
		if (isLie) {
			isLie = false;
		}
		if (_controller.isGrounded) {
			normalizedHorizontalSpeed = 0;
			if (onWater) {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
			} else {
				_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJewwmFQ==")));
			}
		}
	}

	public void SetPlayerImortal (float _time)
	{
		sta.SetImortalPlayer (_time);
	}

	/// <summary>
	/// Keyboard path, run at the start of each Update: S fires, the arrows set direction flags, A
	/// requests jumps, and key-up events clear them. Right wins over left and up over down when
	/// both are held, and left/right are ignored while isLan is true. Unlike the joystick path it
	/// ignores canMove and isDisableJoystick, though the wall check later in Update still zeroes
	/// speed.
	/// </summary>
	void MoveByKeyboard ()
	{
		// Holding S after level completion leaves isFire as it was; only releasing the key clears
		// it.
		if (Input.GetKey (KeyCode.S) && !GameContext.isCompleteLevel) {
			isFire = true;
		} else if (Input.GetKeyUp (KeyCode.S)) {
			isFire = false;
		}


		if ((Input.GetKey (KeyCode.RightArrow)) && !isLan) {
			if (!GameContext.isCompleteLevel) {
				isRigh = true;
				isFacingRight = true;

				normalizedHorizontalSpeed = 1;
				if (transform.localScale.x < 0) {
					transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				}
				if (_controller.isGrounded) {
					if (onWater) {
						if (isUp) {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLwQ5QAYvAg==")));
							if (isFire) {
								Fire ();
							}
						} else {
							if (isDown) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
							} else {
								if (isFire) {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxov")));
									Fire ();
								} else {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
								}
							}
						}
					} else {
						if (isUp) {
							if (!isJump) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTg1XRokFRU=")));
								if (isFire) {
									Fire ();
								}
							}
						} else if (isDown) {
							if (!isJump) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0VFAghXA==")));
								if (isFire) {
									Fire ();
								}
							}
						} else {
							if (!isJump) {
								if (isFire) {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0=")));
									Fire ();
								} else {
									// The plain run animation starts only when isEndAnimation is
									// true.
									if (isEndAnimation) {
										_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0k")));
									}	
								}
							}
						}
					}


					runSpeed = 2;
				}
				//neu nhan vat du khong cham dat ma van nhan
				else {
					if (isFire) {
						Fire ();
					}
				}
					

			}
		} else if ((Input.GetKey (KeyCode.LeftArrow))&& !isLan) {
			if (!GameContext.isCompleteLevel) {
				isLeft = true;
				isFacingRight = false;
				normalizedHorizontalSpeed = -1;
				if (transform.localScale.x > 0) {
					transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				}
				if (_controller.isGrounded) {
					if (onWater) {
						if (isUp) {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLwQ5QAYvAjg6Vw4+")));
							if (isFire) {
								Fire ();
							}
						} else {
							if (isDown) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
							} else {
								if (isFire) {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxov")));
									Fire ();
								} else {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHQ==")));
								}
							}
						}
					} else {
						if (isUp) {
							if (!isJump) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTg1XRokFRUJXg0sBA==")));
								if (isFire) {
									Fire ();
								}
							}
						} else if (isDown) {
							if (!isJump) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0VEwgkXA04LwM5RQYVHAIwRg==")));


								if (isFire) {
									Fire ();
								}
							}
                    
						} else {
							if (!isJump) {
								if (isFire) {
									_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0kLwE/QA0=")));
									Fire ();
								} else {
									if (isEndAnimation) {
										_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YB0k")));
									}
								}
							}
						}
					}

					runSpeed = 2;
				}
				//neu nhan vat du khong cham dat ma van nhan
				else {
					if (isFire) {
						Fire ();
					}
				}
			}
		} 
	
			

		if (Input.GetKey (KeyCode.UpArrow)) {
			if (!GameContext.isCompleteLevel) {
				isUp = true;
				// The player stops and aims up only when no side flag is set, so up together with
				// a side arrow keeps running.
				if (_controller.isGrounded && !isLeft && !isRigh) {
					normalizedHorizontalSpeed = 0;
					if (onWater) {
						_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTgwWxovLxIm")));
						if (isFire) {
							Fire ();
						}
					} else {
						if (isFire && !isJump) {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJVAE4FTgjQg==")));
							Fire ();
						} else {
							if (!isJump) {
								_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YRwrHgMJRxgVGQM6Vw==")));
							}
						}
					}
				}
				else {
					if (isFire) {
						Fire ();
					}
				}
			}
		} else if (Input.GetKey (KeyCode.DownArrow)) {
			if (!GameContext.isCompleteLevel) {

				isDown = true;

				if (onWater) {
					_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("YR8jHTg6UwY=")));
					isLan = true;
					normalizedHorizontalSpeed = 0;
				} else if (_controller.isGrounded && !isLeft && !isRigh) {
					normalizedHorizontalSpeed = 0;
				

					if (!isJump) {
						isLie = true;
						if (isFire) {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("fgEv")));
							Fire ();
						} else {
							_animator.Play (Animator.StringToHash (EncryptManager.getInstance ().decode ("fgEvLw4yXg0=")));
						}
					}
				} else {
					if (isFire) {
						Fire ();
					}
				}
			}
		}

		// needJump is never set on water, and Jump also refuses to act there.
		if (Input.GetKey (KeyCode.A) && !onWater) {
			needJump = true;
		}

		if (Input.GetKeyUp (KeyCode.LeftArrow)) {
			isLeft = false;

		} 
		if (Input.GetKeyUp (KeyCode.RightArrow)) {
			isRigh = false;
		}
		if (Input.GetKeyUp (KeyCode.UpArrow)) {
			isUp = false;
		}
		// Releasing down also ends lying, and on water it ends isLan so the horizontal keys work
		// again.
		if (Input.GetKeyUp (KeyCode.DownArrow)) {
			isDown = false;
			isLie = false;


			if (onWater) {
				isLan = false;
			}
		}

		if (Input.GetKeyUp (KeyCode.A)) {
			

			DisableJump ();
		}
	}
}
