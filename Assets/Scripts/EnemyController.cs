using UnityEngine;

[System.Serializable]
public class EnemyController : MonoBehaviour {

	// objects
	public GameObject squadObj;
	public GameObject bullet;
	
	// sound effects
	public AudioClip sndExplosion;
	public AudioClip sndFlight;
	public AudioClip sndShot;
	public AudioClip sndSlide;
	
	// public variables (squad version)
	public int health;	// health points
	public int score;	// how much is taken out of enemies remains
	public float initialSpeed;	// starting speed
	public float fallSpeed;     // fall speed
	public float speedIncFactor;	// increasing factor
	public float angleStep;		// angle step after which the enemy is at position (degrees)
	public float angleSpeed;	// how fast angles are increased/decreased (per second)
	public Vector3 destination;	// target point for entering
	public int[] dropFlightRoutes;	// contains route numbers that are avaible to the object in flight from start
	public float fireFrequency;	// frequency of shots per a certain time
	public bool isActive;	// true if it's time to attack, makes collission possible
	public bool isDisposable; // true if can be destroyed immidiately
	public bool isFlying;	// true if falling (attack)

	// shooting
	public float shootingAngle;	// for squad, angle from 'down' direction

	// private variables (squad version)
	private Vector3 lookingAt;	// placed vector
	private float destAngle;	// destination angle (degrees)
	private float[] zigZagAngles;	// angles for making zig-zag path
	private int zigZagIndex;		// for counting current angle from array
	private int currentPath;		// which path does enemy has to follow
	private int pathSteps;			// this way the enemy will determine when to change path
	private int pathCurrStep;		// when is equal to pathSteps then new path will be chosen
	private int[] innerFlightPlan;	// which flight routes are available for this enemy type in the second half of game
	private int numOfPhases;		// number of phases to reach or exit the position
	private int phase;				// counter of those phases
	private float innerTimeLimit;	// how long the enemy will in a normal mode before it attacks

	// timing
	private float timer;		// counter
	private float offsetTime;	// time of creation/respawning/restarting
	
	// enabling movement
	private bool initialFlight;	// true if it's time to go to the position
	private bool isToMove;		// enabler of movement in normal mode

	// controller objects (squad version)
	private EnemiesController manager;	// main enemy controller (to attack)
	private GameObject manObj;	// used for movement the object in the second half of the game
	
	// steps
	private float speed;	// current speed
	
	// finite state machine (FSM)
	private float fireTimer;		// enemy control of firing
	private float fireOffsetTime;	// time of each shot
	
	// additional movement variables
	private float strafeSpeed;		// keeps speed during squad enemy moves horizontaly (sideways)
	private float strafeTimer;		// counter of sideways movement
	private float strafeOffsetTime;	// time of beginning strafing
	private float strafeWaitTime;	// limits the enemy's time while strafing
	private bool beginStrafe;		// allows strafing when clear
	private int formPosition;		// position in the firing squad (-1 - left, 1 - right, 0 - middle)

	// other effects
	private Detonator detonator;	// calls returns a demolized version of the object

	// rotation variables
	private float zStep;	// stores amount of rotation (angle value)
	private float intAngleFactor; // how many times will be rotated per second
	
	// movement check
	private bool bellowLimit;	// true if vertical position is lower than boundary
	
	// when changing the path this variable takes a right time before path is changed
	private float lerpOffsetTime;	// markes a start time when this path object was created


	public virtual void  Start (){
		// initial variables
		intAngleFactor = 1 / angleStep;
		initialFlight = true;
		currentPath = 0;
		phase = 0;
		numOfPhases = 1;
		// Level 1 uses initialSpeed. Example: initialSpeed 10, speedIncFactor 1, level 3 gives
		// 11.2.
		speed = initialSpeed + (GUISettingss.level - 1) * speedIncFactor * 0.6f;
		pathSteps = 20;
		pathCurrStep = 0;
		strafeSpeed = 0;
		strafeTimer = 0;
		strafeWaitTime = 0;
		strafeOffsetTime = Time.time;
		beginStrafe = true;
		zigZagAngles = new float[2];
		
		// get objects
		manager = (EnemiesController)FindObjectOfType(typeof(EnemiesController));
		
		// as for finite state machine
		fireOffsetTime = Time.time;

		// get objects
		manObj = GameObject.Find("Manager");
		
		// is object in air
		isFlying = false;
		
		// get detonator
		detonator = (Detonator)this.gameObject.GetComponent(typeof(Detonator));
		
		// initialize sounds
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		GetComponent<AudioSource>().clip = sndFlight;
	}
	
