/*
 * Turns touch or mouse input into two on-screen sticks that steer the drone on each physics step,
 * for the control scheme numbered 3. The left half of the screen drives the first child panel of
 * controllerPanel. Its background's vertical offset sets DRONE_FLY_FORCE for flyUp, or a downward
 * push at the bottom stop, and its knob's horizontal offset sets the angle passed to flyAngel. The
 * right half drives the second child panel, whose offsets set flyAngleFB and flyAngleLR and the
 * forward and sideways forces. On phones, two touches swiping far enough vertically trigger a
 * flip; on other platforms the mouse button and the Mouse X/Y axes stand in for touches.
 */
using UnityEngine;

public class DroneControlsPro : DroneControls {

	/// <summary>
	/// Half-range in local units of each knob's sideways travel; a knob at ±68 maps to
	/// ±CTRL_FLY_ANGLE.
	/// </summary>
	private const float CTRL_POS_X = 68f;
	/// <summary>
	/// Half-range of each stick's vertical travel; left-stick offsets of -63..63 become a throttle
	/// value of 0..126 once 63 is added.
	/// </summary>
	public const float CTRL_POS_Y = 63f;
	/// <summary>
	/// Height in pixels of a strip along the top of the screen; touches or clicks inside it do not
	/// move the sticks.
	/// </summary>
	private const float CTRL_PANEL_POS_TOP = 80f;
	/// <summary>
	/// Tilt in degrees reached at full stick deflection.
	/// </summary>
	private const float CTRL_FLY_ANGLE = 48f;
	
	/// <summary>
	/// Vertical force passed to flyAnyway while the throttle sits at its lowest point, so the drone
	/// sinks.
	/// </summary>
	private const float CTRL_FLY_DOWN_FORCE = -1.8f;

	//flying control panel gameObject
	public GameObject controllerPanel;

	/// <summary>
	/// Last screen position of the finger on each stick, used to turn each frame's movement into a
	/// delta; Vector2.zero means no touch is tracked.
	/// </summary>
	private Vector2 touchBeganPointLeftCtrl;
	private Vector2 touchBeganPointRightCtrl;
	
	/// <summary>
	/// Multiplier from throttle value (0..126) to DRONE_FLY_FORCE, so full throttle gives 320 after
	/// Start; DroneFlying swaps in another value while a gear speed-up lasts and restores 320/126
	/// afterwards.
	/// </summary>
	public static float DRONE_FLY_FORCE_PER;
	/// <summary>
	/// Runs the base setup, then sets the scheme number to 3; DroneFlying reads that number to
	/// decide which force a gear pickup boosts.
	/// </summary>
	void Awake ()
	{
		base.Awake ();
		DroneControls.PLAYER_SCRENE = 3;
	}
	// Use this for initialization
	void Start ()
	{
		base.Start ();
		// Stronger than Unity's default gravity of -9.81, so the drone drops quickly once thrust
		// is cut.
		Physics.gravity = new Vector3 (0, -28, 0);
		DRONE_FLY_FORCE_PER = 320f / 126f;
		touchBeganPointLeftCtrl = Vector2.zero;
		touchBeganPointRightCtrl = Vector2.zero;
	}

