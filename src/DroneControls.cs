/*
 * Steers a physics-driven drone from touch, mouse or keyboard input and performs 360-degree flip
 * stunts that cost gems. Start resets the shared static tuning values and reads which flips are
 * unlocked. A coroutine then sets PLAYER_STATUS to 1 after 0.6 s, and FixedUpdate reads no input
 * until it does. Each physics step, FixedUpdate first advances any running flip through runFlip,
 * then maps screen halves or keys onto flyUp, flyForward and the stop routines, and detects
 * two-finger swipes or arrow keys that start flips. The fly methods share isFirstFly and
 * isNormalFly to order the start and flight sounds, and check isFliping so their tilt lerps do not
 * fight a flip's rotation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DroneControls : MonoBehaviour
{
	public const float DRONE_FLY_FORCE_NORMAL = 320;
	public const float DRONE_FLY_FORCE_SUPER = 380;
	/// <summary>
	/// FixedUpdate reads input only when this is 1; when it is 2, it plays the normal flight sound
	/// each step instead.
	/// </summary>
	public static byte PLAYER_STATUS;
	public static int PLAYER_SCRENE = 1;
	public static float DRONE_MAX_SPEED = 200;
	/// <summary>
	/// Static, so every instance shares it and it keeps its value across scene loads; Start writes
	/// the normal force back for that reason.
	/// </summary>
	public static float DRONE_FLY_FORCE = DRONE_FLY_FORCE_NORMAL;
	public static float DRONE_SLOWDOWN_SPEED = 0.99f;
	public static int STUNT_GEM = 2;
	private float stopedSpeed;
	private Rigidbody rb;
	protected Vector2 touchBeganPointLeft = Vector2.zero;
	protected Vector2 touchBeganPointRight = Vector2.zero;
	private TouchPhase touchPhaseLeft = TouchPhase.Canceled;
	private TouchPhase touchPhaseRight = TouchPhase.Canceled;
	protected bool isFliping;
	private Vector3 flipDriection = Vector3.zero;
	/// <summary>
	/// Total degrees a flip turns; runFlip compares flipAngleNow, which grows from 0 each flip,
	/// against it.
	/// </summary>
	private float flipAngle = 360;
	private float flipAngleNow;
	public GameObject goEmpty;
	public Button buttonCamera;
	private ObjectSpawner objectSpawner;
	private bool isFirstFly = true;
	protected bool isNormalFly;
	private bool canFlipLR;
	private bool canFlipFB;
	protected float flyAngleFB;
	protected float flyAngleLR;
	protected float flyAngelOffY = 0;

	protected void Awake()
	{
		PLAYER_SCRENE = 1;
		Input.multiTouchEnabled = true;
	}

	protected void Start()
	{
		// Gravity is stronger than Unity's default -9.81, so the upward force in flyUp must keep
		// working against it.
		Physics.gravity = new Vector3(0, -28f, 0);
		DRONE_FLY_FORCE = DRONE_FLY_FORCE_NORMAL;
		DRONE_MAX_SPEED = 200;
		DRONE_SLOWDOWN_SPEED = 0.99f;
		flyAngleFB = 22;
		flyAngleLR = 12;
		touchBeganPointLeft = Vector2.zero;
		touchBeganPointRight = Vector2.zero;
		isFliping = false;
		flipDriection = Vector3.zero;
		flipAngleNow = 0;
		isFirstFly = true;
		isNormalFly = false;
		// Index 0 unlocks left/right flips and index 1 unlocks forward/back flips; only a stored
		// value of 1 enables each.
		int[] droneStunts = PlayerPrefsX.GetIntArray("dr_prefsX_stunts", 0, 2);
		canFlipLR = (droneStunts[0] == 1);
		canFlipFB = (droneStunts[1] == 1);
		rb = GetComponent<Rigidbody>();
		objectSpawner = goEmpty.GetComponent<ObjectSpawner>();
		AudioFX.beepSound();
		StartCoroutine(gameStart());
	}

	/// <summary>
	/// Runs once from Start; input is ignored for the first 0.6 s because PLAYER_STATUS is not yet
	/// 1.
	/// </summary>
	private IEnumerator gameStart()
	{
		yield return new WaitForSeconds(0.6f);
		AudioFX.startSound();
		DroneControls.PLAYER_STATUS = 1;
	}

	protected void runFlip()
	{
		// Called every physics step, so Time.deltaTime here is the fixed step; the step that
		// pushes flipAngleNow to 360 or more ends the flip without rotating.
		if (isFliping) {
			if (flipDriection == Vector3.forward || flipDriection == Vector3.back) {
				// A forward/back flip spans about 0.56 s: with a 0.02 s step, each step turns 360
				// * 0.02 / 0.56 ≈ 12.9 degrees, about 28 steps in all.
				float stepAngle = flipAngle * Time.deltaTime / 0.56f;
				flipAngleNow += stepAngle;
				if (flipAngleNow >= flipAngle) {
					isFliping = false;
				} else {
					transform.RotateAround(transform.position, flipDriection, stepAngle);
					Vector3 vecSpeed = rb.velocity;
					// Bleeds 4% of horizontal speed per step while pitching, so the drone mostly
					// flips in place; left/right flips skip this and take about 0.66 s.
					vecSpeed.x *= 0.96f;
					rb.velocity = vecSpeed;
				}
			} else if (flipDriection == Vector3.left || flipDriection == Vector3.right) {
				float stepAngle = flipAngle * Time.deltaTime / 0.66f;
				flipAngleNow += stepAngle;
				if (flipAngleNow >= flipAngle) {
					isFliping = false;
				} else {
					transform.RotateAround(transform.position, flipDriection, stepAngle);
				}
			}
		}
	}

	private void FixedUpdate()
	{
		runFlip();
		if (DroneControls.PLAYER_STATUS == 2) {
			AudioDrone.droneFlyNormalSound();
		}
		if (DroneControls.PLAYER_STATUS != 1) {
			return;
		}
		Vector2 touchPosition = new Vector2();
		bool GOT_TOUCH = false;
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			int i;
			// Any live touch aborts this step's input. While the tutorial is hidden, only touches
			// in the top 20% of the screen count: with a height of 1000, a touch at y = 850 aborts
			// and one at y = 500 does not.
			for (i = 0; i < Input.touchCount; ++i) {
				Touch touchOne = Input.touches[i];
				if (touchOne.phase != TouchPhase.Canceled && touchOne.phase != TouchPhase.Ended) {
					if (!ObjectSpawner.showTutorial) {
						if (!(Input.touches[i].position.y > Screen.height * 0.8f)) {
							continue;
						}
					}
					return;
				}
			}
			if (Input.touchCount > 0) {
				// Touch 0 is handled first and its side is recorded in touchedLR (1 left, 2
				// right), so touch 1 only drives the other side and the same action never runs
				// twice in a step.
				byte touchedLR = 0;
				// left
				if (Input.touches[0].phase == TouchPhase.Began) {
					touchBeganPointLeft = Input.touches[0].position;
				}
				if (Input.touches[0].phase == TouchPhase.Ended) {
					touchBeganPointLeft = Vector2.zero;
				}
				if (Input.touches[0].position.x < Screen.width / 2) {
					if (Input.touches[0].phase == TouchPhase.Began || Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Moved) {
						touchPhaseLeft = TouchPhase.Began;
						flyUp();
					} else if (Input.touches[0].phase == TouchPhase.Ended) {
						touchPhaseLeft = TouchPhase.Ended;
					}
					touchedLR = 1;
				// right
				} else {
					if (Input.touches[0].phase == TouchPhase.Began || Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Moved) {
						touchPhaseRight = TouchPhase.Began;
						flyForward();
					} else if (Input.touches[0].phase == TouchPhase.Ended) {
						touchPhaseRight = TouchPhase.Ended;
						// The speed at release is stored here, though no shown code reads
						// stopedSpeed.
						stopedSpeed = this.rb.velocity.magnitude;
					}
					touchedLR = 2;
				}
				if (Input.touchCount > 1) {
					if (Input.touches[1].phase == TouchPhase.Began) {
						touchBeganPointRight = Input.touches[1].position;
					}
					if (Input.touches[1].phase == TouchPhase.Ended) {
						touchBeganPointRight = Vector2.zero;
					}
					if (Input.touches[1].position.x < Screen.width / 2) {
						if (touchedLR != 1) {
							if (Input.touches[1].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Stationary || Input.touches[1].phase == TouchPhase.Moved) {
								touchPhaseLeft = TouchPhase.Began;
								flyUp();
							} else if (Input.touches[1].phase == TouchPhase.Ended) {
								touchPhaseLeft = TouchPhase.Ended;
							}
						}
					} else {
						if (touchedLR != 2) {
							if (Input.touches[1].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Stationary || Input.touches[1].phase == TouchPhase.Moved) {
								touchPhaseRight = TouchPhase.Began;
								flyForward();
							} else if (Input.touches[1].phase == TouchPhase.Ended) {
								touchPhaseRight = TouchPhase.Ended;
								stopedSpeed = this.rb.velocity.magnitude;
							}
						}
					}
				}
			} else {
				if (this.isNormalFly) {
					AudioDrone.droneFlyNormalSound();
				}
			}
			// The Ended phase stays set until a new touch on that side, so the slowdown keeps
			// running every step after the finger lifts.
			if (touchPhaseRight == TouchPhase.Ended) {
				flyStopX();
			}
			if (touchPhaseLeft == TouchPhase.Ended) {
				flyStopY();
			}
			if (!isFliping && Input.touchCount == 2) {
				// A flip gesture needs the drone above height 1, both start points recorded and
				// one finger on each screen half.
				if (this.transform.position.y > 1.0f && (touchBeganPointLeft != Vector2.zero && touchBeganPointRight != Vector2.zero)) {
					//mobile flips
					Touch[] twoTouches = Input.touches;
					if ((twoTouches[0].position.x < Screen.width / 2 && twoTouches[1].position.x > Screen.width / 2) || (twoTouches[0].position.x > Screen.width / 2 && twoTouches[1].position.x < Screen.width / 2)) {
						Vector2 swipeVectorL = Vector2.zero;
						Vector2 swipeVectorR = Vector2.zero;
						if (twoTouches[0].phase == TouchPhase.Moved) {
							Vector2 changePoint = twoTouches[0].position - touchBeganPointLeft;
							// A finger must travel more than 68 pixels vertically from where it
							// began to count as a swipe; smaller moves leave the vector at zero
							// and no flip starts.
							if (changePoint.y > 68) {
								swipeVectorL = Vector2.up;
							} else if (changePoint.y < -68) {
								swipeVectorL = Vector2.down;
							}
						}
						if (twoTouches[1].phase == TouchPhase.Moved) {
							Vector2 changePoint = twoTouches[1].position - touchBeganPointRight;
							if (changePoint.y > 68) {
								swipeVectorR = Vector2.up;
							} else if (changePoint.y < -68) {
								swipeVectorR = Vector2.down;
							}
						}
						if (swipeVectorL == Vector2.up && swipeVectorR == Vector2.up) {
							flipUp();
						} else if (swipeVectorL == Vector2.down && swipeVectorR == Vector2.down) {
							flipDown();
						} else if (swipeVectorL == Vector2.down && swipeVectorR == Vector2.up) {
							// Mixed swipes pick a side-flip direction from which half touch 0
							// started on, so the same gesture flips the same way whichever finger
							// landed first.
							if (touchBeganPointLeft.x < Screen.width / 2) {
								flipLeft();
							} else {
								flipRight();
							}
						} else if (swipeVectorL == Vector2.up && swipeVectorR == Vector2.down) {
							if (touchBeganPointLeft.x < Screen.width / 2) {
								flipRight();
							} else {
								flipLeft();
							}
						}
					}
				}
			}
		} else {
			GOT_TOUCH = Input.GetMouseButton(0);
			// A click over a UI element returns early, so pressing a button does not also steer
			// the drone.
			if (GOT_TOUCH) {
				// get position from mouse
				if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
					return;
				}
				touchPosition = Input.mousePosition;
				if (Input.GetMouseButtonDown(0)) {
				} else if (Input.GetMouseButtonUp(0)) {
				}
				// The left half of the screen thrusts upward and the right half thrusts forward,
				// matching the touch layout.
				if (touchPosition.x < Screen.width / 2) {
					touchPhaseLeft = TouchPhase.Began;
					flyUp();
				} else {
					touchPhaseRight = TouchPhase.Began;
					flyForward();
				}

				if (touchPhaseLeft == TouchPhase.Began) {
					flyStopX();
				}
				if (touchPhaseRight == TouchPhase.Began) {
					flyStopY();
				}
				// The phases are reset each step, so the desktop path keeps no held state between
				// physics steps.
				touchPhaseLeft = TouchPhase.Ended;
				touchPhaseRight = TouchPhase.Ended;
			} else {
				// Left Ctrl stands in for the left touch and Right Ctrl for the right touch;
				// holding both applies both thrusts.
				if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
					if (Input.GetKey(KeyCode.LeftControl)) {
						touchPhaseLeft = TouchPhase.Began;
						flyUp();
					}
					if (Input.GetKey(KeyCode.RightControl)) {
						touchPhaseRight = TouchPhase.Began;
						flyForward();
					}

					if (touchPhaseLeft == TouchPhase.Began) {
						flyStopX();
					}
					if (touchPhaseRight == TouchPhase.Began) {
						flyStopY();
					}
					touchPhaseLeft = TouchPhase.Ended;
					touchPhaseRight = TouchPhase.Ended;
				} else {
					if (this.isNormalFly) {
						AudioDrone.droneFlyNormalSound();
					}
					this.flyStopX();
					this.flyStopY();
				}
			}

			// Only one arrow key starts a flip per step, with up, down, left, right as the
			// priority order.
			if (!isFliping) {
				if (Input.GetKey(KeyCode.UpArrow)) {
					flipUp();
				} else if (Input.GetKey(KeyCode.DownArrow)) {
					flipDown();
				} else if (Input.GetKey(KeyCode.LeftArrow)) {
					flipLeft();
				} else if (Input.GetKey(KeyCode.RightArrow)) {
					flipRight();
				}
			}
		}
	}

	private void LateUpdate()
	{
	}

	/// <summary>
	/// After the start sound, it waits 1.733 s before switching to the normal flight sound;
	/// isNormalFly gates the per-thrust up sound and the idle flight sound.
	/// </summary>
	private IEnumerator flyNormalSound()
	{
		yield return new WaitForSeconds(1.733f);
		AudioDrone.droneFlyNormalSound();
		this.isNormalFly = true;
	}

	protected void flyAnyway(Vector3 v)
	{
		rb.AddForce(v);
	}

	/// <summary>
	/// Stores the yaw offset that flyForward, flyLeftRight and flyStopXctrl add to the base heading
	/// of 90 degrees.
	/// </summary>
	protected void flyAngel(float ay)
	{
		flyAngelOffY = ay;
		if (!isFliping) {
			// Only yaw is aimed at 90 + offset; pitch and roll are kept.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, 90 + flyAngelOffY, transform.rotation.eulerAngles.z), 0.02f);
		}
	}

	protected void flyUp()
	{
		// Applied once per physics step while held, with the default force mode, so lift builds up
		// over time rather than as a single jolt.
		rb.AddForce(new Vector3(0, DRONE_FLY_FORCE));
		if (isFirstFly) {
			AudioFX.playLoopSound();
			AudioDrone.droneFlyStartSound();
			StartCoroutine(flyNormalSound());
			objectSpawner.goTips.SetActive(false);
			isFirstFly = false;
		} else {
			if (isNormalFly) {
				AudioDrone.droneFlyUpSound();
			}
		}
	}

	protected void flyForward(float flyForce = float.NaN)
	{
		if (isFirstFly) {
			AudioFX.playLoopSound();
			AudioDrone.droneFlyStartSound();
			StartCoroutine(flyNormalSound());
			objectSpawner.goTips.SetActive(false);
			isFirstFly = false;
		} else {
			if (isNormalFly) {
				AudioDrone.droneFlyUpSound();
			}
		}
		// Above DRONE_MAX_SPEED, the velocity is rescaled to exactly that magnitude and no thrust
		// is added this step.
		if (this.rb.velocity.magnitude > DRONE_MAX_SPEED) {
			this.rb.velocity = this.rb.velocity.normalized * DRONE_MAX_SPEED;
		} else if (PLAYER_SCRENE == 3) {
			if (!float.IsNaN(flyForce)) {
				if (flyForce < 0) {
					// A negative force pushes backward along the heading only within 35 units of
					// DroneFlying.drone_max_pos_x; further back, it just damps x speed by 8% per
					// step.
					if (transform.position.x < DroneFlying.drone_max_pos_x - 35) {
						Vector3 v1 = rb.velocity;
						v1.x *= 0.92f;
						rb.velocity = v1;
					} else {
						Vector3 v = Quaternion.Euler(0, 90 + flyAngelOffY, 0) * Vector3.forward;
						rb.AddForce(v * (flyForce * 1.4f));
					}
				} else {
					// The heading 90 + offset degrees about Y turns forward into +X at zero
					// offset; the normal force gives 320 * 1.4 = 448 along it.
					Vector3 v = Quaternion.Euler(0, 90 + flyAngelOffY, 0) * Vector3.forward;
					rb.AddForce(v * (flyForce * 1.4f));
				}
			} else {
				if (DRONE_FLY_FORCE < 0) {
					if (transform.position.x < DroneFlying.drone_max_pos_x - 35) {
						Vector3 v1 = rb.velocity;
						v1.x *= 0.92f;
						rb.velocity = v1;
					} else {
						Vector3 v = Quaternion.Euler(0, 90 + flyAngelOffY, 0) * Vector3.forward;
						rb.AddForce(v * (DRONE_FLY_FORCE * 1.4f));
					}
				} else {
					Vector3 v = Quaternion.Euler(0, 90 + flyAngelOffY, 0) * Vector3.forward;
					rb.AddForce(v * (DRONE_FLY_FORCE * 1.4f));
				}
			}

		} else {
			rb.AddForce(new Vector3(DRONE_FLY_FORCE * 1.4f, 0));
		}
		// Clearing angular velocity each thrust step stops collisions from leaving the drone
		// spinning.
		this.rb.ResetCenterOfMass();
		rb.angularVelocity = Vector3.zero;
		if (!isFliping) {
			if (PLAYER_SCRENE == 3) {
				// A lerp factor of 0.02 per step eases the pitch toward flyAngleFB (22 degrees)
				// rather than snapping to it.
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(flyAngleFB, 90 + flyAngelOffY, transform.rotation.eulerAngles.z), 0.02f);
			} else {
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(flyAngleFB, 90, 0), 0.06f);
			}
		}
	}

	/// <summary>
	/// Pushes along world Z, with no speed cap, and eases the roll toward flyAngleLR (12 degrees).
	/// </summary>
	protected void flyLeftRight(float flyForce = float.NaN)
	{
		if (isFirstFly) {
			AudioFX.playLoopSound();
			AudioDrone.droneFlyStartSound();
			StartCoroutine(flyNormalSound());
			objectSpawner.goTips.SetActive(false);
			isFirstFly = false;
		} else {
			if (isNormalFly) {
				AudioDrone.droneFlyUpSound();
			}
		}
		if (!float.IsNaN(flyForce)) {
			rb.AddForce(new Vector3(0, 0, flyForce * 1.4f));
		} else {
			rb.AddForce(new Vector3(0, 0, DRONE_FLY_FORCE * 1.4f));
		}
		if (!isFliping) {
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, 90 + flyAngelOffY, flyAngleLR), 0.02f);
		}
	}

	/// <summary>
	/// Every flip checks its unlock flag first, then charges STUNT_GEM through addGem; if either
	/// check fails, the method returns before any flip state changes.
	/// </summary>
	public void flipUp()
	{
		if (!canFlipFB) {
			return;
		}
		if (!(objectSpawner.addGem(-STUNT_GEM, false))) {
			return;
		}
		isFliping = true;
		AudioFX.droneFlipUpSound();
		flipAngleNow = 0;
		flipDriection = Vector3.forward;
		// A one-step push of 3840 along Y, twelve times the normal lift, gives the drone height to
		// flip in.
		rb.AddForce(new Vector3(0, 3840));
	}

	public void flipDown()
	{
		if (!canFlipFB) {
			return;
		}
		if (!(objectSpawner.addGem(-STUNT_GEM, false))) {
			return;
		}
		isFliping = true;
		AudioFX.droneFlipUpSound();
		flipAngleNow = 0;
		flipDriection = Vector3.back;
		rb.AddForce(new Vector3(0, -3840));
	}

	public void flipLeft()
	{
		if (!canFlipLR) {
			return;
		}
		if (!(objectSpawner.addGem(-STUNT_GEM, false))) {
			return;
		}
		isFliping = true;
		AudioFX.droneFlipLeftSound();
		flipAngleNow = 0;
		// The direction stored here is the rotation axis runFlip turns around.
		flipDriection = Vector3.right;
		rb.AddForce(new Vector3(8960, 0));
	}

	public void flipRight()
	{
		if (!canFlipLR) {
			return;
		}
		if (!(objectSpawner.addGem(-STUNT_GEM, false))) {
			return;
		}
		isFliping = true;
		AudioFX.droneFlipLeftSound();
		flipAngleNow = 0;
		flipDriection = Vector3.left;
		rb.AddForce(new Vector3(8960, 0));
	}

	/// <summary>
	/// Multiplies x velocity by DRONE_SLOWDOWN_SPEED every step: at 0.99, about 37% of the speed
	/// remains after 100 steps.
	/// </summary>
	private void flyStopX()
	{
		Vector3 v1 = rb.velocity;
		v1.x *= DRONE_SLOWDOWN_SPEED;
		rb.velocity = v1;
		if (!isFliping) {
			// While still moving faster than 68 in x, the drone tilts back by 0.68 * flyAngleFB
			// (about 15 degrees) as if braking; below that, it levels more slowly.
			if (v1.x > 68) {
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(-flyAngleFB * 0.68f, 90, 0), 0.06f);
			} else {
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 90, 0), 0.03f);
			}
		}
	}

	private void flyStopY()
	{
	}

	/// <summary>
	/// Same braking as flyStopX, but it always levels toward the offset heading instead of tilting
	/// back.
	/// </summary>
	protected void flyStopXctrl()
	{
		Vector3 v1 = rb.velocity;
		v1.x *= DRONE_SLOWDOWN_SPEED;
		rb.velocity = v1;
		if (!isFliping) {
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 90 + flyAngelOffY, 0), 0.06f);
		}
	}
}
