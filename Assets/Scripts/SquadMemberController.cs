/*
 * Drives one enemy squad member, which either trails the object in leader or, with no leader,
 * flies a scripted run of path segments copied in by SetFlightPlan. Each segment is chosen by
 * currentPath (0 straight, 1 or 2 zigzag, 3 or 4 half turn, higher full turn), prepared by
 * SetupPath and then stepped every frame by GoStraight, GoZigZag or GoCircle. Nothing moves until
 * SetFlightPlan sets isActive and the timer has set isToMove. Destroying a member also destroys
 * every follower down its chain.
 */
using UnityEngine;

[System.Serializable]
public class SquadMemberController : MonoBehaviour {
	public GameObject leader, follower;
	public float initialSpeed, fallSpeed, speedIncFactor, angleStep, angleSpeed;
	public bool isActive;
	
	private Vector3 lookingAt;
	
	private float destAngle;
	private float[] zigZagAngles;
	private int zigZagIndex;

	private int currentPath;
	private int pathSteps;
	private int pathCurrStep;
	private int[] innerFlightPlan;
	private int numOfPhases, phase;
	
	private bool initialFlight, isToMove;
	private EnemiesController manager;
	private GameObject manObj;
	private float speed, intAngleFactor;
	private bool bellowLimit;
	private float innerTimeLimit, timer, offsetTime;
	private bool isCorrecting;
	private float lerpOffsetTime;
	
	public virtual void Start () {
		isCorrecting = false;
		// Segment lengths are degrees divided by angleStep; with angleStep 5, a 90 degree zigzag
		// gives 18 steps.
		intAngleFactor = 1 / angleStep;
		initialFlight = true;
		currentPath = 0;
		phase = 0;
		// Speed rises with level: at level 3 with speedIncFactor 1, speed is initialSpeed plus
		// 1.2.
		speed = initialSpeed + ((GUISettingss.level-1)*speedIncFactor*0.6f);
		pathSteps = 20;
		pathCurrStep = 0;
		zigZagAngles = new float[2];
		
		manager = (EnemiesController)FindObjectOfType(typeof(EnemiesController));
		manObj = GameObject.Find("Manager");
	}
	
	public virtual void Update (){
		if (!isActive)
			return;
		// A follower only faces its leader and advances while more than 7 units away, so it trails
		// at that distance.
		if (leader != null && isToMove && !GUISettingss.isFreezing){
			transform.LookAt(leader.transform.position);
			if ((leader.transform.position - transform.position).magnitude > 7)
				GoStraight();
		} else {
			// The current segment is over, so the next plan entry is taken, or a half turn if the
			// member is below z 0, its side picked from the yaw. When the plan runs out, the
			// member and its followers are destroyed.
			if (pathCurrStep >= pathSteps){
				isCorrecting = false;
				
				if (initialFlight){
					bellowLimit = transform.position.z < 0;
					
					if (phase < numOfPhases){
						
						if (!bellowLimit)
							currentPath = innerFlightPlan[phase];
						else
							currentPath = ((transform.rotation.eulerAngles.y <= 180)? 3 : 4);
						
						SetupPath();
					}else {
						initialFlight = false;
						isToMove = false;
						if (follower != null)
							(follower.GetComponent(typeof(SquadMemberController)) as SquadMemberController).DestroyMember();
						Object.Destroy(gameObject);
					}
					
					phase ++;
				}
				pathCurrStep = 0;
			}
			
			if (isToMove && !GUISettingss.isFreezing){
				bool isCloseX = Mathf.Abs(transform.position.x) > GUISettingss.horLimit*0.333f;
				bool isCloseZ = Mathf.Abs(transform.position.z) > GUISettingss.verLimit-10;
				bellowLimit = transform.position.z < 0;
				
				// Corrections take over from the plan when the member drifts: below z 0, near the
				// side edges or near the top or bottom edge. Each one uses up a phase, and
				// isCorrecting blocks another until the segment ends.
				if ( initialFlight &&
					currentPath != 3 && currentPath != 4 &&
					phase < numOfPhases && !isCorrecting){
						if (bellowLimit){
							// A yaw between 90 and 270 heads toward negative z, so the member
							// turns back; otherwise it just flies straight.
							if ((transform.rotation.eulerAngles.y > 90) && 
								(transform.rotation.eulerAngles.y < 270)){ 
								currentPath = ((transform.rotation.eulerAngles.y <= 180)? 3 : 4);
								isCorrecting = true;
								phase ++;
								SetupPath();
							} else {
								currentPath = 0;
								isCorrecting = true;
								phase++;
								SetupPath();
							}
						}else if (isCloseX && phase > 2){
							if (transform.position.x > GUISettingss.horLimit*0.333f) 
								currentPath = 3;
							else if (transform.position.x < -GUISettingss.horLimit*0.333f)
								currentPath = 4;
							
							isCorrecting = true;
							phase++;
							SetupPath();
						} else if(isCloseZ && phase > 2){
							if (transform.rotation.eulerAngles.y < 90)
								currentPath = 4;
							else if (transform.rotation.eulerAngles.y > 270)
								currentPath =3;
							
							isCorrecting = true;
							phase++;
							SetupPath();
					}
				}

				if (currentPath == 0)
					GoStraight();
				else if (currentPath < 3)
					GoZigZag();
				else
					GoCircle();
				
				// Mathf.Lerp clamps its factor to 0..1, so pathCurrStep reaches pathSteps one
				// second after SetupPath whatever pathSteps is; with 18 steps, half a second gives
				// step 9.
				pathCurrStep = (int)Mathf.Lerp(0, pathSteps, Time.time-lerpOffsetTime);
			}

			//Clamping position to limits;
			Vector3 clampedPos = transform.position;
			clampedPos.x = Mathf.Clamp(clampedPos.x, -GUISettingss.horLimit, GUISettingss.horLimit);
			clampedPos.z = Mathf.Clamp(clampedPos.z, -GUISettingss.verLimit, GUISettingss.verLimit);
			transform.position = clampedPos;
		}
			
		timer = Time.time - offsetTime;
		// With innerTimeLimit at 1, movement begins once more than a second of each 30 second
		// cycle has passed, and nothing here clears isToMove again.
		if (timer%30 > innerTimeLimit)
			isToMove = true;
	}
	
	
	public virtual void SetupPath (){
		//Setup a path
		if (currentPath == 0)
			pathSteps = ((!initialFlight)? 30 : 10);
		else {
			if (currentPath < 3){
				pathSteps = (int)(90 * intAngleFactor);
				zigZagIndex = 0;				
				// Path 1 swings first to yaw minus 45 and then to yaw plus 45; path 2 does the
				// reverse.
				zigZagAngles[0] = (currentPath == 1)? (transform.rotation.eulerAngles.y  - 45) : (transform.rotation.eulerAngles.y + 45);
				zigZagAngles[1] = (currentPath == 1)? (transform.rotation.eulerAngles.y + 45) : (transform.rotation.eulerAngles.y  - 45);
				
			} else if (currentPath < 5){
				pathSteps = (int)(180 * intAngleFactor);
				// eulerAngles.y lies in 0..360, so the sum can pass 360: yaw 270 gives 450,
				// wrapped to 90.
				destAngle = transform.rotation.eulerAngles.y + 180;
				
				if (destAngle > 360)
					destAngle -= 360;
				else if (destAngle < 0)
					destAngle += 360;
				
				// The 5 degree nudge points the way GoCircle will turn; for a full turn, where
				// destAngle equals the current yaw, it also stops the turn from ending before it
				// starts.
				float angleAux = transform.rotation.eulerAngles.y + ((currentPath%2 == 1)? -5 : 5);
				Quaternion auxRotation = transform.rotation;
				Vector3 auxEuler = auxRotation.eulerAngles;
				auxEuler.y = angleAux;
				auxRotation.eulerAngles = auxEuler;
				transform.rotation = auxRotation;
				
			} else{
				pathSteps = (int)(360 * intAngleFactor);
				destAngle = transform.rotation.eulerAngles.y;
				
				if (destAngle > 360)
					destAngle -= 360;
				else if (destAngle < 0)
					destAngle += 360;
				
				float angleAux = transform.rotation.eulerAngles.y + ((currentPath%2 == 1)? -5 : 5);
				Quaternion auxRotation = transform.rotation;
				Vector3 auxEuler = auxRotation.eulerAngles;
				auxEuler.y = angleAux;
				auxRotation.eulerAngles = auxEuler;
				transform.rotation = auxRotation;
			}
		}
		
		// Restarts the one second clock that Update uses for pathCurrStep.
		lerpOffsetTime = Time.time;
	}
	
