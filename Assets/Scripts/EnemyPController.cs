using UnityEngine;

[System.Serializable]
public class EnemyPController : MonoBehaviour {

	public GameObject bullet;
	public GameObject powerUp;
	
	public AudioClip sndFlight;                 
	public AudioClip sndExplosion; 

	private Vector3 lookingAt;
	public int health;
	public int score;
	public float initialSpeed;
	public float fallSpeed;
	public float speedIncFactor;
	public float angleStep;
	public Vector3 destination;

	private float destAngle;
	private float[] zigZagAngles;
	private int zigZagIndex;
	public int[] dropFlightRoutes;
	public int currentPath;
	private int pathSteps;
	private int pathCurrStep;
	private int[] innerFlightPlan;
	private int numOfPhases;
	private int phase;
	private float innerTimeLimit;

	public float fireFrequency;
	private float timer;
	private float offsetTime;
	private bool initialFlight;
	public bool isActive = false;
	public bool isDisposable;
	public bool isFlying;

	public bool hasPowerup=false;

	public bool canPlaySound;

	private EnemiesController manager;
	private GameObject manObj;

	private float speed;
	private float fireTimer;
	private float fireOffsetTime;

	private float strafeSpeed;
	private float strafeTimer;
	private float strafeOffsetTime;
	private float strafeWaitTime;
	private bool beginStrafe;

	private int formPosition;

	private Detonator detonator;

	private bool soundReady;
	private float zStep;
	
	public virtual void Start () {
		initialFlight = true;
		currentPath = 0;
		phase = 0;
		// Speed grows with the level: at level 1 it equals initialSpeed, and at level 3 with
		// speedIncFactor 2 it is initialSpeed + 2*2*0.6 = initialSpeed + 2.4.
		speed = initialSpeed + (GUISettingss.level-1)*speedIncFactor*0.6f;
		pathSteps = 15;
		pathCurrStep = 0;

		strafeSpeed = 0;
		strafeTimer = 0;
		strafeWaitTime = 0;
		strafeOffsetTime = Time.time;
		beginStrafe = true;

		zigZagAngles = new float[2];
		manager = (EnemiesController)FindObjectOfType(typeof(EnemiesController));

		fireOffsetTime = Time.time;

		manObj = GameObject.Find("Manager");

		isFlying = false;

		detonator = (Detonator)this.gameObject.GetComponent(typeof(Detonator));

		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		GetComponent<AudioSource>().clip = sndFlight;
	}
	
	public virtual void Update () {
		// Nothing moves or sounds until SetFlightPlan sets isActive, and DestroySelf or
		// UpdateWhenCollission clears it again.
		if(!isActive){return;}

		// Sound
		if(canPlaySound && !soundReady){
			soundReady = true;
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().Play();
		}

		// Each path lasts pathSteps frames; then the next phase of innerFlightPlan is loaded, and
		// the enemy is destroyed once all phases are used or if it has left the horizontal limits.
		if(pathCurrStep>=pathSteps){
			if(initialFlight){
				if(phase < numOfPhases){
					currentPath = innerFlightPlan[phase];
					SetupPath();
					if( transform.position.x > GUISettingss.horLimit || transform.position.x < -GUISettingss.horLimit ) {Destroy(gameObject);}
				}
				else{
					Destroy(gameObject);
				}
				phase = phase + 1;
			}

			pathCurrStep = 0;
		}
		// While frozen, neither movement nor the step count advances, so the current path resumes
		// where it stopped.
		if(!GUISettingss.isFreezing){
			if(currentPath == 0){ GoStraight(); }
			else{ GoZigZag(); }
			pathCurrStep = pathCurrStep +1;
			// The spin about the forward axis runs every unfrozen frame, independent of the chosen
			// path.
			transform.Rotate(transform.forward, angleStep, Space.World);
		}
	}
	
	/// <summary>
	/// A straight path runs 15 frames; a zigzag runs 90/angleStep frames, e.g. 18 at angleStep 5.
	/// Odd paths turn 45 degrees one way and then 45 degrees the other way from the current
	/// heading, and even paths do the opposite.
	/// </summary>
	public virtual void SetupPath(){
			if(currentPath == 0 ) {pathSteps = 15;}
			else{
				pathSteps = (int)(90/angleStep);
				zigZagIndex = 0;
				zigZagAngles[0] = (currentPath % 2 == 1) ? transform.rotation.eulerAngles.y - 45 : transform.rotation.eulerAngles.y + 45;
				zigZagAngles[1] = (currentPath % 2 == 1) ? transform.rotation.eulerAngles.y + 45 : transform.rotation.eulerAngles.y - 45;
			}
	}
	
