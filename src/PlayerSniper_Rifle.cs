using UnityEngine;

/// <summary>
/// Rifle held in front of the player camera; its hold state picks a pose that LateUpdate blends
/// toward, and its use state runs the manual bolt cycle after each shot.
/// </summary>
public class PlayerSniper_Rifle : MonoBehaviour {
	public enum HoldState {
		AIM,
		RELAX,
		BUSY,
		SCOPE,
		SCOPE_FIRE,
		FIRE,
		BOLT
	}
	
	public enum UseState {
		NORMAL,
		BOLT,
		BOLT_CLOSE,
		RELOAD
	}
	
	// basic internal data
	private Transform m_player;
	private Transform m_camera;
	private Transform m_bolt;
	private Transform m_bullet;
	private Transform m_bulletRef;
	private Vector3 m_bulletRefPosition;
	private Quaternion m_bulletRefRotation;
	private Transform m_scope;
	private Transform m_model;
	
	// state
	private HoldState m_holdstate;
	private HoldState m_holdstate_previous;
	private HoldState m_holdstate_old;
	private UseState m_usestate;
	
	// item position
	private Quaternion m_offset_rotation;
	private Vector3    m_offset_position;
	private Quaternion m_offset_rotation_hold;
	private Vector3    m_offset_position_hold;
	private float      m_offset_lerp;
	private float      m_offset_lerp_old;
	
	// shooting
	private bool       m_holstered = false;
	private float      m_holsterTime = 0.0f;
	private bool       m_busy;
	private float      m_busyTimer;
	private bool       m_blocked;
	
	// internals
	private bool m_spinBullet;
	private float m_spinBulletTime;
	private float m_spinBulletAmount;
	
	// sounds
	public AudioClip m_sndGunFire;
	public AudioClip m_sndBoltOpen;
	public AudioClip m_sndBoltClose;
	// effects
	private lineRendererSmoke m_barrelSmokeEffect;
	public GameObject m_fxBloodEffect;


	/// <summary>
	/// Only BUSY and RELAX are acted on; any other state passed here is ignored. RELAX clears the
	/// busy flag but leaves the hold state unchanged.
	/// </summary>
	public void SetHoldState( HoldState n_holdType ){
		if( n_holdType == HoldState.BUSY ){
			m_holdstate = n_holdType;
			m_busy      = true; // during busy, no input
			m_busyTimer = 0.0f;
		} else if( n_holdType == HoldState.RELAX ){
			m_busy      = false; // relaxed do periodically look at items
		}
	}
	
	public HoldState GetHoldState(){
		return m_holdstate;	
	}

	// Use this for initialization
	void Start () {
		// get player
		m_player = transform.parent;
		
		// subitems
		m_camera   = m_player.Find("Camera");
		m_bolt     = transform.Find("model").Find("bolt");
		m_bullet   = transform.Find("model").Find("bullet");
		
		// The bullet's rest pose is taken once here so it can be reparented and snapped back after
		// each ejection spin.
		m_bulletRef = transform.Find("model");
		m_bulletRefPosition = m_bullet.localPosition;
		m_bulletRefRotation = m_bullet.localRotation;
		
		m_scope    = transform.Find("scope");
		// The scope overlay starts hidden and is shown only once the rifle is fully raised in a
		// scope state.
		m_scope.gameObject.SetActive(false);
		m_model    = transform.Find("model");
		
		// initial item state
		m_holdstate = HoldState.RELAX;
		m_holdstate_previous = m_holdstate;
		m_holdstate_old = m_holdstate;
		m_busy = false;
		
		// initial use state
		m_usestate = UseState.NORMAL;
		
		m_spinBullet = false;
		m_barrelSmokeEffect = transform.Find("particleSmoke").GetComponent<lineRendererSmoke>();
		m_barrelSmokeEffect.m_burn = false;
		
		// set holster flags
		InitHolstered(false);
	}
	
	/// <summary>
	/// A holster time of -1 means no transition is running; SetHolstered only starts a new one when
	/// the time is not positive.
	/// </summary>
	void InitHolstered( bool n_isHolstered ){
		m_holstered = n_isHolstered;
		m_holsterTime = -1.0f;
	}
	
