/*
 * Drives one Spine-animated detective enemy through a string state machine kept in currentAction.
 * It starts hidden. GetReady starts a countdown shown on the alarm display, and when the countdown
 * ends the detective drops in, then walks, turns at walls and idles. It uses the stairs and lifts
 * named in checkPoints in order, with currentPoint as a 1-based index. Update runs the one-shot
 * animation timer, which hands over to SwitchAnim, and checks whether Bob is touched or seen;
 * FixedUpdate does the per-step movement and lift rides. Start snapshots the initial values that
 * restartDetective restores.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;


public class DetectiveScript : MonoBehaviour
{
    /// <summary>
    /// State key compared by exact string everywhere, so spellings such as "wairForElevator" must
    /// match across Update, FixedUpdate and the trigger callbacks; "elevating" and "stop" have no
    /// branch of their own.
    /// </summary>
    public string currentAction;

    /// <summary>
    /// Counts down only in "stay"; when it reaches zero it is refilled from idleStopTime and
    /// startWalk runs, so the detective idles 1.5 s between walks.
    /// </summary>
    float idleTimer;

    private float idleStopTime = 1.5f;

    /// <summary>
    /// Counts down only in "ready"; its expiry starts the fall-in sequence.
    /// </summary>
    float hideTimer;
    public float hideStopTime;

    /// <summary>
    /// Display counters for the alarm timer. In "ready", every 0.05 s mlSec drops by 1, every 0.1 s
    /// it drops by a further 10, and every full second it is reset to 99 while Sec drops by 1.
    /// </summary>
    float mSec;
    float mSec2;
    float mSec3;
    int mlSec;
    int Sec;

    AlarmCounterScript hideTimerText;

    /// <summary>
    /// "front" means neither side counts for the walking sight check in Update; startWalk sets it
    /// to the walking direction.
    /// </summary>
    public string see; //front, left, right
    public string direction; //left, right
    /// <summary>
    /// Direction the next startWalk takes; set by the stair or lift the detective overlaps, or
    /// reversed by a wall hit.
    /// </summary>
    public string whereBobToGo;
    /// <summary>
    /// Replaced whenever the detective enters a collider tagged "Sensors", so its flags reflect the
    /// area the detective is in.
    /// </summary>
    public EnemiesSensorScript sensor;
    public float enemySpeed = 0.6f;
    private float elevatorSpeed = 1.2f;

    /// <summary>
    /// Ordered names of stairs and lifts to use; an entry is taken only when
    /// checkPoints[currentPoint-1] equals the overlapped object's name.
    /// </summary>
    public List<string> checkPoints = new List<string> ();

    SkeletonAnimation enemyAnim;
    MeshRenderer enemySprite;
    Transform bob;

    /// <summary>
    /// Separate transform that travels vertically during a lift ride in place of the detective;
    /// parked at (0, 10) when not in use.
    /// </summary>
    Transform detectiveShadow;

    bool isElevated;
    /// <summary>
    /// Shared delay for both door waits, "readyToElevate" and "readyToLiftOut", each set to 0.6 s.
    /// </summary>
    float timerWaitForLiftDoors;

    /// <summary>
    /// "down" when the exit's y is below the detective, otherwise "up"; it picks the direction of
    /// stair and shadow movement.
    /// </summary>
    string whereToGo;

    Rigidbody2D body;

    /// <summary>
    /// Set and cleared by wall collisions; a set flag blocks movement toward that side in
    /// FixedUpdate.
    /// </summary>
    public bool wallLeft;
    public bool wallRight;

    bool touchBob;

    public int currentPoint;

    /// <summary>
    /// Exit point of the stair or lift being used, despite the name; it is also the target y of the
    /// lift shadow.
    /// </summary>
    Vector3 stairExitCoor;

    public GameObject objectNearDetective;
    public string objectNearDetectiveName;

    ElevatorScript liftGoIn;

    StairsScript stairGoIn;

    /// <summary>
    /// One-shot timer: when it runs out with isAnimation set, Update calls SwitchAnim, which picks
    /// the next state from currentAction.
    /// </summary>
    float animationTimer;
    bool isAnimation;

    /// <summary>
    /// Scale change per physics step while entering or leaving a stair; for example, ten steps take
    /// the scale from 1 to 0.96.
    /// </summary>
    float showSpeed = 0.004f;

    public MeshRenderer warningSprite;
    public MeshRenderer alertSprite;

    bool detectiveFall;
    Vector3 startPosition;

    bool rewind;

    /// <summary>
    /// Snapshots taken at the end of Start, after the season bonuses, and copied back by
    /// restartDetective.
    /// </summary>
    float startHideStopTime;
    string startDirection;
    string startWhereBobToGo;
    public List<string> startCheckPoints = new List<string>();
    EnemiesSensorScript startSensor;

    public AudioClip radioSound;
    public AudioClip blinkSound;

    // Use this for initialization
    void Start()
    {
        // Local position the detective returns to when "prepareToFall" hands over to "fallDown".
        startPosition = transform.localPosition;

        // Season bonuses lengthen the hide time by a fraction of itself; for example, 10 s under
        // the "japan" branch becomes 10 + 10 × 0.2 = 12 s. The seasons are distinct strings, so at
        // most one branch applies.
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(9))
        {
            hideStopTime += hideStopTime * GlobalGameSettings.SharedInstance.detectiveTimerCoef;
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(9))
        {
            hideStopTime += hideStopTime * GlobalGameSettings.SharedInstance.detectiveTimerCoef2;
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(1))
        {
            hideStopTime += hideStopTime * 0.2f;
        }

        // Scene objects are looked up by name, so "alarmTimerBack", "detectiveShadow" and
        // "BobHero" must exist when Start runs.
        hideTimerText = GameObject.Find("alarmTimerBack").GetComponent<AlarmCounterScript>();

        detectiveShadow = GameObject.Find("detectiveShadow").transform;

        body = gameObject.GetComponent<Rigidbody2D>();

        // Starts at 1 because every checkpoint test reads checkPoints[currentPoint-1].
        currentPoint = 1;
        idleTimer = idleStopTime;
        hideTimer = hideStopTime;

        mSec = 0;
        mSec2 = 0;
        mSec3 = 0;
        mlSec = 99;
        // Whole seconds shown first; for example, a 12.5 s hide time shows 12.
        Sec = Mathf.FloorToInt(hideStopTime);

        currentAction = "hide";
        see = "front";

        enemyAnim = GetComponent<SkeletonAnimation>();
        enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();

        bob = GameObject.Find("BobHero").transform;

       
            // Physics stays off while hidden; the "prepareToFall" step in SwitchAnim turns it back
            // on.
            body.simulated = false;
       

        startHideStopTime = hideStopTime;
        startDirection = direction;
        startWhereBobToGo = whereBobToGo;
        startSensor = sensor;

        // Copies the names into a separate list, so that later changes from addCheckPoint or Clear
        // on checkPoints leave the restart snapshot intact.
        for (int a = 0; a < checkPoints.Count; a++)
        {
            startCheckPoints.Add(checkPoints[a]);
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (isAnimation) {
            animationTimer -= Time.deltaTime;

            // In the last 0.2 s of the 0.4 s door-in animation the sprite moves behind the
            // scenery, so it looks as if it passes through the door; the layer test stops this
            // from being reassigned every frame.
            if (currentAction == "goStairIn" && animationTimer < 0.2f && enemySprite.sortingLayerName != "background") {
               enemySprite.sortingLayerName = "background";
               enemySprite.sortingOrder = 0;
            }

            if (animationTimer <= 0) {
                isAnimation = false;
                SwitchAnim();
            }
        }

        if (currentAction == "ready")
        {


            // hideTimer decides when the countdown ends; the mSec counters only feed the display.
            hideTimer -= Time.deltaTime;

            mSec += Time.deltaTime;
            mSec2 += Time.deltaTime;
            mSec3 += Time.deltaTime;

            if (mSec3 >= 0.05f)
            {
                mSec3 = 0;
                mlSec--;
            }

            if (mSec2 >= 0.1f)
            {
                mSec2 = 0;
                mlSec -=10;
            }

            if (mSec >= 1)
            {
                mSec = 0;
                mlSec = 99;
                Sec--;
            }

            hideTimerText.showSeconds(Sec);
            hideTimerText.showMSeconds(mlSec, Sec);


            // On expiry the timer is refilled for the next round, the display is zeroed, and
            // "prepareToFall" runs for 0.7 s before SwitchAnim starts the drop.
            if (hideTimer <= 0)
            {
                hideTimer = hideStopTime;

                hideTimerText.showSeconds(0);
                hideTimerText.showMSeconds(0, 0);

                currentAction = "prepareToFall";

                animationTimer = 0.7f;
                isAnimation = true;

                GameObject.Find("alarmBar").transform.localPosition = new Vector3(0.5f, 3.6f, 0);
                hideTimerText.resetAlarmBar();
            }
        }

        if (currentAction == "stay") {

            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0) {
                idleTimer = idleStopTime;
                startWalk();
            }


        }


        // Catch on contact: Bob within 0.7 units horizontally and reported by the sensor, with the
        // body not kinematic (kinematic marks a lift ride), the game not paused or slowed, and no
        // game over yet. Setting gameover below stops this block from firing again.
        if (Mathf.Abs (bob.transform.position.x - transform.position.x) < 0.7f && sensor.bobHere && !body.isKinematic && Time.timeScale == 1 && GlobalGameSettings.SharedInstance.gameover == false)
        {

            Debug.Log("Detective touched!");

            // stopWalk flips direction; the lines below then override it so the detective faces
            // Bob.
            stopWalk ();

            if (bob.transform.position.x < transform.position.x)
            {
                direction = "left";
                enemyAnim.skeleton.FlipX = true;
            }
            else
            {
                direction = "right";
                enemyAnim.skeleton.FlipX = false;
            }

            currentAction = "alert";
            enemyAnim.AnimationName = "anim _warning_red";

            enemySprite.sortingLayerName = "foreground";
            enemySprite.sortingOrder = 0;

            GlobalGameSettings.SharedInstance.gameover = true;

            bob.GetComponent<BobScript>().detectiveCatch = true;

            GetComponent<AudioSource> ().PlayOneShot(radioSound);

            warningSprite.sortingLayerName = "Default";
            warningSprite.sortingOrder = -10;

            alertSprite.sortingLayerName = "screens";
            alertSprite.sortingOrder = 6;

        }
        // While walking, Bob is seen only on the side the detective faces; while standing, see is
        // "front", so the second branch warns whichever side Bob is on. startWarning leaves both
        // states, so this fires once per sighting.
        if (sensor.bobHereForDetective && currentAction == "walk" && Time.timeScale == 1)
        {
            if (bob.transform.position.x < transform.position.x && see == "left")
            {
                startWarning();
            }
            else if (bob.transform.position.x > transform.position.x && see == "right")
            {
                startWarning();
            }
        }
        else if (sensor.bobHereForDetective && currentAction == "stay") {

            startWarning();

        }
    }


    void FixedUpdate () {


        // Waits until the lift Bob was using reports "none", then resumes walking; the trigger
        // callbacks then take the lift if it is the next checkpoint.
        if (currentAction == "wairForElevator" && objectNearDetective!=null && objectNearDetective.GetComponent<ElevatorScript>().someOneInLift == "none") {
            startWalk ();
        }


        // Horizontal movement only, at enemySpeed units per second, blocked by the wall flag on
        // the side of travel.
        if (currentAction == "walk")
        {

            if (!wallRight && direction == "right")
            {

                transform.position = new Vector2(transform.position.x + enemySpeed * Time.deltaTime, transform.position.y);

            }


            if (!wallLeft && direction == "left")
            {

                transform.position = new Vector2(transform.position.x - enemySpeed * Time.deltaTime, transform.position.y);

            }

        }

        // After the doors close, the ride starts: the shadow begins 0.5 above the detective and
        // FixedUpdate moves it while isElevated is set.
        if (currentAction == "readyToElevate") {
            timerWaitForLiftDoors -= Time.deltaTime;
            if (timerWaitForLiftDoors <= 0) {

                detectiveShadow.position = transform.position;

                isElevated = true;
                // "elevating" has no branch of its own; the isElevated block below drives the
                // ride.
                currentAction = "elevating";

                detectiveShadow.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            }
        }



        if (currentAction == "readyToLiftOut")
        {
            timerWaitForLiftDoors -= Time.deltaTime;
            if (timerWaitForLiftDoors <= 0)
            {

                // The detective reappears 0.4 below the exit y, then "liftOut" lowers it by 0.012
                // per step during the 0.4 s door-out animation.
                transform.position = new Vector3(stairExitCoor.x, stairExitCoor.y - 0.4f, 1);

                currentAction = "liftOut";
                enemyAnim.AnimationName = "anim _door_out";

                animationTimer = 0.4f;
                isAnimation = true;

                enemySprite.sortingLayerName = "foreground";
            }
        }


        // The shadow moves at 1.2 units per second toward the exit y; for example, a 3-unit drop
        // takes 2.5 s. The 0.05 tolerance must exceed the per-step travel of elevatorSpeed ×
        // deltaTime, or the shadow would pass the target without stopping.
        if (isElevated) {

            if (whereToGo == "down")
            {

                detectiveShadow.position = new Vector2(transform.position.x, detectiveShadow.position.y - elevatorSpeed * Time.deltaTime);
            }
            else
            {
                detectiveShadow.position = new Vector2(transform.position.x, detectiveShadow.position.y + elevatorSpeed * Time.deltaTime);
            }


            if (Mathf.Abs(detectiveShadow.position.y - stairExitCoor.y) < 0.05f) {

                isElevated = false;
                liftGoIn.EndLoop();

                // Places the hidden detective under the exit and parks the shadow, then waits 0.6
                // s for the exit doors opened below.
                transform.position = new Vector3(transform.position.x, stairExitCoor.y - 0.5f, 1); 

                detectiveShadow.position = new Vector2(0f, 10f);

                currentAction = "readyToLiftOut";
                timerWaitForLiftDoors = 0.6f;

                GetComponent<AudioSource>().PlayOneShot(blinkSound);

                liftGoIn.exitLift.GetComponent<ElevatorScript>().OpenDoors();


            }

        }


        if (currentAction == "goStairIn") {

            // Each step shrinks the detective and moves it 0.005 down or 0.012 up, depending on
            // whereToGo, during the 0.4 s door-in animation.
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y - showSpeed, 1);


            if (whereToGo == "down")
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 0.005f, transform.position.z);
            }
            else {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.012f, transform.position.z);
            }

          
        }

        if (currentAction == "liftIn") {

            transform.position = new Vector3(transform.position.x, transform.position.y + 0.005f, transform.position.z);
        }

        if (currentAction == "liftOut")
        {

            transform.position = new Vector3(transform.position.x, transform.position.y - 0.012f, transform.position.z);
        }

        if (currentAction == "goStairOut")
        {

            // Grows the scale back by showSpeed per step over the 0.4 s door-out animation,
            // undoing the shrink from "goStairIn".
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);


        }




    }


    void startWalk (){

        // Frees the stair or lift used last; the references are kept, so later calls free them
        // again.
        if (stairGoIn != null) {
            stairGoIn.setBusy(false);
        }

        if (liftGoIn != null) {
            liftGoIn.setBusy("none");
        }

        currentAction = "walk";
        enemyAnim.AnimationName = "anim _walk_side";

        // Direction comes from whereBobToGo, not from the current direction, so the flip made by
        // stopWalk lasts only until the next walk.
        direction = whereBobToGo;
        see = direction;
        if (direction == "left")
        {
            enemyAnim.skeleton.FlipX = true;
        }
        else
        {
            enemyAnim.skeleton.FlipX = false;
        }

    }

    void stopWalk () {

        currentAction = "stay";
        enemyAnim.AnimationName = "anim _idle";

        // Clearing see to "front" makes the stand-still sight check in Update react to Bob on
        // either side.
        resetAction();

        if (direction == "left")
        {
            direction = "right";
        }
        else
        {
            direction = "left";
        }

    }

    void resetAction()
    {
        see = "front";
    }

    /// <summary>
    /// Yellow warning for 0.9 s, facing Bob; SwitchAnim then checks the sensor again to escalate or
    /// stand down.
    /// </summary>
    void startWarning () {

        currentAction = "warning";
        enemyAnim.AnimationName = "anim _attention_yellow";

        animationTimer = 0.9f;
        isAnimation = true;

        if (bob.transform.position.x < transform.position.x)
        {
            direction = "left";
            enemyAnim.skeleton.FlipX = true;
        }
        else
        {
            direction = "right";
            enemyAnim.skeleton.FlipX = false;
        }

        warningSprite.sortingLayerName = "screens";
        warningSprite.sortingOrder = 6;

    }


    void OnCollisionEnter2D(Collision2D collision)
    {

        // The wall's side is found by comparing x positions; stopWalk followed by startWalk with
        // the opposite whereBobToGo turns the detective around at once.
        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < transform.position.x)
        {
            wallLeft = true;

            stopWalk();
            whereBobToGo = "right";
            startWalk();
        }


        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > transform.position.x)
        {
            wallRight = true;

            stopWalk();
            whereBobToGo = "left";
            startWalk();
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {

        // Clears the flag for the side the wall was on, so movement that way is allowed again.
        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < transform.position.x)
        {
            wallLeft = false;
        }

        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > transform.position.x)
        {
            wallRight = false;
        }
    }


    void OnTriggerEnter2D(Collider2D coll)
    {

        // Objects tagged "remove_by_detective" have their doors opened when the detective reaches
        // them.
        if (coll.gameObject.tag == "remove_by_detective")
        {
            coll.gameObject.GetComponent<RemoveDetectivePoint>().openDoors();
        }

        if (coll.gameObject.tag == "Sensors") {

            sensor = coll.gameObject.GetComponent<EnemiesSensorScript>();
           
        }


        // The count test comes first so the index is in range before checkPoints is read, as &&
        // stops early. If Bob is in the next checkpoint's lift, the detective stops and waits; the
        // listed states stop a ride in progress from being interrupted.
        if (currentPoint <= checkPoints.Count && coll.gameObject.tag == "Elevators" && checkPoints[currentPoint-1] == coll.gameObject.name && coll.gameObject.GetComponent<ElevatorScript>().someOneInLift == "bob" && currentAction != "wairForElevator" && currentAction != "liftIn" && currentAction != "readyToElevate")
        {

            stopWalk();

            currentAction = "wairForElevator";
           

        }



    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Stairs")
        {

            objectNearDetective = coll.gameObject;

            // rewind selects the stair's exit-side direction instead of its normal one.
            if (rewind)
            {
                whereBobToGo = objectNearDetective.GetComponent<StairsScript>().whereToExit;
            }
            else {
                whereBobToGo = objectNearDetective.GetComponent<StairsScript>().whereBobToGo;
            }


   
            direction = whereBobToGo;


            // Runs every physics step while overlapping, but isBusy and the advanced currentPoint
            // stop the same stair from being taken twice.
            if (currentPoint <= checkPoints.Count && objectNearDetective.GetComponent<StairsScript>().isBusy == false && checkPoints[currentPoint-1] == coll.gameObject.name)
            {
                stairExitCoor = objectNearDetective.GetComponent<StairsScript>().exitStair.position;
                objectNearDetectiveName = coll.gameObject.tag;



                stairGoIn = objectNearDetective.GetComponent<StairsScript>();
                stairGoIn.setBusy(true);

                stopWalk();

                currentPoint++;

                // Going down hides the sprite behind the scenery at once; going up waits for the
                // 0.2 s point in Update.
                if (stairExitCoor.y < transform.position.y)
                {
                    whereToGo = "down";

                    enemySprite.sortingLayerName = "background";
                    enemySprite.sortingOrder = 0;
                }
                else
                {
                    whereToGo = "up";
                }


     
                // Snaps to the exit's x and turns physics off, so the scripted moves in
                // FixedUpdate are not fought by the body.
                transform.position = new Vector3(stairExitCoor.x, transform.position.y, 1);
                body.simulated = false;
                currentAction = "goStairIn";

                enemyAnim.AnimationName = "anim _door_in";

                animationTimer = 0.4f;
                isAnimation = true;


         
            }
        }



         if (coll.gameObject.tag == "Elevators")
        {
           

            objectNearDetective = coll.gameObject;

            if (rewind)
            {
                whereBobToGo = objectNearDetective.GetComponent<ElevatorScript>().whereToExit;
            }
            else
            {
                whereBobToGo = objectNearDetective.GetComponent<ElevatorScript>().whereBobToGo;
            }

            direction = whereBobToGo;

            // Taken only when the lift is free and is the next checkpoint; currentPoint advances
            // later, in SwitchAnim, when the detective steps inside.
            if (currentPoint <= checkPoints.Count && objectNearDetective.GetComponent<ElevatorScript>().someOneInLift == "none" && checkPoints[currentPoint - 1] == coll.gameObject.name)
            {
                liftGoIn = objectNearDetective.GetComponent<ElevatorScript>();


                stairExitCoor = liftGoIn.exitLift.position;


                liftGoIn.OpenDoors();

                objectNearDetectiveName = coll.gameObject.tag;


                // stopWalk already ran when the wait started, so it is skipped here to avoid
                // flipping direction a second time.
                if (currentAction != "wairForElevator") 
                {
                    stopWalk();
                }
                
                


                if (stairExitCoor.y < transform.position.y)
                {
                    whereToGo = "down";
                }
                else
                {
                    whereToGo = "up";
                }

                transform.position = new Vector3(stairExitCoor.x, transform.position.y, transform.position.z);



                currentAction = "waitForLiftDoors";

         

                // The doors get 0.3 s to open before SwitchAnim moves into "liftIn".
                animationTimer = 0.3f;
                isAnimation = true;

                liftGoIn.setBusy("detective");
          
         

            }

        }
    }

    void readyToElevate () {
        // Closing the doors tagged for the detective starts the 0.6 s delay that FixedUpdate
        // counts before the shadow ride.
        liftGoIn.gameObject.GetComponent<ElevatorScript>().CloseDoors("detective");


        currentAction = "readyToElevate";

        enemyAnim.AnimationName = "anim _idle";

        timerWaitForLiftDoors = 0.6f;
    }

    void OnTriggerExit2D(Collider2D coll)
    {

        if (coll.gameObject.tag == "Stairs")
        {
            objectNearDetective = null;
            objectNearDetectiveName = "none";
        }


        if (coll.gameObject.tag == "Elevators")
        {
            Debug.Log("закрываем лифт детектив");
            // Leaving a lift's trigger closes its doors for the detective.
            coll.gameObject.GetComponent<ElevatorScript>().CloseDoors("detective");
            objectNearDetective = null;
            objectNearDetectiveName = "none";
        }



    }


    public void addCheckPoint(string pointName)
    {
        // Appends the name unless CheckSameStair finds a match with the last entry.
        if (CheckSameStair(pointName))
        {
            checkPoints.Add(pointName);
        }

    }

    public void GetReady()
    {
        currentAction = "ready";

        hideTimerText.ShowAlarmBar();
        // Leaves "hide", so the countdown in Update starts, and tells the display the total time.
        hideTimerText.setScaleSpeedDigits(hideStopTime);

        // Speed is reset before the bonuses, so repeated calls do not stack them; both can apply,
        // for example 0.6 − 0.06 − 0.06 = 0.48 with a coefficient of 0.1.
        enemySpeed = 0.6f;

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(13))
        {
            enemySpeed = enemySpeed - 0.6f * GlobalGameSettings.SharedInstance.detectiveSpeedSpeedCoef;
        }

        if (GlobalGameSettings.SharedInstance.skin12IndianDetectiveSpeed )
        {
            enemySpeed = enemySpeed - 0.6f * GlobalGameSettings.SharedInstance.detectiveSpeedSpeedCoef;
        }
    }

    public void detectiveStop()
    {
        hideTimerText.HideAlarmBar();

        // "stop" matches no state branch, so movement, timers and sight checks halt, but the
        // contact check in Update does not depend on the state.
        enemySpeed = 0f;
        currentAction = "stop";

        enemyAnim.AnimationName = "anim _idle";
        resetAction();

    }

    /// <summary>
    /// Compares the last character of the new name with that of the last stored name; for example,
    /// with "stairB" last, adding "liftB" removes "stairB" and adds nothing, while an empty list
    /// always accepts. Names must be non-empty, or Substring throws.
    /// </summary>
    bool CheckSameStair(string newName)
    {
        if (checkPoints.Count == 0)
        {

            return true;

        }
        else
        {
            string lastName = checkPoints[checkPoints.Count - 1];
            if (lastName.Substring(lastName.Length - 1) == newName.Substring(newName.Length - 1))
            {
                checkPoints.RemoveAt(checkPoints.Count - 1);
                return false;
            }
            else {
                
                return true;
            }
        }



    }

    /// <summary>
    /// Restores the pre-round state from the Start snapshots and parks the detective above the
    /// level at (-4.2, 20), with the appear animation frozen at timeScale 0 until prepareToFall.
    /// A ride in a lift or a stair is called off: full size, not kinematic, not elevating.
    /// </summary>
    public void restartDetective()
    {
        detectiveShadow.position = new Vector2(0f, 10f);
        hideTimerText.HideAlarmBar();

        transform.localPosition = new Vector3(-4.2f, 20f, 0);
        transform.localScale = new Vector3(1, 1, 1);
        body.isKinematic = false;
        isElevated = false;
        enemySprite.sortingLayerName = "hero";
        enemySprite.sortingOrder = -1;

        // The snapshot hideStopTime already includes the season bonuses from Start, so they are
        // not applied a second time.
        hideStopTime = startHideStopTime;
        direction = startDirection;
        whereBobToGo = startWhereBobToGo;
        sensor = startSensor;

        // Rebuilt from the separate snapshot list, so clearing here does not lose the original
        // entries.
        checkPoints.Clear();

        for (int a = 0; a < startCheckPoints.Count; a++)
        {
            checkPoints.Add(startCheckPoints[a]);
        }

        enemyAnim.AnimationName = "anim _appear";
        enemyAnim.timeScale = 0;

        warningSprite.sortingLayerName = "Default";
        warningSprite.sortingOrder = -10;
        alertSprite.sortingLayerName = "Default";
        alertSprite.sortingOrder = -10;

        currentPoint = 1;
        idleTimer = idleStopTime;
        hideTimer = hideStopTime;

        mSec = 0;
        mSec2 = 0;
        mSec3 = 0;
        mlSec = 99;
        Sec = Mathf.FloorToInt(hideStopTime);

        currentAction = "hide";
        see = "front";

            body.simulated = false;

    }

    void SwitchAnim() {

        if (currentAction == "warning")
        {
            
            // Bob still in view after the yellow warning gives a 0.2 s pre-alert; otherwise the
            // detective goes back to standing and the warning icon is hidden.
            if (sensor.bobHereForDetective == true)
            {
                currentAction = "palert";
                animationTimer = 0.2f;
                isAnimation = true;
                warningSprite.sortingLayerName = "Default";
                warningSprite.sortingOrder = -10;
            }
            else {
                currentAction = "stay";
                enemyAnim.AnimationName = "anim _idle";

                resetAction();

                warningSprite.sortingLayerName = "Default";
                warningSprite.sortingOrder = -10;
            }
          
        }
        else if (currentAction == "palert")
        {

            // Bob still in view after the pre-alert is a catch: game over, as in the contact
            // branch of Update.
            if (sensor.bobHereForDetective == true)
            {
                currentAction = "alert";
                enemyAnim.AnimationName = "anim _warning_red";

                GlobalGameSettings.SharedInstance.gameover = true;

                bob.GetComponent<BobScript>().detectiveCatch = true;

                GetComponent<AudioSource>().PlayOneShot(radioSound);

                alertSprite.sortingLayerName = "screens";
                alertSprite.sortingOrder = 6;

                enemySprite.sortingLayerName = "hero";
                enemySprite.sortingOrder = 2;
            }
            else {
                currentAction = "stay";
                enemyAnim.AnimationName = "anim _idle";

                resetAction();

                warningSprite.sortingLayerName = "Default";
                warningSprite.sortingOrder = -10;
            }


        }
        else if (currentAction == "goStairIn" )
        {
            // Door-in has finished, so the detective jumps to 0.45 below the exit and plays
            // door-out, regrowing in FixedUpdate.
            transform.position = new Vector3 (stairExitCoor.x, stairExitCoor.y - 0.45f, 1);
            currentAction = "goStairOut";
            enemyAnim.AnimationName = "anim _door_out";

            animationTimer = 0.4f;
            isAnimation = true;
        }
        else if (currentAction == "goStairOut")
        {
            // Physics and the normal layer return, and "stay" lets the idle timer restart walking.
            body.simulated = true;
            enemySprite.sortingLayerName = "hero";
            enemySprite.sortingOrder = -1;
            currentAction = "stay";
            enemyAnim.AnimationName = "anim _idle";
        }
        else if (currentAction == "waitForLiftDoors")
        {
            // Kinematic marks the ride, so the contact check skips the detective; the checkpoint
            // index advances here for lifts.
            currentAction = "liftIn";
            enemySprite.sortingLayerName = "background";
            enemySprite.sortingOrder = -1;

            enemyAnim.skeleton.FlipX = false;
            body.isKinematic = true;


            transform.position = new Vector3(stairExitCoor.x, transform.position.y + 0.15f, 1);


            enemyAnim.AnimationName = "anim _door_in";

            animationTimer = 0.4f;
            isAnimation = true;

            currentPoint++;
        }
        else if (currentAction == "liftIn")
        {

            // Hands over to the door-closing delay once the door-in animation ends.
            readyToElevate();
        }
        else if (currentAction == "liftOut")
        {
            // Ride over: physics is normal again and the detective stands before walking on.
            body.isKinematic = false;

            enemySprite.sortingLayerName = "hero";
            enemySprite.sortingOrder = -1;

            currentAction = "stay";
            enemyAnim.AnimationName = "anim _idle";
        }


    


        else if (currentAction == "fallDown") {
            // The landing animation has finished, so the detective starts patrolling in
            // whereBobToGo.
            startWalk();
        }
        else if (currentAction == "prepareToFall") {
         
            // Unfreezes the appear animation that restartDetective set to timeScale 0, turns
            // physics on for the drop and returns to the start position, with 1.4 s before
            // walking.
            body.simulated = true;
            enemyAnim.loop = true;
            enemyAnim.timeScale = 1;

            currentAction = "fallDown";
            enemyAnim.AnimationName = "anim _appear";

            animationTimer = 1.4f;
            isAnimation = true;

            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("detectiveIncomingSound");

            transform.localPosition = startPosition;
        }

    }
}
