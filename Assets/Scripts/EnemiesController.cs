/*
 * Runs the enemy waves of a level. It builds a mirrored grid of enemy instances parked off screen,
 * sends them out one squad at a time from random screen edges to their grid slots, and moves the
 * whole formation in paused steps right, left and down. Update drives spawning timers, freezes and
 * the step-and-wait movement. A polling coroutine starts the next level once no enemy clones
 * remain; the next level grows the grid and raises the dive limit. Most state is shared with the
 * static GUISettingss flags, and CreateLevel must run before Update does any work.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemiesController : MonoBehaviour
{
    public GameObject[] enemies;
    public GameObject powerupEnemy;
    /// <summary>
    /// Scales the random threshold in CreateEnemyFormation; a larger value makes empty slots less
    /// likely.
    /// </summary>
    public int chanceFactor;
    public int timeInterval;
    /// <summary>
    /// Cap on how many enemies may be diving at once; IsFallAllowed compares enemyFallCounter
    /// against it.
    /// </summary>
    public int enemyFallLimit;
    public int enemyFallCounter;
    public float maxHozMove;
    public float maxVerMove;
    public float maxVertLimit;
    public float speed;
    public float waitTime;
    public int currentMovement;
    public bool isForwardMove;
    public bool isToMove;
    public int fleetSize;
    private float timer;
    private float offsetTime;
    private int enemyCounter;
    private int numOfEnemies;
    private bool isFromLeft;
    private int currHorSize;
    private int currVerSize;
    private int halfHorSize;
    private int halfSize;
    private int enemyType;
    /// <summary>
    /// Enemy prefab index for each grid slot, stored row by row as y * currHorSize + x; 9 marks an
    /// empty slot.
    /// </summary>
    private int[] enemyFormation;
    private GameObject[] enemyFleet;
    /// <summary>
    /// True while a slot holds an enemy that has not yet been assigned to a squad.
    /// </summary>
    private bool[] spaceAvailable;
    private int[] enemyCounters;
    private float originX;
    private float originZ;
    /// <summary>
    /// Distance of one formation step; the formation pauses for waitTime after each step.
    /// </summary>
    private float steps;
    private float formTimer;
    private float formOffsetTime;
    /// <summary>
    /// One entry per column of the widest grid: -1 for a column that still has live enemies, 0 for
    /// an empty or unused column.
    /// </summary>
    private int[] horizontalSpaces;
    private float maxHozMoveL;
    private float maxHozMoveR;
    private bool isFrozen;
    private float freezeTimer;
    private float freezeOffsetTime;
    private bool isLevelCreating;
    /// <summary>
    /// Per-slot empty objects that carry the SquadMemberController used to fly each enemy in.
    /// </summary>
    private GameObject[] squadMember;
    private SquadMemberController memberScript;

    public virtual void Start()
    {
        // CheckEnemyExistance stops when isNewGamePressed is set, so the flag is cleared before
        // that coroutine starts.
        GUISettingss.isNewGamePressed = true;
        isLevelCreating = true;
        CreateLevel();
        StartCoroutine(SpawnPowerupEnemies());
        GUISettingss.isNewGamePressed = false;
        StartCoroutine(CheckEnemyExistance());
    }

    public virtual void CreateLevel()
    {
        offsetTime = Time.time;
        formOffsetTime = Time.time;
        timer = 0;
        enemyCounter = 0;
        numOfEnemies = 0;
        enemyType = 0;
        currentMovement = 0;
        enemyFallCounter = 0;
        originX = transform.position.x;
        originZ = transform.position.z;
        isToMove = true;
        isForwardMove = true;
        // Must be allocated before CreateEnemyFormation, which adds to these per-type counts.
        enemyCounters = new int[enemies.Length];
        CreateEnemyFormation();
        steps = 3;
        maxHozMoveL = maxHozMove;
        maxHozMoveR = maxHozMove;
        isFrozen = false;
        // Releases the guard in Update and CheckEnemyExistance.
        isLevelCreating = false;
    }

    public virtual void Update()
    {
        if (isLevelCreating || GUISettingss.isNewLevel)
            return;

        // Launches one squad every timeInterval seconds until every enemy in the formation has
        // been sent out.
        if (enemyCounter < numOfEnemies)
        {
            timer = Time.time - offsetTime;
            // The timer is taken modulo 60, so an interval of 60 seconds or more is never reached.
            if (timer % 60 > timeInterval)
            {
                offsetTime = Time.time;
                StartCoroutine(CreateNewEnemies());
            }
        }

        // A freeze holds the formation still for 1.5 seconds after it starts, then clears the
        // shared flag itself.
        if (GUISettingss.isFreezing)
        {
            if (isFrozen == false)
            {
                isFrozen = true;
                freezeOffsetTime = Time.time;
            }
            freezeTimer = Time.time - freezeOffsetTime;
            if (freezeTimer % 60 <= 1.5f)
                return;
            GUISettingss.isFreezing = false;
            isFrozen = false;
        }
        else
        {
            if (isToMove) MoveSquadron();
            else
            {
                // Between steps, the formation waits waitTime seconds, then resumes and first
                // recomputes how far it may strafe.
                formTimer = Time.time - formOffsetTime;
                if (formTimer % 60 <= waitTime)
                    return;
                isToMove = true;
                formOffsetTime = Time.time;
                EvaluateStrafeDistance();
            }
        }
    }

    public virtual IEnumerator CheckEnemyExistance()
    {
        while (true)
        {
            // Ends the polling for a new game or when no lives remain.
            if (GUISettingss.isNewGamePressed || GUISettingss.comingLives <= 0 || GUISettingss.lives <= 0)
                break;

            if (!(isLevelCreating || GUISettingss.isNewLevel))
            {
                int enemyTypes = 0;
                // Unity names instances "<prefab>(Clone)", so a level counts as cleared when no
                // instance of any enemy prefab is found.
                foreach (GameObject enemy in enemies)
                    if (GameObject.Find(enemy.name + "(Clone)") != null)
                        enemyTypes++;
                if (enemyTypes == 0)
                {
                    isLevelCreating = true;
                    GUISettingss.level++;
                    ((LevelController)gameObject.GetComponent(typeof(LevelController))).PlayLevelUpSound();
                    StartCoroutine(PrepareNewLevel());
                    while (isLevelCreating && GUISettingss.comingLives > 0)
                        yield return new WaitForSeconds(2);
                }
            }
            // Polls every 2 seconds; during the 4 seconds PrepareNewLevel keeps isNewLevel set,
            // the check is skipped.
            yield return new WaitForSeconds(2);
        }
    }

    public virtual IEnumerator PrepareNewLevel()
    {
        GUISettingss.isNewLevel = true;
        // Puts the formation back at the origin so CreateLevel reads zero as originX and originZ.
        Vector3 position = transform.position;
        position.x = 0;
        transform.position = position;
        position = transform.position;
        position.z = 0;
        transform.position = position;
        // Widens the grid by two columns, which keeps both halves equal, until MaxHorSize; after
        // that it adds one row per level until maxVerSize.
        if (GUISettingss.horSize < GUISettingss.MaxHorSize)
            GUISettingss.horSize += 2;
        else if (GUISettingss.verSize < GUISettingss.maxVerSize)
            GUISettingss.verSize++;
        CreateLevel();
        // CreateLevel has just set fleetSize to the new enemy count, so the dive limit grows by
        // one per level but never exceeds it.
        if (enemyFallLimit < fleetSize)
            enemyFallLimit++;
        else
            enemyFallLimit = fleetSize;
        yield return new WaitForSeconds(4);
        GUISettingss.isNewLevel = false;
    }

    public virtual IEnumerator SpawnPowerupEnemies()
    {
        while (GUISettingss.lives > 0)
        {
            yield return new WaitForSeconds(10);
            // A powerup squad is sent every 10 seconds, except while a new level is being set up.
            if (!GUISettingss.isNewLevel) StartCoroutine(CreatePowerupSquad());
        }
    }

    /// <summary>
    /// Drops disposable enemies from the fleet, marks columns with no live enemy as empty, and
    /// widens the strafe range by each empty column at the edges.
    /// </summary>
    public virtual void EvaluateStrafeDistance()
    {
        int fIndex = 0;
        int disposeCounter = 0;
        // Offset of the current grid inside horizontalSpaces, since the grid is centered in the
        // widest layout.
        int hIndex = (GUISettingss.MaxHorSize - currHorSize) / 2;
        for (int x = 0; x < currHorSize; x++)
        {
            if (horizontalSpaces[hIndex + x] == 0)
                continue;
            for (int y = 0; y < currVerSize; y++)
            {
                fIndex = y * currHorSize + x;
                if (enemyFleet[fIndex] != null)
                    if (((EnemyController)enemyFleet[fIndex].GetComponent(typeof(EnemyController)))
                        .isDisposable)
                    {
                        // A flying enemy was counted by IsFallAllowed, so removing it frees a dive
                        // slot.
                        if (((EnemyController)enemyFleet[fIndex].GetComponent(typeof(EnemyController)))
                            .isFlying)
                            enemyFallCounter--;
                        enemyFleet[fIndex] = null;
                        fleetSize--;
                    }
                    else
                        disposeCounter++;
            }
            // Only enemies that are present and not disposable count, so a column of empty or
            // removed slots is marked 0.
            if (disposeCounter == 0)
                horizontalSpaces[hIndex + x] = 0;
            disposeCounter = 0;
        }
        float tempL = maxHozMove;
        float tempR = maxHozMove;
        bool isLeftAvailable = true;
        bool isRightAvailable = true;
        // Walks inward from both ends at once; each leading empty column before the first live
        // column adds 6 units of travel to that side. With MaxHorSize 10 and a 6-wide grid,
        // columns 0, 1, 8 and 9 are empty, so both limits become maxHozMove + 12.
        for (int i = 0; i < horizontalSpaces.Length; i++)
        {
            if (horizontalSpaces[i] == -1)
                isLeftAvailable = false;
            if (horizontalSpaces[i] == 0)
                if (isLeftAvailable)
                    tempL += (2 + 4);
            if (horizontalSpaces[horizontalSpaces.Length - (i + 1)] == -1)
                isRightAvailable = false;
            if (horizontalSpaces[horizontalSpaces.Length - (i + 1)] == 0)
                if (isRightAvailable)
                    tempR += (2 + 4);
        }
        maxHozMoveL = tempL;
        maxHozMoveR = tempR;
    }

    /// <summary>
    /// Three-phase cycle held in currentMovement: 0 strafes right to maxHozMoveR and back to 0, 1
    /// strafes left to -maxHozMoveL and back to 0, and 2 moves down by maxVerMove or, once past
    /// -maxVertLimit, back up to z = 0. Each horizontal move stops after steps units, clamps to
    /// originX ± steps, and hands control back to Update's wait.
    /// </summary>
    public virtual void MoveSquadron()
    {
        float newX = transform.position.x;
        float newZ = transform.position.z;
        if (currentMovement == 0)
        {
            if (isForwardMove)
            {
                newX += Time.deltaTime * speed;
                // With originX 0 and steps 3, the x that first passes 3 is clamped to 3, which
                // becomes the origin of the next step.
                if (newX - originX > steps)
                {
                    newX = originX + steps;
                    isToMove = false;
                    originX = newX;
                    formOffsetTime = Time.time;
                }
                if (newX >= maxHozMoveR)
                {
                    newX = maxHozMoveR;
                    isForwardMove = false;
                }
            }
            else
            {
                newX -= Time.deltaTime * speed;
                if (originX - newX > steps)
                {
                    newX = originX - steps;
                    isToMove = false;
                    originX = newX;
                    formOffsetTime = Time.time;
                }
                if (newX <= 0)
                {
                    newX = 0;
                    isForwardMove = true;
                    currentMovement++;
                }
            }
        }
        else if (currentMovement == 1)
        {
            if (isForwardMove)
            {
                newX -= Time.deltaTime * speed;
                if (originX - newX > steps)
                {
                    newX = originX - steps;
                    isToMove = false;
                    originX = newX;
                    formOffsetTime = Time.time;
                }
                if (newX <= -maxHozMoveL)
                {
                    newX = -maxHozMoveL;
                    isForwardMove = false;
                }
            }
            else
            {
                newX += Time.deltaTime * speed;
                if (newX - originX > steps)
                {
                    newX = originX + steps;
                    isToMove = false;
                    originX = newX;
                    formOffsetTime = Time.time;
                }
                if (newX >= 0)
                {
                    newX = 0;
                    // Decides the next vertical phase: down while the formation is above
                    // -maxVertLimit, otherwise back up.
                    if (newZ <= -maxVertLimit)
                        isForwardMove = false;
                    else
                        isForwardMove = true;
                    currentMovement++;
                }
            }
        }
        else
        {
            if (isForwardMove)
            {
                newZ -= Time.deltaTime * speed;
                if (originZ - newZ >= maxVerMove)
                {
                    newZ = originZ - maxVerMove;
                    originZ = newZ;
                    currentMovement = 0;
                    isForwardMove = true;
                    isToMove = false;
                    formOffsetTime = Time.time;
                }
            }
            else
            {
                newZ += Time.deltaTime * speed;
                if (newZ >= 0)
                {
                    newZ = 0;
                    isForwardMove = true;
                    currentMovement = 0;
                    originZ = 0;
                    isToMove = false;
                    formOffsetTime = Time.time;
                }
            }
        }
        // transform.position returns a Vector3 copy, so the changed copy must be assigned back.
        Vector3 position = transform.position;
        position.x = newX;
        transform.position = position;
        position = transform.position;
        position.z = newZ;
        transform.position = position;
    }

    /// <summary>
    /// Assigns each slot of one squad to a shared entry and exit path, chains members as leader and
    /// follower, and gives each enemy its grid destination, launching one member every 0.08
    /// seconds.
    /// </summary>
    public virtual IEnumerator CreateNewEnemies()
    {
        Vector3 initP = CreateInitPoint();
        Vector3 endP = CreateEndPoint();
        int[] fPlan = CreateFlightPlan();
        int[] squad = CreateSquad(enemyType);
        for (int i = 0; i < squad.Length; i++)
            if (squad[i] != -1)
            {
                memberScript = squadMember[squad[i]].AddComponent<SquadMemberController>();
                memberScript.leader = null;
                // Slots left at -1 break the chain, so a member next to an unused slot gets no
                // leader or follower.
                if (i > 0)
                    if (squad[i - 1] != -1)
                        memberScript.leader = squadMember[squad[i - 1]];
                memberScript.follower = null;
                if (i < squad.Length - 1)
                    if (squad[i + 1] != -1)
                        memberScript.follower = squadMember[squad[i + 1]];
                memberScript.initialSpeed = ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).initialSpeed;
                memberScript.fallSpeed = ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).fallSpeed;
                memberScript.speedIncFactor = ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).speedIncFactor;
                memberScript.angleStep = ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).angleStep;
                memberScript.angleSpeed = ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).angleSpeed;
                memberScript.SetFlightPlan(initP, endP, fPlan, squad[i]);
                // Rows sit 6 units apart starting at z = 40. For x with currHorSize 6, columns 0,
                // 2, 3 and 5 map to -15, -3, 3 and 15, which centers the grid on 0.
                int posZ = 40 - (squad[i] / currHorSize) * 6;
                ((EnemyController)enemyFleet[squad[i]].GetComponent(typeof(EnemyController))).destination =
                    new Vector3(-3 - 6 * (halfHorSize - squad[i] % currHorSize - 1), 0, posZ);
                enemyCounter++;
                yield return new WaitForSeconds(0.08f);
            }
        // The prefab type cycles on each call, including when no slot of that type was left.
        enemyType++;
        if (enemyType >= enemies.Length)
            enemyType = 0;
    }

    public virtual Vector3 CreateInitPoint()
    {
        // 0 and 1 pick the left or right edge in the upper half of the field; 2 picks a random
        // point along the top edge, 4 units inside the limits.
        int side = Random.Range(0, 3);
        float posX = 0;
        float posZ = 0;
        if (side < 2)
        {
            posX = side != 0 ? GUISettingss.horLimit - 4 :  -GUISettingss.horLimit + 4;
            posZ = Random.Range(GUISettingss.verLimit / 2, GUISettingss.verLimit - 4);
        }
        else
        {
            posX = Random.Range(-GUISettingss.horLimit + 4, GUISettingss.horLimit - 4);
            posZ = GUISettingss.verLimit - 4;
        }
        return new Vector3(posX, 0, posZ);
    }

    public virtual Vector3 CreateEndPoint()
    {
        // The exit point lies in the middle third horizontally and between a quarter and half of
        // verLimit below the center.
        return new Vector3(Random.Range(-GUISettingss.horLimit / 3, GUISettingss.horLimit / 3), 0,
            Random.Range(-GUISettingss.verLimit / 4, -GUISettingss.verLimit / 2));
    }

    public virtual int[] CreateFlightPlan()
    {
        // The first two entries are 1 or 2, the next two 1 to 6, and the last entry is always 0.
        int[] fPlan = new int[5];
        for (int x = 0; x < fPlan.Length - 1; x++)
            if (x < 2)
                fPlan[x] = Random.Range(1, 3);
            else
                fPlan[x] = Random.Range(1, 7);
        fPlan[fPlan.Length - 1] = 0;
        return fPlan;
    }

	public virtual int[] CreateFlightPlanP()
	{
		// The first four entries are 0 to 2, and the last entry is always 0.
		int[] fPlan = new int[5];
		for (int x = 0; x < fPlan.Length - 1; x++)
			fPlan[x] = Random.Range(0, 3);
		fPlan[fPlan.Length - 1] = 0;
		return fPlan;
	}

    public virtual int[] CreateSquad(int enemyNumber)
    {
        // Half the width, rounded up to an even number, since members are added in mirrored pairs:
        // width 6 gives 4, width 8 gives 4.
        int squadSize = currHorSize / 2 % 2 == 0 ? currHorSize / 2 : currHorSize / 2 + 1;
        int[] squad = new int[squadSize];
        for (int i = 0; i < squad.Length; i++)
            squad[i] = -1;
        int squadCounter = 0;
        int listPointer = 0;
        for (int i = 0; i < currHorSize * currVerSize; i++)
            if (enemyFormation[i] == enemyNumber)
                if (spaceAvailable[i])
                {
                    squad[squadCounter++] = i;
                    spaceAvailable[i] = false;
                    // The mirror of slot i within its row: with currHorSize 6, slot 7 (row 1,
                    // column 1) pairs with 12 - 1 - 1 = 10 (row 1, column 4). Because the
                    // formation is mirrored, the pair has the same type.
                    listPointer = currHorSize * (i / currHorSize + 1) - i % currHorSize - 1;
                    squad[squadCounter++] = listPointer;
                    spaceAvailable[listPointer] = false;
                    // The even squad size means the counter lands exactly on the length, so the
                    // pair write above never overruns.
                    if (squadCounter >= squad.Length)
                    {
                        break;
                    }
                }
        return squad;
    }

    public virtual IEnumerator CreatePowerupSquad()
    {
        GameObject ship = null;
        // Ten powerup ships cross the field at z = 0 between the side limits, sharing one flight
        // plan and a randomly chosen direction.
        Vector3 initP = new Vector3(-GUISettingss.horLimit, 0, 0);
        Vector3 endP = new Vector3(GUISettingss.horLimit, 0, 0);
        int[] fPlan = CreateFlightPlanP();
        int selected = Random.Range(0, 2);
        for (int i = 0; i < 10; i++)
        {
            ship = Instantiate(powerupEnemy, initP, Quaternion.identity);
            // Only the first and last ship of the line are allowed to play sounds.
            if (i == 0 || i == 9)
                ((EnemyPController)ship.GetComponent(typeof(EnemyPController))).canPlaySound = true;
            if (selected == 0)
                ((EnemyPController)ship.GetComponent(typeof(EnemyPController)))
                    .SetFlightPlan(initP, endP, fPlan, 0);
            else
				((EnemyPController)ship.GetComponent(typeof(EnemyPController)))
					.SetFlightPlan(endP, initP, fPlan, 0);
			((EnemyPController)ship.GetComponent(typeof(EnemyPController))).destination = endP;
            yield return new WaitForSeconds(0.08f);
        }
    }

    /// <summary>
    /// Fills the right half of each row at random and copies it to the mirrored left slot, so both
    /// halves match and enemies come in pairs. Every enemy and its squad point start off screen at
    /// z = -verLimit.
    /// </summary>
    public virtual void CreateEnemyFormation()
    {
        currHorSize = GUISettingss.horSize;
        currVerSize = GUISettingss.verSize;
        halfHorSize = currHorSize / 2;
        halfSize = halfHorSize * currVerSize;
        enemyFormation = new int[currHorSize * currVerSize];
        enemyFleet = new GameObject[currHorSize * currVerSize];
        squadMember = new GameObject[enemyFleet.Length];
        spaceAvailable = new bool[currHorSize * currVerSize];
        int rightIndex = 0;
        int leftIndex = 0;
        for (int y = 0; y < currVerSize; y++)
        {
            for (int x = 0; x < halfHorSize; x++)
            {
                // With currHorSize 6 and row 0, x = 0 gives right slot 3 and left slot 2, and x =
                // 2 gives 5 and 0.
                rightIndex = y * currHorSize + x + halfHorSize;
                leftIndex = y * currHorSize - (x + 1) + halfHorSize;
                enemyFormation[rightIndex] = Random.Range(0, enemies.Length);
                // Random.Range on ints excludes its upper bound, and a higher slot index beats
                // more draws, so slots lower in the grid are empty more often.
                if (rightIndex + 1 > Random.Range(1, halfSize * chanceFactor))
                {
                    enemyFormation[rightIndex] = 9;
                    spaceAvailable[rightIndex] = false;
                }
                else
                {
                    // Counts both mirrored enemies; numOfEnemies is reset only by CreateLevel.
                    numOfEnemies += 2;
                    spaceAvailable[rightIndex] = true;
                    enemyCounters[enemyFormation[rightIndex]] += 2;
                }
                enemyFormation[leftIndex] = enemyFormation[rightIndex];
                spaceAvailable[leftIndex] = spaceAvailable[rightIndex];
                if (enemyFormation[rightIndex] != 9)
                {
                    squadMember[rightIndex] = new GameObject("squad_Point");
                    squadMember[rightIndex].transform.position = new Vector3(0, 0, -GUISettingss.verLimit);

                    squadMember[leftIndex] = new GameObject("squad_Point");
                    squadMember[leftIndex].transform.position = new Vector3(0, 0, -GUISettingss.verLimit);

                    enemyFleet[rightIndex] = Instantiate(enemies[enemyFormation[rightIndex]], new Vector3(0, 0, -GUISettingss.verLimit), Quaternion.identity);
                    ((EnemyController)enemyFleet[rightIndex].GetComponent(typeof(EnemyController))).squadObj = squadMember[rightIndex];

                    enemyFleet[leftIndex] = Instantiate(enemies[enemyFormation[leftIndex]], new Vector3(0, 0, -GUISettingss.verLimit), Quaternion.identity);
                    ((EnemyController)enemyFleet[leftIndex].GetComponent(typeof(EnemyController))).squadObj = squadMember[leftIndex];
                }
            }
        }
        // fleetSize starts at the full count and EvaluateStrafeDistance lowers it as enemies are
        // removed.
        fleetSize = numOfEnemies;
        CreateHorizontalSpaces();
    }

    public virtual void CreateHorizontalSpaces()
    {
        // With MaxHorSize 10 and width 6, hIndex is 2 and entries 2 to 7 become -1.
        horizontalSpaces = new int[GUISettingss.MaxHorSize];
        for (int i = 0; i < horizontalSpaces.Length; i++)
            horizontalSpaces[i] = 0;
        int hIndex = (GUISettingss.MaxHorSize - currHorSize) / 2;
        for (int x = hIndex; x < horizontalSpaces.Length - hIndex; x++)
            horizontalSpaces[x] = -1;
    }

    /// <summary>
    /// Grants a dive only while fewer than enemyFallLimit enemies are diving and the hero instance
    /// exists, and counts the granted dive at once.
    /// </summary>
    public virtual bool IsFallAllowed()
    {
        if (enemyFallCounter < enemyFallLimit)
            if (GameObject.Find("hero(Clone)") != null)
            {
                enemyFallCounter++;
                return true;
            }
        return false;
    }

    /// <summary>
    /// Prints the type grid row by row for debugging, with 9 for empty slots.
    /// </summary>
    public virtual void PrintFormation()
    {
        string prtStrn = string.Empty;
        int listPointer = 0;
        for (int y = 0; y < currVerSize; y++)
        {
            for (int x = 0; x < currHorSize; x++)
            {
                listPointer = y * currHorSize + x;
                prtStrn += enemyFormation[listPointer] + "; ";
            }
            prtStrn += "\n";
        }
        print(prtStrn);
    }

    public virtual void Main()
    {
    }
}