	/// <summary>
	/// A request during a running transition is ignored, so toggling quickly cannot restart or
	/// reverse the slide partway.
	/// </summary>
	public void SetHolstered( bool n_holster ){
		if( n_holster ){
			if( m_holsterTime > 0.0f ){
				// don't change
			} else if( !m_holstered ){
				// start timer to move down
				m_holsterTime = 1.0f;
			}
		} else {
			if( m_holsterTime > 0.0f ){
				// don't change
			} else if( m_holstered ){
				// start timer to move up
				m_holsterTime = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// The holstered flag flips only when the one-second timer runs out, so during the slide it
	/// still holds the old value.
	/// </summary>
	void UpdateHolster(){
		if( m_holsterTime > 0.0f ){
			m_holsterTime -= Time.deltaTime;
			if( m_holsterTime <= 0.0f ){
				m_holstered = !m_holstered;
			}
		}
	}
	
	public bool GetHolstered(){
		return m_holstered;
	}
	
	/// <summary>
	/// The timer counts from 1 down to 0, so this value is 1 at the start of a transition and 0 at
	/// the end or when idle.
	/// </summary>
	public float GetHolsterPercent(){
		return Mathf.Clamp(m_holsterTime, 0.0f, 1.0f);
	}

	// Update is called once per frame
	void Update () {
		// override state to hide and displace object when holstering
		UpdateHolster();
		// A negative time means fully holstered with no transition running, so both model and
		// scope are hidden.
		if(m_holstered || m_holsterTime > 0.0f ){
			if( m_holsterTime < 0.0f ){
				m_scope.gameObject.SetActive(false);
				m_model.gameObject.SetActive(false);
			} else {
				// during retrieval
				m_model.gameObject.SetActive(true); // we want to see the gun being drawn
			}
			
			// make item return to relaxed state
			m_holdstate = HoldState.BUSY;
			// we don NOT align the item
			
			// Restore normal player FOV
			m_player.GetComponent<PlayerSniper_Movement>().SetZoomOffset( 0.0f );
			// enable full camera turning
			m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
			// disable camera turning lock
			m_player.GetComponent<PlayerSniper_Movement>().SetTurnPersist( false );
		} else {
			// see what we have in front to see if we need to be busy
			m_blocked = false;
			// The block probe is skipped while firing so a wall right in front cannot cancel a
			// shot already under way.
			RaycastHit t_blockHit;
			if( m_holdstate != HoldState.FIRE && m_holdstate != HoldState.SCOPE_FIRE ){
				// Layer mask 256 tests only layer 8 within 1.75 units of the camera.
				if( Physics.Raycast(m_camera.position,m_camera.forward,out t_blockHit, 1.75f, 256) ){
					m_blocked = true;
				}
			}
			
			// show the scope view once the rifle is fully raised
			if( m_holdstate == HoldState.SCOPE || m_holdstate == HoldState.SCOPE_FIRE ){
				// Zoom and slow turning apply only after the blend is nearly done, so the camera
				// does not zoom while the rifle is still rising.
				if( m_offset_lerp > 0.99f ){
					// we're closer to hold item (ie. scope is drawn toward camera)
					// Change player FOV
					m_player.GetComponent<PlayerSniper_Movement>().SetZoomOffset( -70.0f );
					// disable full camera turning
					m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 0.04f );
					// restrict camera rotation
					m_player.GetComponent<PlayerSniper_Movement>().SetTurnPersist( true );
					
					m_scope.gameObject.SetActive(true);
					m_model.gameObject.SetActive(false);
				} else {
					//Restore normal player FOV
					m_player.GetComponent<PlayerSniper_Movement>().SetZoomOffset( 0.0f );
					// enable full camera turning
					m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
					// disable camera turning lock
					m_player.GetComponent<PlayerSniper_Movement>().SetTurnPersist( false );
					
					m_scope.gameObject.SetActive(false);
					m_model.gameObject.SetActive(true);
				}
			} else {
				//Restore normal player FOV
				m_player.GetComponent<PlayerSniper_Movement>().SetZoomOffset( 0.0f );
				// enable full camera turning
				m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
				// disable camera turning lock
				m_player.GetComponent<PlayerSniper_Movement>().SetTurnPersist( false );
				
				m_scope.gameObject.SetActive(false);
				m_model.gameObject.SetActive(true);
			}
			
			
			// lots of different things depending on state
			if( m_usestate == UseState.NORMAL ){
				// no smoke
				m_barrelSmokeEffect.m_burn = false;
				
				// busy; should remain busy during events
				if( !m_busy ){
					// count up time to determine delay from animations
					m_busyTimer += Time.deltaTime * (UnityEngine.Random.value + 0.5f);
					// The busy timer runs at a random 0.5x to 1.5x rate, so idle drops to RELAX
					// come at uneven times. BUSY gives way after 1.75 and AIM after 3.25.
					if( m_busyTimer > 1.75f ){
						// if we are busy, wait until x & blocked
						if( m_holdstate == HoldState.BUSY ){
							m_holdstate = HoldState.RELAX;
						}
					}
					if( m_busyTimer > 3.25f ){
						// if we're still aiming, force relax
						if( m_holdstate == HoldState.AIM ){
							m_holdstate = HoldState.RELAX;
						}
					}
					// NOTE; do NOT unset busyTimer, simple allow busyTimer to count up until a new state is triggered
					
					// we have no control during any busy FX
					if( Input.GetAxis("Aim") > 0.5f || Input.GetAxis("Fire") > 0.5f ){
						// if we're not aiming or firing yet; set to aim
						if( (m_holdstate == HoldState.AIM || m_holdstate == HoldState.SCOPE || m_holdstate == HoldState.FIRE || m_holdstate == HoldState.SCOPE_FIRE ) == false ){
							// Aim or Fire from any non-pointing state only raises the rifle to
							// AIM; firing needs a later frame.
							m_busyTimer = 0.0f;
							m_holdstate = HoldState.AIM;
						}
					}
					
					// if ready to aim
					if( Input.GetAxis("Aim") > 0.5f ){
						// if we are already aiming before, or idly pointing
						if( m_holdstate == HoldState.AIM && m_holdstate_previous == HoldState.AIM && m_offset_lerp > 0.5f || m_holdstate == HoldState.SCOPE ){
							// Scoping needs AIM at least halfway blended, or an existing SCOPE, so
							// the rifle cannot jump straight from relaxed to scoped. The blend
							// belongs to AIM only once LateUpdate has started it.
							m_busyTimer = 0.0f;
							m_holdstate = HoldState.SCOPE;
						}
					} else if( m_holdstate == HoldState.SCOPE ){
						// defocus
						m_holdstate = HoldState.AIM;
					}
					
					// After a shot the bolt cycle starts only once the fire pose is fully reached.
					if( m_holdstate == HoldState.FIRE || m_holdstate == HoldState.SCOPE_FIRE ){
						// wait until we are at exact position
						if( m_offset_lerp >= 0.99f ){
							// start bolt animation
							m_spinBullet = false;
							m_usestate = UseState.BOLT;
						}
					}
					
					// reset hold if blocked; no going around a stance's pre-frame
					if( m_blocked && m_holdstate != HoldState.BUSY && m_holdstate != HoldState.RELAX ){
						// Being blocked drops every pointing and firing state to RELAX.
						m_holdstate = HoldState.RELAX;
					}
					
					
					// if we are pointing, do allow firing
					if( m_holdstate == HoldState.AIM && m_holdstate_previous == HoldState.AIM && m_offset_lerp > 0.5f || m_holdstate == HoldState.SCOPE ){
						// we are pointing, allow shooting
						if( Input.GetAxis("Fire") > 0.5f ){
							// Audio FX
							GameObject t_audioObject = new GameObject();
							// The shot sound is placed 1.2 units behind the rifle's forward axis
							// and parented so it follows the weapon. KillOnSoundEnd removes it
							// when playback ends.
							t_audioObject.transform.position = transform.position-transform.rotation*Vector3.forward*1.2f;
							t_audioObject.transform.parent = transform;
							AudioSource t_audio = t_audioObject.AddComponent("AudioSource") as AudioSource;
							t_audio.clip = m_sndGunFire;
							t_audio.minDistance = 8.0f;
							t_audio.maxDistance = 200.0f;
							t_audio.rolloffMode = AudioRolloffMode.Logarithmic;
							t_audio.dopplerLevel = 0.0f;
							t_audio.spread = 120.0f;
							t_audio.volume = 2.0f;
							t_audio.Play();
							t_audioObject.AddComponent("KillOnSoundEnd");
							
							// create a ray from the player and check what we hit
							RaycastHit t_hit;
							// Layer mask 1024 makes the shot hit only layer 10, out to 1500 units.
							if( Physics.Raycast(m_camera.position,
							                    m_camera.rotation * Vector3.forward,
							                    out t_hit,
							                    1500.0f, 1024) ){
								GameObject t_destroyable;
								
								// apply blood effect FX
								t_destroyable = (GameObject)Instantiate( m_fxBloodEffect, t_hit.point, Quaternion.FromToRotation(Vector3.forward,t_hit.normal) );
								Destroy( t_destroyable, 5.0f );
								
								// if we hit an alien, changed dead texture
								if( t_hit.transform.GetComponent<AlienCore>() ){
									t_hit.transform.GetComponent<AlienCore>().Shot = true;
								}
							}
							
							// store we are shooting
							if( m_holdstate == HoldState.SCOPE ){
								// A scoped shot kicks less than a hip shot: the punch is -5
								// against -10 in x, and the kick is pulled down by 1 against 5.
								m_holdstate = HoldState.SCOPE_FIRE;
								m_player.GetComponent<PlayerSniper_Movement>().PunchView( new Vector3(-5.0f,0.0f,Random.Range(-3.0f,3.0f)) );
								Vector3 t_kick = Random.onUnitSphere;
								t_kick.x -= 1.0f;
								t_kick.z = 0.0f;
								m_player.GetComponent<PlayerSniper_Movement>().KickView( t_kick );
							} else {
								m_holdstate = HoldState.FIRE;
								m_player.GetComponent<PlayerSniper_Movement>().PunchView( new Vector3(-10.0f,0.0f,Random.Range(-3.0f,3.0f)) );
								Vector3 t_kick = Random.onUnitSphere;
								t_kick.x -= 5.0f;
								t_kick.z = 0.0f;
								m_player.GetComponent<PlayerSniper_Movement>().KickView( t_kick );
							}
						}
					}
				}
			} else if( m_usestate == UseState.BOLT || m_usestate == UseState.BOLT_CLOSE ){
				// reset busy timer since we manually control the bolt
				m_busyTimer = 0.0f;
				
				// ignore any active controls, we can not lose the bolt
				if( m_busy || m_blocked ){
					// enable full camera turning
					m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
					
					// do meaningless bolt movement, player can only watch
					m_holdstate = HoldState.BUSY;
				} else {
					// After a scoped shot the bolt pose waits until Aim is let go; until then the
					// scope stays up.
					if( m_holdstate == HoldState.SCOPE_FIRE ){
						if( Input.GetAxis("Aim") < 0.5f ){
							m_holdstate = HoldState.BOLT;
						}
					} else if( Input.GetAxis("Aim") < 0.5f ){
						// Normalize view speed
						m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
						
						// drop weapon too soon; let weapon keep up for a while
						m_holdstate = HoldState.RELAX;
					} else {
						// slow camera turning while working the bolt
						m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 0.02f );
						// enter bolt operation, do manual moement of bolt
						m_holdstate = HoldState.BOLT;
						
						// Look input drives the bolt instead of the camera. Horizontal input moves
						// the bolt along z, and each axis is capped at 480 degrees per second
						// before the 0.002 scale.
						Vector3 t_rotationDelta = Vector3.zero;
						float t_maxTurnRate = 480.0f; // deg/second
						t_rotationDelta.x -= (Input.GetAxis( "TurnY" )*4.0f+Input.GetAxis( "TurnY_JS" )*Time.deltaTime*100.0f)*5.0f;
						t_rotationDelta.y += (Input.GetAxis( "TurnX" )*4.0f+Input.GetAxis( "TurnX_JS" )*Time.deltaTime*100.0f)*5.0f;
						t_rotationDelta.x = Mathf.Min( Mathf.Abs(t_rotationDelta.x), t_maxTurnRate*Time.deltaTime )*Mathf.Sign(t_rotationDelta.x);
						t_rotationDelta.y = Mathf.Min( Mathf.Abs(t_rotationDelta.y), t_maxTurnRate*Time.deltaTime )*Mathf.Sign(t_rotationDelta.y);
						
						Vector3 t_boltLocalPosition = m_bolt.localPosition;
						t_boltLocalPosition.z += t_rotationDelta.y * 0.002f;
						
						// The bolt opens past z 0.631, which starts the casing spin. It closes
						// below z 0.249, which ends the cycle. The clamp below keeps it within
						// that range.
						if( m_usestate == UseState.BOLT ){
							m_barrelSmokeEffect.m_burn = true;
							// animating upward
							if( t_boltLocalPosition.z > 0.631f ){
								// start bolt close animation (straight in, no delay)
								m_usestate = UseState.BOLT_CLOSE;
								// spin bullet drop
								m_spinBullet = true;
								
								// Audio FX
								GameObject t_audioObject = new GameObject();
								t_audioObject.transform.position = transform.position+transform.rotation*Vector3.forward*0.1f;
								t_audioObject.transform.parent = transform;
								AudioSource t_audio = t_audioObject.AddComponent("AudioSource") as AudioSource;
								t_audio.clip = m_sndBoltOpen;
								t_audio.minDistance = 8.0f;
								t_audio.maxDistance = 200.0f;
								t_audio.rolloffMode = AudioRolloffMode.Logarithmic;
								t_audio.dopplerLevel = 0.0f;
								t_audio.spread = 120.0f;
								t_audio.Play();
								t_audioObject.AddComponent("KillOnSoundEnd");
							}
						} else if( m_usestate == UseState.BOLT_CLOSE ){
							m_barrelSmokeEffect.m_burn = false;
							// animating backward
							if( t_boltLocalPosition.z < 0.249f ){
								// switch hold: we can either still have the rifle on us, or we would have returned to neutral stance
								if( Input.GetAxis("Aim") > 0.5f ){
									m_holdstate = HoldState.SCOPE;
								} else {
									m_holdstate = HoldState.AIM;
								}
								// set back to idle
								m_usestate = UseState.NORMAL;
								
								// restore camera turning
								m_player.GetComponent<PlayerSniper_Movement>().SetTurnSpeed( 1.0f );
								
								// Audio FX
								GameObject t_audioObject = new GameObject();
								t_audioObject.transform.position = transform.position+transform.rotation*Vector3.forward*0.1f;
								t_audioObject.transform.parent = transform;
								AudioSource t_audio = t_audioObject.AddComponent("AudioSource") as AudioSource;
								t_audio.clip = m_sndBoltClose;
								t_audio.minDistance = 8.0f;
								t_audio.maxDistance = 200.0f;
								t_audio.rolloffMode = AudioRolloffMode.Logarithmic;
								t_audio.dopplerLevel = 0.0f;
								t_audio.spread = 120.0f;
								t_audio.Play();
								t_audioObject.AddComponent("KillOnSoundEnd");
							}
						}
						
						// The crossing tests run before this clamp on purpose; after clamping, z
						// can never pass either bound.
						t_boltLocalPosition.z = Mathf.Max(0.249f, Mathf.Min(0.631f, t_boltLocalPosition.z));
						m_bolt.localPosition = t_boltLocalPosition;
					}
				}
			}
		}
		
		
		// While spinning, the bullet is unparented so its local position is in world space. It
		// drifts sideways and follows a parabola y += 0.5t - 2.24t^2 per frame.
		if( m_spinBullet ){
			m_bullet.parent = null;
			
			m_spinBulletTime += Time.deltaTime;
			Vector3 t_bulletLocalPosition = m_bullet.localPosition;
			t_bulletLocalPosition += m_bullet.rotation*Vector3.right*Time.deltaTime*1.7f;
			t_bulletLocalPosition.y += 0.5f*m_spinBulletTime -2.24f*m_spinBulletTime*m_spinBulletTime;
			m_bullet.localPosition = t_bulletLocalPosition;
			
			// bullet roll
			m_bullet.localRotation *= Quaternion.Euler(m_spinBulletAmount*Time.deltaTime,0,0);
		} else {
			m_spinBulletTime = 0.0f;
			
			// Each frame the bullet is not spinning it is reset to its stored pose, and a new spin
			// rate from -180 to 180 degrees per second is picked for the next ejection.
			m_bullet.parent = m_bulletRef;
			m_bullet.localPosition = m_bulletRefPosition;
			m_bullet.localRotation = m_bulletRefRotation;
			m_spinBulletAmount = Random.Range(-180.0f,180.0f);
		}
	}
	
	/// <summary>
	/// Blends the rifle from its pose at the last state change to the new state's target pose over
	/// 0.5 s (lerp rate 2 per second), smoothed by SmoothStep.
	/// </summary>
	void LateUpdate(){
		// rotation offset
		Quaternion t_rotation = Quaternion.identity;
		// position offset
		Vector3 t_position = Vector3.zero;
		
		// apply state changes
		if( m_holdstate_previous != m_holdstate ){
			// store previous position for lerp
			m_offset_rotation_hold = m_offset_rotation;
			m_offset_position_hold = m_offset_position;
			// The old blend progress is kept so that leaving the scope eases the rifle away from
			// the camera from wherever it had reached.
			m_offset_lerp_old = m_offset_lerp;
			m_offset_lerp = 0.0f;
			
			m_holdstate_old = m_holdstate_previous;
			m_holdstate_previous = m_holdstate;
		}
		// global integrate lerp
		m_offset_lerp = Mathf.Min(m_offset_lerp + Time.deltaTime*2.0f,1.0f);
		
		
		if( m_holdstate == HoldState.AIM ){
			t_rotation = Quaternion.Euler(0,180,0);
			t_position = new Vector3(-0.7f,-0.5f,-1.7f);
		} else if( m_holdstate == HoldState.SCOPE || m_holdstate == HoldState.SCOPE_FIRE ){
			if( m_holdstate == HoldState.SCOPE_FIRE ){
				// A scoped shot pins the blend at full so the rifle stays at the eye for the whole
				// bolt cycle.
				m_offset_lerp = 1.0f;
			}
			
			t_rotation = Quaternion.Euler(0,180,0);
			t_position = new Vector3(0.0f,0.0f,-1.3f);
		} else if( m_holdstate == HoldState.BOLT ){
			t_rotation = Quaternion.Euler(20,110,0);
			t_position = new Vector3(-0.7f,0.1f,-0.7f);
		} else if( m_holdstate == HoldState.RELAX ){
			t_rotation = Quaternion.Euler(0,120,0);
			t_position = new Vector3(-0.7f,-0.5f,-0.7f);
		} else if( m_holdstate == HoldState.BUSY ){
			t_rotation = Quaternion.Euler(80,180,-10);
			t_position = new Vector3(-1.0f,-0.7f, 1.0f);
		} else if( m_holdstate == HoldState.FIRE ){
			// keep lerp close to register full-extension of weapons
			m_offset_lerp = Mathf.Max( m_offset_lerp, 0.2f );
			m_offset_lerp = Mathf.Min(m_offset_lerp + Time.deltaTime*2.0f,1.0f);
			
			t_rotation = Quaternion.Euler(15,180,0);
			t_position = new Vector3(-0.5f,-0.2f,0.0f);
		}
		
		// update offset from current stance if changed
		float t_offsetLerpAmount = Mathf.SmoothStep(0.0f,1.0f,m_offset_lerp);
		m_offset_rotation = Quaternion.Slerp( m_offset_rotation_hold, t_rotation, t_offsetLerpAmount );
		m_offset_position = Vector3.Lerp( m_offset_position_hold, t_position, t_offsetLerpAmount );
		
		// update holstertime; slide gun down
		if( m_holsterTime > 0.0f ){
			if( m_holstered ){
				// When holstered, the rifle is drawn up from an offset of (0,1,2); when
				// unholstered, it slides down to that offset as the timer falls from 1 to 0.
				m_offset_position += new Vector3(0.0f,1.0f,2.0f)*Mathf.SmoothStep(0.0f,1.0f,GetHolsterPercent());
			} else {
				m_offset_position += new Vector3(0.0f,1.0f,2.0f)*Mathf.SmoothStep(0.0f,1.0f,1.0f-GetHolsterPercent());
			}
		}
		
		// totally follow camera view
		transform.rotation = m_camera.rotation * m_offset_rotation;
		Vector3 t_newPosition;
		// An idle bob of ±0.02 is added both to the height and, rotated, to the offset.
		float t_idleMotion = Mathf.Sin(Time.time)*.02f;
		t_newPosition = m_player.position;
		t_newPosition.y = m_camera.position.y+t_idleMotion;
		t_newPosition += transform.rotation*(m_offset_position+new Vector3(0.0f,t_idleMotion,0.0f));
		transform.position = t_newPosition;
		
		if( m_holdstate == HoldState.SCOPE || m_holdstate == HoldState.SCOPE_FIRE ){
			// In scope the rifle is pulled to 1.1 units in front of the camera. Just after leaving
			// scope it eases back out from that point.
			transform.position = Vector3.Lerp( transform.position, m_camera.position - (m_camera.rotation)*new Vector3(0.0f,0.0f,-1.1f), t_offsetLerpAmount );
		} else if( m_holdstate_old == HoldState.SCOPE || m_holdstate_old == HoldState.SCOPE_FIRE ){
			transform.position = Vector3.Lerp( transform.position, m_camera.position - (m_camera.rotation)*new Vector3(0.0f,0.0f,-1.1f), (1.0f-t_offsetLerpAmount)*m_offset_lerp_old );
		}
	}
}
