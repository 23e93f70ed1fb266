/*
 * Drives the player ship every frame. It reads keyboard, gamepad (through InputManager), mouse or
 * touch input to fire bullets or a laser, and moves the ship within a rectangle on the X/Z plane.
 * The ship yaws and rolls toward its direction of travel, and its two engine emitters are set to
 * match. Touch state is shared through the static fields of GUIGame, and settings are read from
 * GUISettingss. Collisions in OnTriggerEnter take health from enemies and their bullets, or hand
 * powerups to AddPowerup. When health reaches zero the ship explodes and Update stops acting.
 * Start must run before Update, because it sets the movement limits, finds the emitters and lays
 * out the touch areas.
 */
using UnityEngine;

// THIS SCRIPT USES THE UNITYSCRIPT INPUTMANAGER SCRIPT TO SUPPORT GAMEPADS

[System.Serializable]
public class HeroController : MonoBehaviour {
	
	public GameObject bullet;
	public GameObject shield;
	public GameObject laser;
	
	public AudioClip sndExplosion;
	/// <summary>
	/// Indexed with 0 when fireType is below 3, otherwise with fireType - 2, so types 3, 4 and 5
	/// use entries 1, 2 and 3.
	/// </summary>
	public AudioClip[] sndShots;
	public AudioClip sndPowerUp;
	public AudioClip sndPowerDown;
	
	/// <summary>
	/// Lowered by bullet damage or by an enemy's own health in OnTriggerEnter; at zero or below the
	/// ship is destroyed.
	/// </summary>
	public int health;
	
	/// <summary>
	/// Copied into the inner limits in Start. X is clamped to ±horLimit and Z to the range from
	/// -verLimit + 6 up to verLimit; for example, verLimit 30 allows Z from -24 to 30.
	/// </summary>
	public float horLimit;
	public float verLimit;

	public float movSpeed;
	/// <summary>
	/// Minimum seconds between shots. AddPowerup sets it to 0.3, or 0.15 for type 2, and it is
	/// reset to 0.6 when a powerup expires.
	/// </summary>
	public float fireFrequency;
	
	/// <summary>
	/// Start sets this to 1. Values below 3 fire one bullet, 3 and 4 fire three bullets, and 5 or
	/// more fire the laser. When a powerup expires the value becomes 0.
	/// </summary>
	public int fireType;
	/// <summary>
	/// Seconds after AddPowerup before the weapon falls back. The check only runs in frames that
	/// have a fire input.
	/// </summary>
	public float powerupTimeLimit;
	
	public float maxRotAngle;
	public float rotInc;
	
	public float maxTiltAngle;
	public float tiltInc;
	
	public Transform Nave;
	
	// Designs
	public Material[] Designs;
	
	/// <summary>
	/// Working copies of the ship's Z and X for this frame, written back after clamping.
	/// </summary>
	private float verMove;
	private float horMove;
	
	private float innerHorLimit;
	private float innerVerLimit;
	
	/// <summary>
	/// Seconds since the last shot, measured from fireOffsetTime.
	/// </summary>
	private float fireTimer;
	private float fireOffsetTime;
	
	private float powerupTimer;
	private float powerupOffsetTime;
	
	/// <summary>
	/// Rotations for the two side bullets of the triple shot.
	/// </summary>
	private Quaternion extraBull1Rot;
	private Quaternion extraBull2Rot;
	
	/// <summary>
	/// The live shield instance, which follows the ship. While it is non-null, further shield
	/// powerups create nothing.
	/// </summary>
	private GameObject inShield;
	private bool shootingLaser;
	private float laserTimer;
	private float laserOffsetTime;
	private Quaternion laserRot;
	
	private Detonator detonator;
	/// <summary>
	/// Cleared on death, which makes Update skip all input and movement.
	/// </summary>
	private bool isActive;
	