	void FixedUpdate ()
	{
		// Called before any status check, so a flip keeps running in every player state.
		runFlip ();

		// Status 2 only plays the normal fly sound; all stick handling below requires status 1.
		if (DroneControls.PLAYER_STATUS == 2) {
			AudioDrone.droneFlyNormalSound ();
		}

		if (DroneControls.PLAYER_STATUS != 1)
			return;
		
		Vector2 pos = new Vector2 ();
		bool isMouseDowned = false;
		// Only Android and iPhone builds read touches; every other platform uses the mouse branch.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Any live touch in the top fifth of the screen ends the step before the sticks move,
			// and while showTutorial is true any live touch does. For example, on a 1000 px tall
			// screen a touch at y=900 returns early.
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.touches [i];
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					continue;
				} else if (ObjectSpawner.showTutorial == false) {
					if (Input.touches [i].position.y <= Screen.height * 0.8f) {
						continue;
					}
				}
				return;
			}
			
			// Only the first two touches count. Each one below the top strip goes to the left or
			// right stick by screen half, and if both fall on the same half the second one wins.
			if (Input.touchCount > 0) {
				Touch touchStart = new Touch ();
				Touch touchEnd = new Touch ();
				bool isStart = false;
				bool isEnd = false;
				if (Input.touches [0].position.y < Screen.height - CTRL_PANEL_POS_TOP) {
					if (Input.touches [0].position.x < Screen.width / 2) {
						touchStart = Input.touches [0];
						isStart = true;
					} else {
						touchEnd = Input.touches [0];
						isEnd = true;
					}
				}
				if (Input.touchCount > 1) {
					if (Input.touches [1].position.y < Screen.height - CTRL_PANEL_POS_TOP) {
						if (Input.touches [1].position.x < Screen.width / 2) {
							touchStart = Input.touches [1];
							isStart = true;
						} else {
							touchEnd = Input.touches [1];
							isEnd = true;
						}
					}
				}
				if (isStart) {
					//for fly up or down
					if (touchStart.phase == TouchPhase.Began) {
						touchBeganPointLeftCtrl = touchStart.position;
					}
					// On release the left knob is recentred sideways, but the background keeps its
					// height, so the throttle stays where the finger left it.
					if (touchStart.phase == TouchPhase.Ended) {
						touchBeganPointLeftCtrl = Vector2.zero;
						Transform tbg = controllerPanel.transform.GetChild (0).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (0).GetChild (0).GetChild (0);
						
						Vector3 vpos = tbg.localPosition;
						vpos = tball.localPosition;
						vpos.x = 0;
						tball.localPosition = vpos;
					}
					
					
					if (touchStart.phase == TouchPhase.Began || touchStart.phase == TouchPhase.Stationary || touchStart.phase == TouchPhase.Moved) {
						Vector2 pstart = Vector2.zero;
						
						Transform tbg = controllerPanel.transform.GetChild (0).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (0).GetChild (0).GetChild (0);
						Vector3 vpos = tbg.localPosition;
						// Vertical finger movement since the last frame moves the background 1:1,
						// clamped to ±63. The throttle value is that offset plus 63, so an offset
						// of -20 gives 43.
						if (touchBeganPointLeftCtrl != Vector2.zero) {
							vpos.y += (touchStart.position.y - touchBeganPointLeftCtrl.y) / 1;
						}
						vpos.y = Mathf.Clamp (vpos.y, -CTRL_POS_Y, CTRL_POS_Y);
						pstart.y = CTRL_POS_Y + vpos.y;
						
						tbg.localPosition = vpos;
						
						vpos = tball.localPosition;
						if (touchBeganPointLeftCtrl != Vector2.zero) {
							// Sideways movement is damped by a factor of 2.8 before it moves the
							// knob, which is clamped to ±68.
							vpos.x += (touchStart.position.x - touchBeganPointLeftCtrl.x) / 2.8f;
						}
						vpos.x = Mathf.Clamp (vpos.x, -CTRL_POS_X, CTRL_POS_X);
						pstart.x = vpos.x;
						
						tball.localPosition = vpos;
						
						// Knob offset maps linearly to tilt: x=34 gives 34/68×48 = 24 degrees.
						flyAngel (pstart.x / CTRL_POS_X * CTRL_FLY_ANGLE);
						
						// Stores this frame's position so the next frame's delta is measured from
						// it.
						touchBeganPointLeftCtrl = touchStart.position;
					}
					
				} else {
					// With no left-stick touch, a background resting at the bottom stop pushes the
					// drone down, and tilt returns to zero.
					Transform tbg = controllerPanel.transform.GetChild (0).GetChild (0);
					if (tbg.localPosition.y <= -CTRL_POS_Y) {
						flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));
					}
					flyAngel (0);
				}
				
				
				// Throttle is applied on every touch frame from the background's stored height,
				// whether or not the left stick is held. A throttle of 0 pushes the drone down; a
				// throttle of 63 gives 63×320/126 = 160 to flyUp.
				Transform tba = controllerPanel.transform.GetChild (0).GetChild (0);
				Vector2 pos1 = Vector2.zero;
				pos1.y = CTRL_POS_Y + tba.localPosition.y;
				if (pos1.y <= 0) {
					flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));
				} else {
					DRONE_FLY_FORCE = pos1.y * DRONE_FLY_FORCE_PER;
					flyUp ();
				}
				
				if (isEnd) {
					if (touchEnd.phase == TouchPhase.Began) {
						touchBeganPointRightCtrl = touchEnd.position;
					}
					// Unlike the left stick, releasing the right stick recentres both axes.
					if (touchEnd.phase == TouchPhase.Ended) {
						touchBeganPointRightCtrl = Vector2.zero;
						Transform tbg = controllerPanel.transform.GetChild (1).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (1).GetChild (0).GetChild (0);
						
						Vector3 vpos = tbg.localPosition;
						vpos.y = 0;
						tbg.localPosition = vpos;
						vpos = tball.localPosition;
						vpos.x = 0;
						tball.localPosition = vpos;
					}	
					
					if (touchEnd.phase == TouchPhase.Began || touchEnd.phase == TouchPhase.Stationary || touchEnd.phase == TouchPhase.Moved) {
						Vector2 pend = Vector2.zero;
						
						Transform tbg = controllerPanel.transform.GetChild (1).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (1).GetChild (0).GetChild (0);
						Vector3 vpos = tbg.localPosition;
						// Both axes follow the finger 1:1 and are clamped. The vertical offset is
						// used signed, not shifted by 63 like the throttle.
						if (touchBeganPointRightCtrl != Vector2.zero) {
							vpos.y += (touchEnd.position.y - touchBeganPointRightCtrl.y) / 1;
						}
						vpos.y = Mathf.Clamp (vpos.y, -CTRL_POS_Y, CTRL_POS_Y);
						pend.y = vpos.y;
						
						tbg.localPosition = vpos;
						
						vpos = tball.localPosition;
						if (touchBeganPointRightCtrl != Vector2.zero) {
							vpos.x += (touchEnd.position.x - touchBeganPointRightCtrl.x) / 1;
						}
						vpos.x = Mathf.Clamp (vpos.x, -CTRL_POS_X, CTRL_POS_X);
						pend.x = vpos.x;
						
						tball.localPosition = vpos;
						
						// Forward force scales with the offset and the current DRONE_FLY_FORCE: an
						// offset of 63 at force 320 gives 63×2×320/126 = 320.
						flyAngleFB = pend.y / CTRL_POS_Y * CTRL_FLY_ANGLE;
						flyForward (pend.y * 2f * (DroneControls.DRONE_FLY_FORCE / 126f));

						// The sign is inverted, so moving the knob right gives negative tilt and
						// negative sideways force.
						flyAngleLR = -pend.x / CTRL_POS_X * CTRL_FLY_ANGLE;
						flyLeftRight (-pend.x * (DroneControls.DRONE_FLY_FORCE / 126f));
						
						touchBeganPointRightCtrl = touchEnd.position;
					}
				} else {
					// With no right-stick touch, horizontal control is handed to flyStopXctrl.
					flyStopXctrl ();
				}
				
			} else {
				// With no touches at all, throttle still follows the left background's last
				// height, tilt is zeroed, and horizontal control stops.
				Transform tba = controllerPanel.transform.GetChild (0).GetChild (0);
				Vector2 pos1 = Vector2.zero;
				pos1.y = CTRL_POS_Y + tba.localPosition.y;
				if (pos1.y <= 0) {
					flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));	
					if (isNormalFly) {
						AudioDrone.droneFlyNormalSound ();
					}
				} else {
					DRONE_FLY_FORCE = pos1.y * DRONE_FLY_FORCE_PER;
					flyUp ();
				}
				flyAngel (0);
				
				flyStopXctrl ();
			}
			
			
			
			// Flip start points come from touch slots 0 and 1, not from the screen halves used by
			// the sticks.
			if (Input.touchCount > 0) {
				if (Input.touches [0].phase == TouchPhase.Began) {
					touchBeganPointLeft = Input.touches [0].position;
				}
				if (Input.touches [0].phase == TouchPhase.Ended) {
					touchBeganPointLeft = Vector2.zero;
				}
				if (Input.touchCount > 1) {
					if (Input.touches [1].phase == TouchPhase.Began) {
						touchBeganPointRight = Input.touches [1].position;
					}
					if (Input.touches [1].phase == TouchPhase.Ended) {
						touchBeganPointRight = Vector2.zero;
					}
				}
			}
			
			//flip forward
			if (!isFliping && Input.touchCount == 2) {
				// A flip needs exactly two touches, no flip already running, the drone above
				// height 1, both start points recorded, and the two touches on opposite halves of
				// the screen.
				if (transform.position.y > 1) {
					if (touchBeganPointLeft != Vector2.zero && touchBeganPointRight != Vector2.zero) {
						Touch[] ts = Input.touches;
						if ((ts [0].position.x < Screen.width / 2 && ts [1].position.x > Screen.width / 2) || (ts [0].position.x > Screen.width / 2 && ts [1].position.x < Screen.width / 2)) {
							Vector2 touchDirection = Vector2.zero;
							Vector2 touchDirection1 = Vector2.zero;
							if (ts[0].phase == TouchPhase.Moved) {
								Vector2 dis = ts [0].position - touchBeganPointLeft;
								// A moved touch counts as a swipe once it is more than 168 pixels
								// above or below where it began.
								if (dis.y > 42 * 4) {
									touchDirection = Vector2.up;
								} else if (dis.y < -42 * 4) {
									touchDirection = Vector2.down;
									
								}
							}
							if (ts[1].phase == TouchPhase.Moved) {
								Vector2 dis = ts[1].position - touchBeganPointRight;
								if (dis.y > 42 * 4) {
									touchDirection1 = Vector2.up;
								} else if (dis.y < -42 * 4) {
									touchDirection1 = Vector2.down;
									
								}
							}
							// Both up flips up and both down flips down. Opposite directions flip
							// left or right, with the side chosen by which half touch 0 started
							// on.
							if (touchDirection == Vector2.up && touchDirection1 == Vector2.up) {
								flipUp ();
							} else if (touchDirection == Vector2.down && touchDirection1 == Vector2.down) {
								flipDown ();
							} else if (touchDirection == Vector2.down && touchDirection1 == Vector2.up) {
								if (touchBeganPointLeft.x < Screen.width / 2) {
									flipLeft ();
								} else {
									flipRight ();
								}
							} else if (touchDirection == Vector2.up && touchDirection1 == Vector2.down) {
								if (touchBeganPointLeft.x < Screen.width / 2) {
									flipRight ();
								} else {
									flipLeft ();
								}
							}
						}
					}
					
				}
			}
		} else {
			// While the button is held, the cursor's side of the screen picks the stick, and the
			// Mouse X/Y axes, doubled, move it.
			isMouseDowned = Input.GetMouseButton (0);
			if (isMouseDowned) {
				pos = Input.mousePosition;
				
				if (pos.y < Screen.height - CTRL_PANEL_POS_TOP) {
					// A click over a UI element is ignored while the tutorial shows or when it
					// lies in the top 30% of the screen.
					if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {
						if (ObjectSpawner.showTutorial)
							return;
						
						if (pos.y > Screen.height * 0.7f) {
							return;
						}
					}
					
					if (pos.x < Screen.width / 2) {
						Vector2 new_pos = Vector2.zero;
						
						Transform tbg = controllerPanel.transform.GetChild (0).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (0).GetChild (0).GetChild (0);
						Vector3 vpos = tbg.localPosition;
						vpos.y += Input.GetAxis ("Mouse Y") * 2;
						vpos.y = Mathf.Clamp (vpos.y, -CTRL_POS_Y, CTRL_POS_Y);
						new_pos.y = CTRL_POS_Y + vpos.y;
						
						tbg.localPosition = vpos;
						
						vpos = tball.localPosition;
						vpos.x += Input.GetAxis ("Mouse X") * 2;
						vpos.x = Mathf.Clamp (vpos.x, -CTRL_POS_X, CTRL_POS_X);
						new_pos.x = vpos.x;
						
						tball.localPosition = vpos;

                        // flyUp is called before the zero check, so at the bottom stop it runs
                        // with force 0 and the downward push is added.
                        DRONE_FLY_FORCE = new_pos.y * DRONE_FLY_FORCE_PER;
                        flyUp();
						
						if (new_pos.y <= 0) {
							flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));
						}
						
						flyAngel (new_pos.x / CTRL_POS_X * CTRL_FLY_ANGLE);
					} else {
						Vector2 pend = Vector2.zero;
						
						Transform tbg = controllerPanel.transform.GetChild (1).GetChild (0);
						Transform tball = controllerPanel.transform.GetChild (1).GetChild (0).GetChild (0);
						
						Vector3 vpos = tbg.localPosition;
						vpos.y += Input.GetAxis ("Mouse Y") * 2;
						vpos.y = Mathf.Clamp (vpos.y, -CTRL_POS_Y, CTRL_POS_Y);
						pend.y = vpos.y;
						
						tbg.localPosition = vpos;
						
						vpos = tball.localPosition;
						vpos.x += Input.GetAxis ("Mouse X") * 2;
						vpos.x = Mathf.Clamp (vpos.x, -CTRL_POS_X, CTRL_POS_X);
						pend.x = vpos.x;
						
						tball.localPosition = vpos;
						
						// Dragging the right stick still applies the throttle stored on the left
						// background.
						tbg = controllerPanel.transform.GetChild (0).GetChild (0);
						vpos = tbg.localPosition;
						Vector2 pos1 = Vector2.zero;
						pos1.y = CTRL_POS_Y + vpos.y;
						if (pos1.y <= 0) {
							flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));
						} else {
							DRONE_FLY_FORCE = pos1.y * DRONE_FLY_FORCE_PER;
							flyUp ();
						}

						flyAngleFB = pend.y / CTRL_POS_Y * CTRL_FLY_ANGLE;
						// With the mouse only the sign of the stick matters; any deflection gives
						// full forward/back and sideways force, a centred axis none.
						flyForward ((pend.y < 0 ? -1 : pend.y > 0 ? 1 : 0) * DroneControls.DRONE_FLY_FORCE);

						flyAngleLR = -pend.x / CTRL_POS_X * CTRL_FLY_ANGLE;
						// Sideways force uses the sign-only rule with the sign inverted: a knob
						// moved right gives negative force.
						flyLeftRight ((pend.x < 0 ? 1 : pend.x > 0 ? -1 : 0) * DroneControls.DRONE_FLY_FORCE);
					}
				}
			} else {
				// Once the button is released, the throttle keeps acting from the left
				// background's height, while the right stick snaps to centre and horizontal
				// control stops.
				Transform tbg = controllerPanel.transform.GetChild (0).GetChild (0);
				Transform tball = controllerPanel.transform.GetChild (0).GetChild (0).GetChild (0);
				Vector3 vpos = tbg.localPosition;
				Vector2 pos1 = Vector2.zero;
				pos1.y = CTRL_POS_Y + vpos.y;
				if (pos1.y <= 0) {
					flyAnyway (new Vector3 (0, CTRL_FLY_DOWN_FORCE));					
					if (isNormalFly) {
						AudioDrone.droneFlyNormalSound ();
					}
				} else {
					DRONE_FLY_FORCE = pos1.y * DRONE_FLY_FORCE_PER;
					flyUp ();
				}
				
				tbg = controllerPanel.transform.GetChild (1).GetChild (0);
				tball = controllerPanel.transform.GetChild (1).GetChild (0).GetChild (0);
				vpos = tbg.localPosition;
				vpos.y = 0;
				tbg.localPosition = vpos;
				vpos = tball.localPosition;
				vpos.x = 0;
				tball.localPosition = vpos;
				flyStopXctrl ();
			}
		}
	}
}