	/// <summary>
	/// The plan is copied, and its length sets how many phases the initial flight runs.
	/// </summary>
	public virtual void SetFlightPlan (Vector3 pInit, Vector3 pEnd, int[] flightPlan, int pos){
		numOfPhases = flightPlan.Length;
		innerFlightPlan = new int[flightPlan.Length];
		
		for (int i = 0; i < flightPlan.Length; i++)
			innerFlightPlan[i] = flightPlan[i];
		
		transform.position = pInit;
		transform.LookAt(pEnd);
		innerTimeLimit = 1;
		
		isActive = true;
	}
	
	public virtual void DestroyMember (){
		if (follower != null)
			(follower.GetComponent(typeof(SquadMemberController)) as SquadMemberController).DestroyMember();
		Object.Destroy(gameObject);
	}
	
	public virtual void GoStraight (){
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
	}
	
	public virtual void GoZigZag (){
		//Turning
		if (Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex])) >= angleStep){
			float moveAngle = (Mathf.DeltaAngle(transform.rotation.eulerAngles.y, zigZagAngles[zigZagIndex]) >= 0)? angleStep : -angleStep;
			transform.Rotate(Vector3.up, moveAngle * Time.deltaTime * angleSpeed, Space.World);
		} else
			zigZagIndex++;
		
		//Exit turning condition
		if (zigZagIndex >= zigZagAngles.Length){
			// After both targets the yaw is snapped to the last one and the member goes straight.
			float angleAux = zigZagAngles[zigZagAngles.Length-1];
			Quaternion auxRotation = transform.rotation;
			Vector3 auxEuler = auxRotation.eulerAngles;
			auxEuler.y = angleAux;
			auxRotation.eulerAngles = auxEuler;
			transform.rotation = auxRotation;
			currentPath = 0;
		}
		
		//Advancing
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
	}
	
	public virtual void GoCircle (){		
		//Turning
		if(Mathf.Abs(transform.rotation.eulerAngles.y - destAngle) >= angleStep){
			float moveAngle = ((currentPath%2 == 1)? -angleStep : angleStep);
			transform.Rotate(Vector3.up, moveAngle * Time.deltaTime * angleSpeed, Space.World);
		} else {
			float angleAux = destAngle;
			Quaternion auxRotation = transform.rotation;
			Vector3 auxEuler = auxRotation.eulerAngles;
			auxEuler.y = angleAux;
			auxRotation.eulerAngles = auxEuler;
			transform.rotation = auxRotation;
			currentPath = 0;
		}
		
		//Advancing
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
	}
}