	// TOUCH AND ORIENTATION VARIABLES
	private Vector3 screenSpace;
	/// <summary>
	/// Exhaust emitters whose local Z velocity shows thrust.
	/// </summary>
	private ParticleEmitter engineLeft;
	private ParticleEmitter engineRight;
	/// <summary>
	/// Direction of movement this frame, read by the ENGINES region. Keys set it to unit steps,
	/// while pointer control sets it to the raw world offset.
	/// </summary>
	private Vector2 cartesian;
	private bool isMobile;
	private bool mobileFire;
	
	// BUTTONS
	private Rect buttonRect;
	/// <summary>
	/// In touch coordinates, whose origin is the bottom-left corner, buttonRect is the bottom-right
	/// square and padRect the bottom-left one.
	/// </summary>
	private Rect padRect;
	private float offset;
	private bool buttonRotated;
	
	// FINGER IDS
	private int buttonTouchNum;
	private int slideTouchNum;
	
	// JOYSTICK
	private Vector2 joyCenter;
	/// <summary>
	/// Joystick radius in pixels; offsets beyond it are clamped.
	/// </summary>
	private float maxMove;
	/// <summary>
	/// Scale from the reference width to the real screen; inverseMult converts pixels back into
	/// reference units.
	/// </summary>
	private float mult;
	private float inverseMult;
	
	/// <summary>
	/// Both finger ids start at -1, so no touch is tracked before the first one is claimed.
	/// </summary>
	public HeroController() {
		buttonTouchNum = -1;
		slideTouchNum = -1;
	}
	
	public virtual void Start() {	
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			isMobile = true;
		
		// Designs must have an entry at GUISettingss.fighterColor, and Nave must carry a
		// MeshRenderer.
		MeshRenderer switchMaterial = (MeshRenderer) Nave.GetComponent( typeof(MeshRenderer) ); //MATERIALS
		switchMaterial.material = Designs[GUISettingss.fighterColor];
		//END MATERIALS
		
		innerHorLimit = horLimit;
		innerVerLimit = verLimit;
		
		fireType = 1;
		extraBull1Rot = Quaternion.identity;
		extraBull2Rot = Quaternion.identity;
		
		laserRot = Quaternion.identity;
		laserRot.eulerAngles = new Vector3(90, laserRot.eulerAngles.y, laserRot.eulerAngles.z);
		shootingLaser = false;
		
		detonator = (Detonator) gameObject.GetComponent( typeof(Detonator) );
		
		isActive = true;

		// The world origin's screen depth is stored once and later passed to ScreenToWorldPoint.
		// Touch and mouse points are therefore projected at that depth.
		screenSpace = Camera.main.WorldToScreenPoint( new Vector3(0,0,0) );
		
		// The AudioSource volume is set from GUISettingss.volumeFX.
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		
		// The first two ParticleEmitters among the children are taken as the right and left
		// engines, so the child order decides which is which.
		engineRight = (ParticleEmitter) gameObject.GetComponentsInChildren( typeof(ParticleEmitter) )[0];
		engineLeft = (ParticleEmitter) gameObject.GetComponentsInChildren( typeof(ParticleEmitter) )[1];
		
		cartesian = new Vector2(0, 0);
		
		// JOYSTICK GRAPHICS
		mult = (1.0F * Screen.width / GUISettingss.widthLimit);
		inverseMult = 1 / mult;
		
		buttonRect = new Rect(Screen.width - 240 * mult, 0, 240 * mult, 240 * mult);
		padRect = new Rect(0, 0, 240 * mult, 240 * mult);
		joyCenter = new Vector2(140 * mult, 140 * mult);
		maxMove = 70 * mult;
		// World units added to the touch point's Z in mobile pointer control.
		offset = 8F;
		
		buttonRotated = false;
	}
	