	public virtual void Update (){
		// do not allow to do anything when not active
		if (!isActive) {
			// Activates the frame after squadObj is set; that frame does nothing else.
			if(squadObj != null) isActive = true;
			return;	// not execute anything in the method
		}
		
		if(squadObj != null)
		{
			// The enemy copies the squad point's pose; its own path logic runs only once squadObj
			// is null.
			transform.position = squadObj.transform.position;
			transform.rotation = squadObj.transform.rotation;
		}
		else
		{		
			// update path if it's complete
			if(pathCurrStep >= pathSteps)
			{
				if(initialFlight)
				{
					// to make some more steps
					if(phase < numOfPhases)
					{	
						// calculate the angle step
						float yAngle = transform.rotation.eulerAngles.y > 180 ?
						transform.rotation.eulerAngles.y - 360 : transform.rotation.eulerAngles.y;	// converted form of angle
						
						if(yAngle >= 0)
						{
							destAngle = Vector3.Angle(destination, Vector3.forward) + yAngle;
						}
						else
						{
							destAngle = -Vector3.Angle(destination, Vector3.forward) - yAngle;
						}
						
						pathSteps = (int)(destAngle * intAngleFactor);
						
						lerpOffsetTime = Time.time;	// when a new path is chosen there is a need to interpolate with old path
						
						// calculate which way to go
						currentPath = transform.rotation.eulerAngles.y < 180 ? 7 : 8;
					}
					// last step to enter the game zone
					else if(phase == numOfPhases)
					{		
						// convert relative position to absolute to use it as a destination target
						lookingAt = destination + manObj.transform.position;
						
						// change speed to fall speed
						speed = fallSpeed + ((GUISettingss.level - 1) * speedIncFactor);

						// point at the destination
						transform.LookAt (lookingAt);
						
						// start entering the game zone
						GoStraight();
						
						// the enemy must stop before it move to the position
						if(!((lookingAt - transform.position).magnitude <= 1))
						{
							// Offsets the phase++ below, so this phase repeats until within 1 unit
							// of the target.
							phase--; // not permit to end the cycle
						}
					}
					else
					{					
						initialFlight = false;
						isToMove = false;
						timer = 0;
						offsetTime = Time.time;
						// align object's position
						transform.position = destination + manObj.transform.position;
						// Integer range: the enemy waits 20 to 23 s in formation before trying to
						// dive.
						innerTimeLimit = Random.Range(20, 24);
					}
					
					phase++;
				}
				else
				{		
					// dropFlightRoutes must not be empty.
					currentPath = dropFlightRoutes[Random.Range(0, dropFlightRoutes.Length)];
					
					// Routes 0 to 3 turn 1° per step; other routes use a random 1° to 4°.
					if(currentPath < 4) {
						angleStep = 1;
					}
					else
					{
						angleStep = Random.Range(1.0f, 4.0f);
					}
	
					intAngleFactor = 1/angleStep;
					
					SetupPath();
				}
				
				pathCurrStep = 0;
			}
			
			if(isToMove)
			{
				// move the object if it is in normal mode (not moving)
				if(GUISettingss.isFreezing == false)
				{
					if(currentPath == 0) GoStraight();
					else if(currentPath < 3) GoZigZag();
					else GoCircle();
					
					// update current step counter
					pathCurrStep = (int)Mathf.Lerp(0.0f ,pathSteps, Time.time - lerpOffsetTime);
				}
			}
			else
			{
				// turn around
				if(!initialFlight)
				{
					
					// rotate horizontaly
					Quaternion rotation = transform.rotation;
					Vector3 angles = rotation.eulerAngles;
					// Turns 5° per frame toward facing 180°, snapping when within 5°.
					if(angles.y <= 175)
						angles.y += 5;
					else if(angles.y >= 185)
						angles.y -= 5;
					else 
						angles.y = 180;
					rotation.eulerAngles = angles;
					transform.rotation = rotation;
					
					// rotate verticaly
					rotation = transform.rotation;
					angles = rotation.eulerAngles;
					// Rolls 5° per frame back to level, snapping within 5°.
					if(angles.z <= 355 && angles.z >= 180)
						angles.z += 5;
					else if(angles.z >= 5 && angles.z < 180)
						angles.z -= 5;
					else
						angles.z = 0;
					rotation.eulerAngles = angles;
					transform.rotation = rotation;
					
					// move sideways
					GoSideways();
				}
				
				// update timings for position roll
				timer = Time.time - offsetTime;
				// when all time has passed the object will be flying
				if(timer % 30 > innerTimeLimit)
				{
					// During the entry flight innerTimeLimit is still 0, so any nonzero timer
					// starts movement here.
					isToMove = true;	// begin attacking
					
					if(initialFlight == false)
					{					
						// if in squad calculate a turn (180 degrees)
						if(manager.IsFallAllowed() == false)
						{
							// When the dive is refused, the wait restarts instead of diving.
							isToMove = false;
							offsetTime = Time.time;
						}
						else
						{
							speed = fallSpeed + ((GUISettingss.level - 1) * speedIncFactor);
							isFlying = true;
							
							// play sound
							GetComponent<AudioSource>().volume = GUISettingss.volumeFX * 1;
							GetComponent<AudioSource>().PlayOneShot(sndFlight);
						}			
					}
				}
			}
			
			// limit enemy movements in game zone
			if(Mathf.Abs(transform.position.x) > GUISettingss.horLimit)
			{
					// Crossing a side edge puts the enemy at the opposite edge.
					Vector3 mirrored = transform.position;
					mirrored.x = -this.transform.position.x;
					this.transform.position = mirrored;
			}
			
			// when a vertical boundary is exceed reverse the object's z position
			if(initialFlight == false)
			{
				if(Mathf.Abs(transform.position.z) > GUISettingss.verLimit)
				{
						Vector3 mirrored = transform.position;
						mirrored.z = -this.transform.position.z;
						this.transform.position = mirrored;
				}
			}
			
			// limit the enemy's movements
			Vector3 clamped = transform.position;
			clamped.x = Mathf.Clamp(transform.position.x, -GUISettingss.horLimit, GUISettingss.horLimit);
			transform.position = clamped;
			clamped = transform.position;
			clamped.z = Mathf.Clamp(transform.position.z, -GUISettingss.verLimit, GUISettingss.verLimit);
			transform.position = clamped;
		}
		
		// normal firing
		fireTimer = Time.time - fireOffsetTime;
		// call enemy to fire only when it can move and not in initial flight
		if( (fireTimer % 60 > fireFrequency && isToMove && Random.Range(0,100) == 0) )
		{
			fireOffsetTime = Time.time;
			
			// check if shooting angle is within the range 
			if(transform.rotation.eulerAngles.y > 180-shootingAngle && transform.rotation.eulerAngles.y < 180+shootingAngle)
				GetComponent<Animation>().Play();
			
			Quaternion bulletRotation = Quaternion.identity;
			
			// make bullet go down with a little of divirgence
			Vector3 bulletAngles = bulletRotation.eulerAngles;
			bulletAngles.y = Random.Range(180-shootingAngle, 180+shootingAngle);	// a slightly divirgency
			bulletRotation.eulerAngles = bulletAngles;
			
			// play sound
			(manObj.GetComponent(typeof(LevelController)) as LevelController).PlaySound(sndShot);
			
			// create bullet
			Instantiate(bullet, transform.position, bulletRotation);
		}
		
		// check if player is dead
		if(GameObject.Find("hero(Clone)") == null && !initialFlight && isToMove)
		{
			// set for return
			phase = 0;
			initialFlight = true;
			// Forces a path update next frame, restarting the entry flight back to the formation
			// slot.
			pathCurrStep = pathSteps + 1;

			manager.enemyFallCounter = 0; // so they don't cut into whatever the player's doing
		}
	}
	