	//Public
	public virtual void SetFlightPlan(Vector3 pInit, Vector3 pEnd, int[] flightPlan, int pos){
		formPosition = pos;
		// The plan is repeated ten times, so a 3-entry plan gives 30 phases.
		numOfPhases = flightPlan.Length*10;
		
		innerFlightPlan = new int[flightPlan.Length*10];
		
		bool firstTime = false;
		// The loop starts at 1, so index 0 of each of the ten blocks stays 0, a straight path. Any
		// value of 3 or more after the first one is replaced by a random 0–2 and written back into
		// the caller's array.
		for (int i = 1; i < flightPlan.Length; i++) {
			if(flightPlan[i]>=3){
				if(!firstTime){firstTime = true;}
				else{flightPlan[i] = Random.Range(0,3);}
			} 

			innerFlightPlan[i] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*2] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*3] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*4] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*5] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*6] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*7] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*8] = flightPlan[i];
			innerFlightPlan[i+flightPlan.Length*9] = flightPlan[i];

		}
		transform.position = pInit;
		transform.LookAt(pEnd);
		
		innerTimeLimit = 1;
		isActive = true;
	}
	
	public virtual void OnTriggerEnter(Collider other){
		// Hits are detected by name substring; a bullet is destroyed along with the enemy, a
		// shield is not.
		if(other.gameObject.name.IndexOf("heroBullet") != -1){ DestroySelf(); Destroy(other.gameObject); }
		if(other.gameObject.name.IndexOf("heroShield") != -1){ DestroySelf(); }
	}
	
	/// <summary>
	/// The enemy is not destroyed here; it is flagged isDisposable, and the object is moved to z =
	/// 1000 after it explodes, drops any power-up and adds its score.
	/// </summary>
	public virtual void DestroySelf(){
		detonator.Explode();

		// SOUND
		GetComponent<AudioSource>().loop = false;
		// Renaming first keeps the Find below from returning this object, so the right to play
		// sound passes to another live clone.
		gameObject.name = "enemy_p(Destroyed)";
		if(canPlaySound && (GameObject.Find("enemy_p(Clone)") != null) ){((EnemyPController)GameObject.Find("enemy_p(Clone)").GetComponent(typeof(EnemyPController))).canPlaySound = true;}
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		GetComponent<AudioSource>().PlayOneShot (sndExplosion); 

		isActive = false;
		isDisposable = true;
		if(hasPowerup){
			Instantiate(powerUp, transform.position, Quaternion.identity);
		}
		int farDistance = 1000;
		Vector3 pos = transform.position;
		pos.z = farDistance;
		transform.position = pos;
		GUISettingss.score = GUISettingss.score + score;
	}

	/// <summary>
	/// Same explosion and removal as DestroySelf, but without the rename, sound handoff, power-up
	/// or score.
	/// </summary>
	public virtual void UpdateWhenCollission(){
		detonator.Explode();

		// SOUND
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		GetComponent<AudioSource>().PlayOneShot (sndExplosion); 

		isActive = false;
		isDisposable = true;
		int farDistance = 1000;
		Vector3 pos = transform.position;
		pos.z = farDistance;
		transform.position = pos;
	}
	
	public virtual void GoStraight(){
		// Movement is frame-rate independent: speed is in units per second along the current
		// heading.
		transform.position = transform.position + (transform.forward * Time.deltaTime * speed);
	}
	
	public virtual void GoZigZag(){
		// Turns angleStep degrees per frame toward the current target; once within one step, the
		// next target is taken. Starting at 90 on path 1, it turns to 45 and then to 135.
		if(Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex]))>= angleStep){
			float dir = (Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex]) >= 0)? angleStep : -angleStep;
			
			float newAngle = transform.rotation.eulerAngles.y + dir;
			var rotation = transform.rotation;
			var eulerAngles = rotation.eulerAngles;
			eulerAngles.y = newAngle;
			rotation.eulerAngles = eulerAngles;
			transform.rotation = rotation;
		}
		else{zigZagIndex++;}
		// After both targets, the heading snaps to the last one and the rest of the phase flies
		// straight.
		if(zigZagIndex >= zigZagAngles.Length){
			float lastAngle = zigZagAngles[zigZagAngles.Length-1];
			var rotation = transform.rotation;
			var eulerAngles = rotation.eulerAngles;
			eulerAngles.y = lastAngle;
			rotation.eulerAngles = eulerAngles;
			transform.rotation = rotation;
			
			currentPath = 0;
		}
		
		transform.position = transform.position + (transform.forward * Time.deltaTime * speed);
	}
	
	public virtual void GoCircle(){
		// Turns by angleStep in a direction set by path parity until within one step of destAngle,
		// then snaps to it and goes straight; zStep accumulates the total turn.
		if(Mathf.Abs(transform.eulerAngles.y - destAngle) >= angleStep ){
			float dir = (currentPath%2 == 1)? -angleStep : angleStep;
			zStep = zStep + dir;
			
			float newAngle = transform.eulerAngles.y + dir;
			var eulerAngles = transform.eulerAngles;
			eulerAngles.y = newAngle;
			transform.eulerAngles = eulerAngles;
		}
		else{ 
			float finalAngle = destAngle;
			var eulerAngles = transform.eulerAngles;
			eulerAngles.y = finalAngle;
			transform.eulerAngles = eulerAngles;
			currentPath = 0;
		}
		
		transform.position = transform.position + (transform.forward * Time.deltaTime * speed);
	}
}