	/// <summary>
	/// Order per frame: firing, key/pad/joystick movement, pointer following, engine exhaust,
	/// shield follow.
	/// </summary>
	public virtual void Update() {
		Vector2 mousePos = default(Vector2);
		Vector3 diff = default(Vector3);
		
		// Sound pitch tracks Time.timeScale, so effects slow down with the game.
		GetComponent<AudioSource>().pitch = Time.timeScale;
		
		if(isActive) {
			#region FIRING
			
			// A touch that begins inside buttonRect claims the fire button and sets mobileFire for
			// a single shot attempt. The button is released when that same finger ends.
			if(!GUISettingss.enableAutoFire && isMobile) {
				int touchCount = Input.touchCount;
		
	        	if(touchCount > 0) {
					for(int i = 0; i < touchCount; i++) {
			        	Touch touch = Input.GetTouch(i);
						
						if( touch.phase == TouchPhase.Began && buttonRect.Contains(touch.position) ) {
							this.buttonTouchNum = touch.fingerId;
							GUIGame.buttonPressed = true;
							this.mobileFire = true;
						}
						
						if( GUIGame.buttonPressed && touch.fingerId == buttonTouchNum && touch.phase == TouchPhase.Ended ) {
							this.buttonTouchNum = -1;
							GUIGame.buttonPressed = false;
						}
					}
				}
			}
			
			fireTimer = Time.time - fireOffsetTime;
			
			if( GUISettingss.enableAutoFire || Input.GetButtonDown("Fire") || (!isMobile && Input.GetKeyDown(KeyCode.Mouse0) ) || InputManager.GetButton("A", 1) || mobileFire ) {
				// mobileFire is consumed here, so each tap on the button gives one attempt.
				mobileFire = false;
				
				// Elapsed time wraps every 60 seconds. For example, 61.0 s since the last shot
				// reads as 1.0, which is above a fireFrequency of 0.3, so a shot fires.
				if(fireTimer % 60 > fireFrequency) {
					
					if(fireType < 3) {
						GetComponent<AudioSource>().PlayOneShot(sndShots[0]);
						Instantiate(bullet, transform.position + transform.forward * 3.5F, transform.rotation);
					}
					else if(fireType < 5)
					{						
						// The side rotations are reset to the ship's rotation on every shot. Type
						// 3 fires parallel bullets, and type 4 spreads them by ±20° yaw; this
						// replaces the ±40° set in AddPowerup.
						extraBull1Rot = transform.rotation;
						extraBull2Rot = transform.rotation;
						
						if(fireType == 4) {
							extraBull1Rot.eulerAngles = new Vector3(extraBull1Rot.eulerAngles.x, extraBull1Rot.eulerAngles.y + 20, extraBull1Rot.eulerAngles.z);
							extraBull2Rot.eulerAngles = new Vector3(extraBull2Rot.eulerAngles.x, extraBull2Rot.eulerAngles.y - 20, extraBull2Rot.eulerAngles.z);
						}
						
						GetComponent<AudioSource>().PlayOneShot(sndShots[fireType - 2]);
						
						// The centre bullet spawns 5.5 units ahead; the side bullets spawn 1.5
						// ahead and 2.5 to the right and left.
						Instantiate(bullet, transform.position + transform.forward * 5.5F, transform.rotation);
						Instantiate(bullet, transform.position + transform.forward * 1.5F + transform.right * 2.5F, extraBull1Rot);
						Instantiate(bullet, transform.position + transform.forward * 1.5F - transform.right * 2.5F, extraBull2Rot);
					}
					else if(!shootingLaser) {
						shootingLaser = true;
						// The value is clamped to 5, so the sound index stays at 3 for any higher
						// type.
						if(fireType > 5)
							fireType = 5;
						GetComponent<AudioSource>().PlayOneShot(sndShots[fireType - 2]);
						Instantiate(laser, transform.position + transform.forward * 25.5F, transform.rotation);
						laserOffsetTime = Time.time;
					}
					// This runs even when the laser is still active and nothing fired, so holding
					// fire restarts the wait.
					fireOffsetTime = Time.time;
				}
				
				if(fireType > 1) {
					// For example, with powerupTimeLimit 10 and fire held, the powerup ends on the
					// first fire frame more than 10 s after AddPowerup.
					powerupTimer = Time.time - powerupOffsetTime;
					if( powerupTimer % 60 > powerupTimeLimit) {
						GetComponent<AudioSource>().PlayOneShot(sndPowerDown);
						fireType = 0;
						fireFrequency = 0.6F;
						shootingLaser = false;
					}	
				}
			}
			
			if(shootingLaser) {
				// Blocks a new laser for 0.7 s after one is spawned.
				laserTimer = Time.time - laserOffsetTime;
				if( laserTimer % 60 > 0.7F) {
					shootingLaser = false;
				}	
			}
			
			#endregion
			
			#region DIRECTION
			int dpadX = 0;
			int dpadY = 0;
			// MOBILE CONTROL INPUTS
			if(!GUISettingss.mouseControl && isMobile) {
				int touchCount = Input.touchCount;
		
	        	if(touchCount > 0) {
					for(int i = 0; i < touchCount; i++) {
			        	Touch touch = Input.GetTouch(i);
						
						if( (this.slideTouchNum == -1 && padRect.Contains(touch.position) ) || touch.fingerId == this.slideTouchNum) {
							this.slideTouchNum = touch.fingerId;
							// For example, with mult 2 a touch 100 px right of the centre gives
							// deltaX 50. The threshold is 0.3 × 140 × 0.5 = 21, so dpadX becomes
							// 1. A finger below the centre makes deltaY positive and dpadY -1.
							var pos = touch.position - joyCenter;
							pos = Vector2.ClampMagnitude (pos, maxMove);
							
							GUIGame.deltaX = (int) (pos.x * inverseMult);
							GUIGame.deltaY = (int) (-pos.y * inverseMult);
							
							if( ( GUIGame.deltaX > maxMove * inverseMult * 0.3F ) ) {
								dpadX = 1;
							}
							
							if( ( GUIGame.deltaX < -maxMove * inverseMult * 0.3F ) ) {
								dpadX = -1;
							}
							
							if( ( GUIGame.deltaY > maxMove * inverseMult * 0.3F) ) {
								dpadY = -1;
							}
							
							if( ( GUIGame.deltaY < -maxMove * inverseMult * 0.3F ) ) {
								dpadY = 1;
							}
						}
						
						if( touch.fingerId == this.slideTouchNum && touch.phase == TouchPhase.Ended ) {
							this.slideTouchNum = -1;
							GUIGame.deltaX = 0;
							GUIGame.deltaY = 0;
						}
					}
				}
				else {
					// With no touches the steering finger and joystick deltas are cleared, so a
					// lost touch-end cannot leave the stick held.
					this.slideTouchNum = -1;
					GUIGame.deltaX = 0;
					GUIGame.deltaY = 0;
				}
			}

			cartesian.x = 0;
			cartesian.y = 0;
			
			verMove = transform.position.z;
			horMove = transform.position.x;
			// When both axes are active, 0.7071 (about 1/√2) keeps diagonal speed equal to
			// straight speed. Keyboard axes must pass 0.4 and stick axes 0.5.
			float diag = 1;
			
			if( Mathf.Abs( Input.GetAxis("Vertical") ) > 0.4F || Mathf.Abs( InputManager.GetAxis("LY", 1) ) > 0.5F || InputManager.GetButton("DPU", 1) || InputManager.GetButton("DPD", 1) || dpadY != 0) {
				if( Mathf.Abs( Input.GetAxis("Horizontal") ) > 0.4F || Mathf.Abs( InputManager.GetAxis("LX", 1) ) > 0.5F || InputManager.GetButton("DPL", 1) || InputManager.GetButton("DPR", 1) || dpadX != 0)
					diag = 0.7071F;
			}
			
			// Up wins over down when both are pressed.
			if( Input.GetAxis("Vertical") > 0.4F || InputManager.GetAxis("LY", 1) > 0.5F || InputManager.GetButton("DPU", 1) || dpadY == 1) {
				verMove = verMove + Time.deltaTime * movSpeed * diag;
				
				if(verMove > innerVerLimit)
					verMove = innerVerLimit;

				cartesian.y = 1;
			}
			else if( Input.GetAxis("Vertical") < -0.4F || InputManager.GetAxis("LY", 1) < -0.5F || InputManager.GetButton("DPD", 1) || dpadY == -1) {
				verMove = verMove - Time.deltaTime * movSpeed * diag;
				
				if(verMove < -innerVerLimit + 6)
					verMove = -innerVerLimit + 6;
				
				// While reversing, exhaust that is at or below -10 is raised by 1.
				if(engineLeft.localVelocity.z <= -10)
					SetVelocityZ(engineLeft, engineLeft.localVelocity.z + 1);
				if(engineRight.localVelocity.z <= -10)
					SetVelocityZ(engineRight, engineRight.localVelocity.z + 1);
				
				cartesian.y = -1;
			}
			
			// Left wins over right. Moving left lowers yaw and raises roll.
			if( Input.GetAxis("Horizontal") < -0.4F || InputManager.GetAxis("LX", 1) < -0.5F || InputManager.GetButton("DPL", 1) || dpadX == -1) {
				horMove = horMove - Time.deltaTime * movSpeed * diag;
				
				if(horMove < -innerHorLimit)
					horMove = -innerHorLimit;
				
				if(GUISettingss.isRotationEnabled) {
					buttonRotated = true;
					SetEulerY(transform.eulerAngles.y - rotInc);
					// eulerAngles reports 0 to 360, so negative yaw shows up above 180. For
					// example, with maxRotAngle 30, a yaw of 320 gives -40 < -30, so yaw is set to
					// -30.
					if(transform.eulerAngles.y - 360 < -maxRotAngle && transform.eulerAngles.y > 180) {
						SetEulerY(-maxRotAngle);
					}
				}
					
				SetEulerZ(transform.eulerAngles.z + tiltInc);
				if(transform.eulerAngles.z > maxTiltAngle && transform.eulerAngles.z < 180) {
					SetEulerZ(maxTiltAngle);
				}
				
				cartesian.x = -1;
			}
			else if( Input.GetAxis("Horizontal") > 0.4F || InputManager.GetAxis("LX", 1) > 0.5F || InputManager.GetButton("DPR", 1) || dpadX == 1) {
				horMove = horMove + Time.deltaTime * movSpeed * diag;
				
				if(horMove > innerHorLimit)
					horMove = innerHorLimit;
				
				if(GUISettingss.isRotationEnabled) {
					buttonRotated = true;
					SetEulerY(transform.eulerAngles.y + rotInc);
					if(transform.eulerAngles.y > maxRotAngle && transform.eulerAngles.y < 180) {
						SetEulerY(maxRotAngle);
					}
				}
				
				SetEulerZ(transform.eulerAngles.z - tiltInc);
				if(transform.eulerAngles.z - 360 < -maxTiltAngle && transform.eulerAngles.z > 180) {
					SetEulerZ(-maxTiltAngle);
				}
				
				cartesian.x = 1;
			}
			else {
				// With no horizontal input, yaw and roll step back toward 0 and snap to 0 within
				// 5°. buttonRotated records that keys turned the ship, and it suppresses yaw and
				// roll recentering in the pointer section.
				if(GUISettingss.isRotationEnabled && buttonRotated) {
					if(transform.eulerAngles.y < 360 && transform.eulerAngles.y > 180)
						SetEulerY(transform.eulerAngles.y + rotInc);
					else if(transform.eulerAngles.y < 180)
						SetEulerY(transform.eulerAngles.y - rotInc);
					
					if(transform.eulerAngles.y < 5 || transform.eulerAngles.y > 355) {
						SetEulerY(0);
						buttonRotated = false;
					}
				}
				
				if(transform.eulerAngles.z < 360 && transform.eulerAngles.z > 180)
					SetEulerZ(transform.eulerAngles.z + tiltInc);
				else if(transform.eulerAngles.z < 180)
					SetEulerZ(transform.eulerAngles.z - tiltInc);
				
				if(transform.eulerAngles.z < 5 || transform.eulerAngles.z > 355)
					SetEulerZ(0);
			}
			
			// Writes the clamped X and Z back to the transform.
			SetPositionX(horMove);
			SetPositionZ(verMove);
			
			#endregion
			
			#region MOUSE
			// The ship follows the pointer. On mobile, the first free finger outside the fire
			// button (or any finger with auto-fire on) becomes the steering finger.
			if(GUISettingss.mouseControl) {
				if(isMobile) {
					bool hasAMove = false;
					int touchCount = Input.touchCount;
		        	if(touchCount > 0) {
						for(int i = 0; i < touchCount; i++) {
				        	Touch touch = Input.GetTouch(i);
							
							if( this.slideTouchNum == -1 || touch.fingerId == this.slideTouchNum ) {
								if( GUISettingss.enableAutoFire || ( !GUISettingss.enableAutoFire && !buttonRect.Contains( touch.position ) ) ) {
									this.slideTouchNum = touch.fingerId;
									mousePos = touch.position;
									hasAMove = true;
								}
							}	
							if( touch.fingerId == this.slideTouchNum && touch.phase == TouchPhase.Ended )
								this.slideTouchNum = -1;
						}
					}
					else
						this.slideTouchNum = -1;
					
					if(hasAMove) {
						// Offset from the ship to the world point under the finger.
						diff = Camera.main.ScreenToWorldPoint( new Vector3(mousePos.x, mousePos.y, screenSpace.z) ) - transform.position;
						diff.z = diff.z + offset; // DISTANCE BETWEEN FEET AND FINGER
						cartesian = new Vector2(diff.x, diff.z);
					}
				}
				else {
					diff = Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z) ) - transform.position;
					cartesian = new Vector2(diff.x, diff.z);
				}
				
				// Mouse Rotation
				if(GUISettingss.isRotationEnabled) {
					// Yaw and roll only change when the pointer is more than 2 units to either
					// side.
					if(diff.x > 2) {
						SetEulerY(transform.eulerAngles.y + rotInc);
						if(transform.eulerAngles.y > maxRotAngle && transform.eulerAngles.y < 180) {
							SetEulerY(maxRotAngle);
						}
					}
					else if(diff.x < -2) {
						SetEulerY(transform.eulerAngles.y - rotInc);
						if(transform.eulerAngles.y - 360 < -maxRotAngle && transform.eulerAngles.y > 180) {
							SetEulerY(-maxRotAngle);
						}
					}
					else if(!buttonRotated) {
						if(transform.eulerAngles.y < 360 && transform.eulerAngles.y > 180)
							SetEulerY(transform.eulerAngles.y + rotInc);
						else if(transform.eulerAngles.y < 180)
							SetEulerY(transform.eulerAngles.y - rotInc);
						
						if(transform.eulerAngles.y < 5 || transform.eulerAngles.y > 355) {
							SetEulerY(0);
						}
					}
				}

				if(diff.x < -2) {
					SetEulerZ(transform.eulerAngles.z + tiltInc);
					if(transform.eulerAngles.z > maxTiltAngle && transform.eulerAngles.z < 180) {
						SetEulerZ(maxTiltAngle);
					}
				}
				else if(diff.x > 2) {
					SetEulerZ(transform.eulerAngles.z - tiltInc);
					if(transform.eulerAngles.z - 360 < -maxTiltAngle && transform.eulerAngles.z > 180) {
						SetEulerZ(-maxTiltAngle);
					}
				}
				else if(!buttonRotated) {
					if(transform.eulerAngles.z < 360 && transform.eulerAngles.z > 180)
						SetEulerZ(transform.eulerAngles.z + tiltInc);
					else if(transform.eulerAngles.z < 180)
						SetEulerZ(transform.eulerAngles.z - tiltInc);
					
					if(transform.eulerAngles.z < 5 || transform.eulerAngles.z > 355)
						SetEulerZ(0);
				}
				
				// Beyond 5 units the ship moves at movSpeed toward the target. Between 0.5 and 5
				// it lerps a unit step by deltaTime × movSpeed, which slows it near the target.
				// Under 0.5 it stays put. Both cases clamp to the same bounds as key movement.
				if(diff.magnitude > 5) {
					transform.position = transform.position + diff.normalized * Time.deltaTime * movSpeed;
					if(transform.position.x > innerHorLimit)
						SetPositionX(innerHorLimit);
					if(transform.position.x < -innerHorLimit)
						SetPositionX(-innerHorLimit);
					if(transform.position.z > innerVerLimit)
						SetPositionZ(innerVerLimit);
					if(transform.position.z < -innerVerLimit + 6)
						SetPositionZ(-innerVerLimit + 6);
				}
				else if(diff.magnitude > 0.5F) {
					transform.position = Vector3.Lerp(transform.position, transform.position + diff.normalized, Time.deltaTime * movSpeed);
					if(transform.position.x > innerHorLimit)
						SetPositionX(innerHorLimit);
					if(transform.position.x < -innerHorLimit)
						SetPositionX(-innerHorLimit);
					if(transform.position.z > innerVerLimit)
						SetPositionZ(innerVerLimit);
					if(transform.position.z < -innerVerLimit + 6)
						SetPositionZ(-innerVerLimit + 6);
				}	
			}
			#endregion
			