	//##### Methods #####//
	
	// setup flight path (common: squad, main)
	public virtual void SetupPath  ()
	{
		if(currentPath == 0)
		{
			// set up steps number for a path
			pathSteps = initialFlight == false ? 30 : 10; // straight path - condition is if enemy stopped during path
		}
		// zigzag path
		else if(currentPath < 3)
		{
			// set up steps number for a path
			pathSteps = (int)(90*intAngleFactor);
			
			// reset zigzag index
			zigZagIndex = 0;
			
			// two angle values set if is 45 degrees route then rotatien will be 45 degrees for each turn
			zigZagAngles[0] = currentPath == 1 ? transform.rotation.eulerAngles.y - 45 : transform.rotation.eulerAngles.y + 45;
			zigZagAngles[1] = currentPath == 1 ? transform.rotation.eulerAngles.y + 45 : transform.rotation.eulerAngles.y - 45;
		}
		// circle path to the left or right
		else if(currentPath < 5)
		{
			// reset
			zStep = 0;
			
			// set up steps number for a path
			pathSteps = (int)(180 * intAngleFactor); // half of a full circle
			
			// calculate destination angle
			destAngle = transform.rotation.eulerAngles.y + 180;
			
			// if greater than 360, convert it
			if(destAngle > 360) {destAngle -= 360;}
			else if(destAngle < 0) {destAngle += 360;}
			
			// The 5° nudge matches the turn direction. For full circles it also moves the heading
			// off destAngle, so GoCircle's end check (angleStep below 5) does not stop at once.
			float value = transform.rotation.eulerAngles.y + (currentPath % 2 == 1 ? -5 : 5);
			
			Quaternion rotation = transform.rotation;
			
			Vector3 angles = rotation.eulerAngles;
			angles.y = value;
			rotation.eulerAngles = angles;
			transform.rotation = rotation;
			
		}
		// circle path straight to the right or left
		else
		{
			// reset
			zStep = 0;
			
			// set up steps number for a path
			pathSteps = (int)(360 * intAngleFactor); // when angle step is a quater of 360degrees
			
			// calculate destination angle
			destAngle = transform.rotation.eulerAngles.y;
			
			// if greater than 360, convert it
			if(destAngle > 360) {destAngle -= 360;}
			else if(destAngle < 0) {destAngle += 360;}
			
			float rValue = transform.rotation.eulerAngles.y + (currentPath % 2 == 1 ? -5 : 5);
			
			Quaternion rotation = transform.rotation;
			
			Vector3 angles = rotation.eulerAngles;
			angles.y = rValue;
			rotation.eulerAngles = angles;
			transform.rotation = rotation;
		}	
		lerpOffsetTime = Time.time;	// start an interpolation timing
	}
	