			#region ENGINES
			// Forward motion gives -20 exhaust, with -15 on the engine on the side being turned
			// toward. Other motion gives -10/-15, and no motion gives -15 on both.
			if(cartesian.magnitude > 0) {
				if(cartesian.y > 0) {
					if(cartesian.x > 0) {
						SetVelocityZ(engineLeft, -20);
						SetVelocityZ(engineRight, -15);
					}
					else if(cartesian.x < 0) {
						SetVelocityZ(engineLeft, -15);
						SetVelocityZ(engineRight, -20);
					}
					else {
						SetVelocityZ(engineLeft, -20);
						SetVelocityZ(engineRight, -20);
					}
				}
				else {
					if(cartesian.x > 0) {
						SetVelocityZ(engineLeft, -15);
						SetVelocityZ(engineRight, -10);
					}
					else if(cartesian.x < 0) {
						SetVelocityZ(engineLeft, -10);
						SetVelocityZ(engineRight, -15);
					}
					else {
						SetVelocityZ(engineLeft, -10);
						SetVelocityZ(engineRight, -10);
					}
				}
			}
			else {
				SetVelocityZ(engineLeft, -15);
				SetVelocityZ(engineRight, -15);
			}
			#endregion
			
			// Keeps the shield on the ship's position.
			if(inShield != null)
				inShield.transform.position = transform.position;
		}
	}
	
	/// <summary>
	/// Objects are recognised by name substring. "enemyBullet" and "enemy_p" are tested before
	/// "enemy" because both contain it. Enemies cost health equal to their own health.
	/// </summary>
	public virtual void OnTriggerEnter( Collider other ) {
		if(other.gameObject.name.IndexOf("enemyBullet") != -1) {
			health = health - ((EnemyBulletController) other.gameObject.GetComponent( typeof(EnemyBulletController) )).damage;
			Destroy(other.gameObject);
		}
		else if(other.gameObject.name.IndexOf("enemy_p") != -1) {
			health = health - ((EnemyPController) other.gameObject.GetComponent( typeof(EnemyPController) )).health;
			((EnemyPController) other.gameObject.GetComponent( typeof(EnemyPController) )).UpdateWhenCollission();
		}
		else if(other.gameObject.name.IndexOf("enemy") != -1) {
			health = health - ((EnemyController) other.gameObject.GetComponent( typeof(EnemyController) )).health;
			((EnemyController) other.gameObject.GetComponent( typeof(EnemyController) )).UpdateWhenCollission();
		}
		else if(other.gameObject.name.IndexOf("powerup") != -1) {
			GetComponent<AudioSource>().PlayOneShot(sndPowerUp);
			AddPowerup(((PowerupController) other.GetComponent( typeof(PowerupController) )).powerupType);
			Destroy(other.gameObject);	
		}
		
		// On death the ship explodes, stops acting and moves to Z -10000. The shared touch state
		// in GUIGame is also cleared, so no button or stick stays held.
		if(health <= 0) {
			detonator.Explode();
			GetComponent<AudioSource>().PlayOneShot(sndExplosion);
			isActive = false;
			SetPositionZ(-10000);
			buttonTouchNum = -1;
			GUIGame.buttonPressed = false;
			slideTouchNum = -1;
			GUIGame.deltaX = 0;
			GUIGame.deltaY = 0;
		}
	}
	
	/// <summary>
	/// Types above 1 set the weapon and restart the expiry timer. Type 1 makes a shield if there is
	/// none, and type 0 sets GUISettingss.isFreezing. Negative types do nothing.
	/// </summary>
	public virtual void AddPowerup( int powerupType ) {
		if(powerupType > 1) {
			fireType = powerupType;
			fireFrequency = 0.3F;
			
			if(fireType == 2)
				fireFrequency = 0.15F;
			else if(fireType == 3) {
				extraBull1Rot = transform.rotation;
				extraBull2Rot = transform.rotation;
			}
			else if(fireType == 4) {
				extraBull1Rot = transform.rotation;
				extraBull2Rot = transform.rotation;
				extraBull1Rot.eulerAngles = new Vector3(extraBull1Rot.eulerAngles.x, extraBull1Rot.eulerAngles.y + 40, extraBull1Rot.eulerAngles.z);
				extraBull2Rot.eulerAngles = new Vector3(extraBull2Rot.eulerAngles.x, extraBull2Rot.eulerAngles.y - 40, extraBull2Rot.eulerAngles.z);
			}
			
			powerupOffsetTime = Time.time;
		}
		else if(powerupType == 1 && inShield == null)
			inShield = Instantiate(shield, new Vector3(transform.position.x, 0, transform.position.z + 1), Quaternion.identity) as GameObject;
		else if(powerupType == 0)
			GUISettingss.isFreezing = true;
	}
	
	/// <summary>
	/// Transform properties return Vector3 copies, so this helper and the ones below change a copy
	/// and assign it back.
	/// </summary>
	private void SetEulerY( float value ) {
		Vector3 angles = transform.eulerAngles;
		angles.y = value;
		transform.eulerAngles = angles;
	}
	
	private void SetEulerZ( float value ) {
		Vector3 angles = transform.eulerAngles;
		angles.z = value;
		transform.eulerAngles = angles;
	}
	
	private void SetPositionX( float value ) {
		Vector3 position = transform.position;
		position.x = value;
		transform.position = position;
	}
	
	private void SetPositionZ( float value ) {
		Vector3 position = transform.position;
		position.z = value;
		transform.position = position;
	}
	
	/// <summary>
	/// localVelocity is also a copy, so only its Z is changed and the whole vector is written back.
	/// </summary>
	private void SetVelocityZ( ParticleEmitter engine, float value ) {
		Vector3 velocity = engine.localVelocity;
		velocity.z = value;
		engine.localVelocity = velocity;
	}
	
	public virtual void Main() {}
}