	public virtual void OnTriggerEnter( Collider other  ){
		// depending on the object hit do something
		if(other.gameObject.name.IndexOf("heroBullet") != -1)
		{		
			DestroySelf();
			Destroy (other.gameObject);
		}
		if(other.gameObject.name.IndexOf("heroShield") != -1)
		{		
			DestroySelf();
		}
		if(other.gameObject.name.IndexOf("heroLaser") != -1)
		{		
			DestroySelf();
		}
	}
	
	public virtual void DestroySelf (){
		// Clearing squadObj keeps the enemy inactive, since Update only reactivates while squadObj
		// is set.
		squadObj = null;
		
		// explosion for the enemy
		detonator.Explode();
		
		// play sound
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX * 1;
		GetComponent<AudioSource>().PlayOneShot(sndExplosion);
		
		// interrupt
		isActive = false;
		// Lets EvaluateStrafeDistance drop this enemy from the fleet.
		isDisposable = true;
		
		// erase from the game
		int farDistance = 1000;
		Vector3 farPosition = transform.position;
		farPosition.z = farDistance;
		transform.position = farPosition;
		
		// counting the final score
		GUISettingss.score += score;
	}
	
	public virtual void UpdateWhenCollission (){
		// Same as DestroySelf but keeps squadObj and awards no score.
		detonator.Explode();
		
		// play sound
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX * 1;
		GetComponent<AudioSource>().PlayOneShot(sndExplosion);
		
		// interrupt
		isActive = false;
		isDisposable = true;
		
		// erase from the game
		int farDistance = 1000;
		Vector3 farPosition = transform.position;
		farPosition.z = farDistance;
		transform.position = farPosition;
	}
	
	// additional movements' methods
	
	// move sideways
	public virtual void GoSideways  (  ){
		// check permission from the manager
		if(manager.isToMove && beginStrafe)
		{
			// close the path
			beginStrafe = false;
			
			// setup steps
			strafeWaitTime = Random.Range(0.1f, 0.25f); // each enemy has its own strafing time and speed
			strafeOffsetTime = Time.time; // start timing
			
			strafeSpeed = manager.speed * Random.Range(0.5f , 1.0f);
			
			// play sound
			(manObj.GetComponent(typeof(LevelController)) as LevelController).PlaySound(sndSlide);
		}
		
		strafeTimer = Time.time - strafeOffsetTime;
		// when time has not passed the object can strafe
		if(strafeTimer % 60 <= strafeWaitTime)
		{
			return;
		}
		
		// store destination delta
		Vector3 dDest = destination + manObj.transform.position - transform.position;
		
		// when the enemy move on end of the way
		if(dDest.magnitude <= 0.05f)
		{
			// Snaps to the slot and allows the next strafe.
			transform.position = destination + manObj.transform.position;
			
			beginStrafe = true;
		}
		// strafe to the dedicated position
		else
		{
			transform.position = transform.position + dDest.normalized *
				Time.deltaTime * strafeSpeed;
		}		
	}
	
	// move object straight forward
	public virtual void GoStraight  (){
		transform.Translate( transform.forward * Time.deltaTime * speed
			, Space.World );
			
		// small level angle tilt - BONUS
		if(zStep != 0)
		{
			if(zStep > 0)
				transform.Rotate( transform.forward, -9, Space.World);
			else
				transform.Rotate( transform.forward, 9, Space.World);
		}
	}
	
	// move enemy in zig-zag way
	public virtual void GoZigZag (){
		// if current angle is destination then change it by angle step
		if(Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex])) >= angleStep)
		{
			// decide which way to rotate
			float moveAngle =
				Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex]) >= 0 ?
					angleStep : -angleStep;
			
			// first make a horizontal rotation
			this.transform.Rotate (Vector3.up, moveAngle * Time.deltaTime*angleSpeed, Space.World);
			
			// the second movement is making move straight forward
			// but simultiniously make movement backwards to the first rotation axis
			transform.Rotate( transform.forward, -moveAngle * Time.deltaTime * speed, Space.World );
		}
		else
		{
			zigZagIndex++; // go to the second angle
		}
		
		// After both zig-zag angles are reached, the heading snaps to the last one and the path
		// turns straight.
		if(zigZagIndex >= zigZagAngles.Length)
		{
			float lastAngle = zigZagAngles[zigZagAngles.Length-1]; // last angle
			Quaternion rotation = transform.rotation; // this time rotation to approach
			Vector3 angles = rotation.eulerAngles;
			angles.y = lastAngle;
			rotation.eulerAngles = angles;
			transform.rotation = rotation;

			currentPath = 0; // turn the path
		}
		
		transform.Translate( transform.forward * Time.deltaTime * speed
			, Space.World );
	}
	
	// move enemy in circe way
	public virtual void GoCircle (){
		// check if current amgle offsets a destination angle
		if(Mathf.Abs(transform.rotation.eulerAngles.y - destAngle) >= angleStep)
		{
			float moveAngle = currentPath % 2 == 1 ? -angleStep : angleStep;
			
			// add to z rotation counter
			zStep += moveAngle;
			
			// horizontal rotation
			this.transform.Rotate (Vector3.up, moveAngle * Time.deltaTime*angleSpeed, Space.World);
			// backward horizontal rotation (but not when z angle is greater or less then certain value)
			if(zStep > -90 && zStep < 90)
				transform.Rotate( transform.forward, -moveAngle * Time.deltaTime * speed, Space.World );
		}
		else
		{
			float finalAngle = destAngle;
			Quaternion rotation = transform.rotation;
			Vector3 angles = rotation.eulerAngles;
			angles.y = finalAngle;
			rotation.eulerAngles = angles;
			transform.rotation = rotation;
			
			currentPath = 0;
		}
		
		transform.Translate( transform.forward * Time.deltaTime * speed
			, Space.World );
	}
}
