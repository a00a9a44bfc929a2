/*
 * Drives a patrolling robot enemy through a string state held in currentAction. Update advances
 * the timers and picks transitions, and FixedUpdate moves the transform for walk and run and sets
 * the shared gameover flag when the robot gets close to a detected hero. The robot idles, then
 * walks toward leftEnd or rightEnd and turns back at each end. When checkForBob holds it enters
 * warning and then either runs or falls back through backFromYellow to stay. The public kickOff
 * knocks it out and untags it, and resurrectRobot restores it. Icons are shown or hidden by
 * changing their sorting layer and order.
 */
using UnityEngine;

public class JRobotScript : MonoBehaviour {
    Spine.Unity.SkeletonAnimation robotAnim;
    /// <summary>
    /// Seconds spent in stay before startWalk; idleTimer counts down from this value and is reset
    /// to it each time it runs out.
    /// </summary>
    public float idleStopTime = 2f;
    private float idleTimer;
    public string see;
    public string direction;

    /// <summary>
    /// Walk speed in world units per second, multiplied by Time.deltaTime in FixedUpdate.
    /// </summary>
    private float robotSpeed = 0.6f;
    /// <summary>
    /// Run speed. warningEnd sets it back to 1.1 at the start of each run, and a catch lowers it to
    /// 0.25.
    /// </summary>
    private float robotSpeedRun = 1.1f;
    /// <summary>
    /// Seconds spent in kicked before setOff moves the robot to off.
    /// </summary>
    private float kickStopTime = 0.2f;
    /// <summary>
    /// Length of both the warning and backFromYellow phases; the mask speed is derived from it, so
    /// the mask finishes its travel in about this time.
    /// </summary>
    private float warningStopTime = 0.6f;
    /// <summary>
    /// Per-frame scale step of the pulsing warning icons; its sign flips at the 0.9 and 1.3 bounds.
    /// </summary>
    private float warningScaleSpeed = 0.04f;
    private float warningRotateSpeed = 2f;
    public EnemiesSensorScript sensor;
    Transform bob;
    MeshRenderer robotSprite;
    /// <summary>
    /// Patrol bounds in world x; a walk stops within 0.05 of the bound in the current direction.
    /// </summary>
    public float leftEnd;
    public float rightEnd;
    private float kickTimer;
    private float warningTimer;
    public AudioClip angrySound;
    public AudioClip alertSound;    public AudioClip outSound;    public AudioClip attackSound;    public MeshRenderer alertSprite;    public MeshRenderer sleepSprite;    public SpriteRenderer newWarningBack;    public SpriteRenderer newWarningOrange; 
    /// <summary>
    /// State name compared as a string in Update and FixedUpdate. This class sets stay, walk,
    /// warning, backFromYellow, run, attack, kicked and off.
    /// </summary>
    public string currentAction = "stay";
    public Transform warningMask;
    /// <summary>
    /// Per-frame step of warningMask's local y, chosen so the mask covers its distance in
    /// warningStopTime at the frame rate it was computed with.
    /// </summary>
    private float warningMaskSpeed;

    private float warningAngle;

    public bool shadowNear;
    /// <summary>
    /// Set when a run starts under skin20MetalGear. In run the robot moves only while this is set,
    /// and reaching a patrol end clears it, so the robot then holds still.
    /// </summary>
    private bool fromSolidSnake;
    /// <summary>
    /// Timers start full, so the first idle, warning and kick each last their whole duration.
    /// </summary>
    private void Start() {
        robotAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
        robotSprite = robotAnim.gameObject.GetComponent<MeshRenderer>();
        idleTimer = idleStopTime;
        warningTimer = warningStopTime;        bob = GameObject.Find("BobHero").transform;        kickTimer = kickStopTime;
    }

    private void Update() { 
        // Pulses both warning icons every frame, even while they are hidden; the orange one copies
        // the back one's scale. With a step of 0.04 the scale rises past 1.3, the step becomes
        // -0.04, and it falls until it drops below 0.9. The step is per frame, so the pulse rate
        // follows the frame rate.
        newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x+warningScaleSpeed, newWarningBack.transform.localScale.y+warningScaleSpeed, 1);
        newWarningOrange.transform.localScale = newWarningBack.transform.localScale;

        if (newWarningBack.transform.localScale.x > 1.3f) {warningScaleSpeed *= -1;}
        if (newWarningBack.transform.localScale.x < 0.9f) {warningScaleSpeed *= -1;}

        if (currentAction == "stay") {
            // After idleStopTime seconds in stay, the next patrol leg begins.
            idleTimer -= Time.deltaTime;
            if (idleTimer <= 0f) {
                idleTimer = idleStopTime;
                startWalk();
            }
        }

        if (currentAction == "backFromYellow") {
             // Lowers the mask back toward y 0.7 at the speed set on entry. When the timer runs
             // out, warningEnd picks run or stay from checkForBob.
             warningTimer -= Time.deltaTime;
             if (warningMask.localPosition.y > 0.7f) {
                 warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0f);
             }
             if (warningTimer <= 0f) {
                 warningTimer = warningStopTime;
                 warningEnd();
             }
        }

        if (currentAction == "warning") {
            // Raises the mask from 0.7 toward 1.18. startWarning sets the step to 0.48/(0.6/dt);
            // at dt 0.0167 that is about 0.0134 per frame, so the mask needs about 36 frames, or
            // 0.6 s.
            if (warningMask.localPosition.y < 1.18f) {
                warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0f);
            }
            warningTimer -= Time.deltaTime;
            if (warningTimer <= 0f) {
                warningTimer = warningStopTime;
                warningEnd();
            }
        }
        if (currentAction == "kicked") {
            // After kickStopTime (0.2 s), setOff plays robot_off and leaves the robot in off,
            // which no branch here handles.
            kickTimer -= Time.deltaTime;
            if (kickTimer <= 0f) {
                kickTimer = kickStopTime;
                setOff();
            }
        }
        if (currentAction == "walk") {
            // Only the end in the current direction counts. stopWalk flips direction, so a robot
            // just turned at one end is not stopped there again.
            if (Mathf.Abs(this.transform.position.x-leftEnd) < 0.05f && direction == "left") {
                stopWalk();
            } else
            if (Mathf.Abs(this.transform.position.x-rightEnd) < 0.05f && direction == "right") {
                stopWalk();
            }
        }
        // Any state other than warning and run, such as stay, walk or backFromYellow, switches to
        // warning while checkForBob holds.
        if (checkForBob() && currentAction != "warning" && currentAction != "run") {
            startWarning();
        }
        // Only an active robot (tag JRobot) cancels a run here; a warning falls back to
        // backFromYellow below. A kicked robot is Untagged, and checkForBob is false for it anyway.
        if (checkForBob() == false && gameObject.tag == "JRobot") {
            if (currentAction == "run") {
                // A run ends as soon as the hero is lost; with checkForBob false, warningEnd
                // returns to stay and hides the warning and alert icons.
                warningEnd();
            }
        }
        //FROM BOB INTO SHADOW INTO THIS ZONE
        if (checkForBob() && currentAction == "backFromYellow") {
            startWarning();
        }
        //FROM THIS ZONE TO SHADOW
        if (checkForBob() == false && currentAction == "warning") {
            // Hero lost mid-warning: the timer restarts, and the speed lets the mask cover its
            // remaining drop to 0.7 in warningStopTime. For example, with the mask at 1.0 and dt
            // 0.02, the step is 0.3/(0.6/0.02) = 0.01 per frame, over 30 frames.
            warningTimer = warningStopTime;
            currentAction = "backFromYellow";
            warningMaskSpeed = (Mathf.Abs(0.7f - warningMask.localPosition.y)/(warningStopTime/Time.deltaTime) );
        }
    }

    private void FixedUpdate() {
        if (currentAction == "walk") {
            if (direction == "right") {
                this.transform.position = new Vector2(this.transform.position.x + robotSpeed * Time.deltaTime, this.transform.position.y);
            }
            if (direction == "left") {
                this.transform.position = new Vector2(this.transform.position.x - robotSpeed * Time.deltaTime, this.transform.position.y);
            }
        }
        if (currentAction == "run") {
            // Under skin20MetalGear, run moves the robot only while fromSolidSnake is set; without
            // the skin it always runs in direction at robotSpeedRun.
            if (GlobalGameSettings.SharedInstance.skin20MetalGear) {
                if (direction == "right") {
                    if (fromSolidSnake) {
                        this.transform.position = new Vector2(this.transform.position.x + robotSpeedRun * Time.deltaTime, this.transform.position.y);                        
                    }
                }
            } else {
                if (direction == "right") {
                    this.transform.position = new Vector2(this.transform.position.x + robotSpeedRun * Time.deltaTime, this.transform.position.y);
                    
                }
            }

            if (GlobalGameSettings.SharedInstance.skin20MetalGear) {
                if (direction == "left") {
                    if (fromSolidSnake) {
                        this.transform.position = new Vector2(this.transform.position.x - robotSpeedRun * Time.deltaTime, this.transform.position.y);    
                    }
                }
                // With the skin, reaching a patrol end during a run clears fromSolidSnake and
                // turns the robot, which stops its movement until the next warningEnd.
                if (Mathf.Abs(this.transform.position.x-leftEnd) < 0.05f && direction == "left") {
                    fromSolidSnake = false;
                    ChangeDirection();
                } else
                if (Mathf.Abs(this.transform.position.x-rightEnd) < 0.05f && direction == "right") {
                    fromSolidSnake = false;
                    ChangeDirection();
                }
            } else {
                if (direction == "left") {
                    this.transform.position = new Vector2(this.transform.position.x - robotSpeedRun * Time.deltaTime, this.transform.position.y);
                }
            }
            // Catch during a run: a detected hero within 0.7 horizontally sets gameover. The
            // gameover check keeps the catch from repeating on later steps.
            if (Mathf.Abs(bob.transform.position.x-transform.position.x) < 0.7f && checkForBob() && GlobalGameSettings.SharedInstance.gameover == false) {
                GlobalGameSettings.SharedInstance.gameover = true;
                robotSpeedRun = 0.25f;
                currentAction = "attack";
                robotAnim.AnimationName = "robot_attack";
                GetComponent<AudioSource>().PlayOneShot(attackSound);
            }
        }
        // This catch applies in any state, so a walking or warning robot that comes within 0.5 of
        // a detected hero also sets gameover.
        if (Mathf.Abs(bob.position.x-this.transform.position.x) < 0.5f && checkForBob() && gameObject.tag != "Untagged" && GlobalGameSettings.SharedInstance.gameover == false) {
                GlobalGameSettings.SharedInstance.gameover = true;
                robotSpeedRun = 0.25f;
                currentAction = "attack";
                robotAnim.AnimationName = "robot_attack";
                GetComponent<AudioSource>().PlayOneShot(attackSound);
        }
    }

  
    /// <summary>
    /// A robot outside the bounds is pointed back inside; otherwise it keeps the direction stopWalk
    /// left it. If direction is neither left nor right, the sprite faces right but FixedUpdate does
    /// not move it.
    /// </summary>
    private void startWalk() {
         if (this.transform.position.x < leftEnd) {
                direction = "right";
            }
         if (this.transform.position.x > rightEnd) {
            direction = "left";
         }

        currentAction = "walk";
        see = direction;
        if (direction == "left") {
            robotAnim.skeleton.FlipX = true;
        } else {
            robotAnim.skeleton.FlipX = false;
        }
        robotAnim.AnimationName = "robot_move_side";
    }
    /// <summary>
    /// Reversing direction here makes the next startWalk head the other way. kickOff also calls
    /// this method, so it flips direction as well.
    /// </summary>
    private void stopWalk() {
        currentAction = "stay";
        see = "front";
        robotAnim.AnimationName = "robot_idle_front";
        if (direction == "left") {
            direction = "right";
        } else {
            direction = "left";
        }
    }

    /// <summary>
    /// Puts the mask at its low point and sets its speed to rise 0.48, up to 1.18, in
    /// warningStopTime. It brings the icons to the screens layer, orange over back, and turns the
    /// robot toward the hero. If the hero's x equals the robot's, direction and facing stay
    /// unchanged.
    /// </summary>
    private void startWarning() {
        warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0f);
        warningMaskSpeed = 0.48f/(warningStopTime/Time.deltaTime);
        warningTimer = warningStopTime;
        GetComponent<AudioSource>().PlayOneShot(angrySound);

        currentAction = "warning";
        newWarningBack.sortingLayerName = "screens";
        newWarningBack.sortingOrder = 5;        newWarningOrange.sortingLayerName = "screens";        newWarningOrange.sortingOrder = 6;
        if (bob.transform.position.x < this.transform.position.x) {
            direction = "left";
            see = direction;
            robotAnim.skeleton.FlipX = true;
        } else
        if (bob.transform.position.x > this.transform.position.x) {
            direction = "right";
            see = direction;
            robotAnim.skeleton.FlipX = false;
        } 
    }
    /// <summary>
    /// Ends a warning: a still-detected hero means run, with the alert icon and sound; otherwise
    /// the robot returns to stay with every icon hidden.
    /// </summary>
    private void warningEnd() {
        fromSolidSnake = false;
        if (checkForBob()) {
            robotAnim.loop = true;
            robotAnim.AnimationName = "robot_move_side_fast";
            currentAction = "run";
            // startWarning left the robot facing the hero, so under this skin the run heads away
            // from the hero.
            if (GlobalGameSettings.SharedInstance.skin20MetalGear == true) {
                fromSolidSnake = true;
                ChangeDirection();
            }

            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;            newWarningOrange.sortingLayerName = "Default";            newWarningOrange.sortingOrder = -10;
            alertSprite.sortingLayerName = "screens";
            alertSprite.sortingOrder = 2;            GetComponent<AudioSource>().PlayOneShot(alertSound);
            robotSpeedRun = 1.1f;
            // With the japan season and trophy slot 11, the run speed becomes 1.1 - 0.08, about
            // 1.02.
            if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(11)) {
                robotSpeedRun -= 0.080000006f;
            }
        } else {
            currentAction = "stay";
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;           
            newWarningOrange.sortingLayerName = "Default"; 
            newWarningOrange.sortingOrder = -10;
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
        }
    }
    /// <summary>
    /// The order of steps matters. The hero is notified with the robot's name and tag before they
    /// change, and stopWalk runs before the state becomes kicked. Untagging makes checkForBob
    /// false, so neither a warning nor a catch fires afterward.
    /// </summary>
    public void kickOff() {
         

        bob.GetComponent<BobScript>().bobKick = false;
        bob.GetComponent<BobScript>().interactWithEnemy(gameObject.name, gameObject.tag);
        
        stopWalk();
        currentAction = "kicked";
        gameObject.tag = "Untagged";
        

        // Near a shadow the body is renamed Shadowed and the sensor's ClearEnemy is called;
        // otherwise it is renamed Body.
        if (shadowNear == true) {
            gameObject.name = "Shadowed";
            sensor.ClearEnemy();
        } else { 
            gameObject.name = "Body";
        }
        
        robotAnim.AnimationName = "robot_turn_off";
        newWarningBack.sortingLayerName = "Default";
        newWarningBack.sortingOrder = -10;           
        newWarningOrange.sortingLayerName = "Default"; 
        newWarningOrange.sortingOrder = -10;
        alertSprite.sortingLayerName = "Default";
        alertSprite.sortingOrder = -10;
        robotSprite.sortingLayerName = "objects";
        robotSprite.sortingOrder = 0;
        // Offsets the sleep icon by 0.2 toward the side the robot faces; FlipX false means facing
        // right.
        if (robotAnim.skeleton.FlipX == false) {
            sleepSprite.transform.localPosition = new Vector3(0.2f, sleepSprite.transform.localPosition.y, 0);
        } else {
            sleepSprite.transform.localPosition = new Vector3(-0.2f, sleepSprite.transform.localPosition.y, 0);
        }
        sleepSprite.sortingLayerName = "objects";
        sleepSprite.sortingOrder = 2;
        GetComponent<AudioSource>().PlayOneShot(outSound);
        warningMask.gameObject.SetActive(false);
    }
    /// <summary>
    /// Holds only if the sensor reports the hero, the hero is not in shadow, and this robot is
    /// still tagged JRobot. BobScript is looked up on each call.
    /// </summary>
    private bool checkForBob() {
        if (sensor.bobHere && !bob.GetComponent<BobScript>().bobInShadow && gameObject.tag == "JRobot") {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Final knocked-out state; the robot stays here until resurrectRobot sets stay.
    /// </summary>
    private void setOff() {
        currentAction = "off";
        robotAnim.AnimationName = "robot_off";
    }

    /// <summary>
    /// Undoes kickOff: the robot is tagged JRobot again and returns to idle with its warning mask
    /// shown, and the sensor enemy flag is cleared. The gameObject name stays as kickOff left it.
    /// </summary>
    public void resurrectRobot() {
        gameObject.tag = "JRobot";
        currentAction = "stay";
        robotAnim.AnimationName = "robot_idle_front";
        robotAnim.loop = true;
        sleepSprite.sortingLayerName = "Default";
        sleepSprite.sortingOrder = -10;
        newWarningBack.sortingLayerName = "Default";
        newWarningBack.sortingOrder = -10;        newWarningOrange.sortingLayerName = "Default";        newWarningOrange.sortingOrder = -10;
        alertSprite.sortingLayerName = "Default";
        alertSprite.sortingOrder = -10;
        warningMask.gameObject.SetActive(true);
        sensor.enemyHere = false;
    }

    /// <summary>
    /// Any direction other than right becomes right.
    /// </summary>
    private void ChangeDirection() {
        if (direction == "right") {
            direction = "left";
            see = direction;
            robotAnim.skeleton.FlipX = true;
        } else {
            direction = "right";
            see = direction;
            robotAnim.skeleton.FlipX = false;
        }
    }
    /// <summary>
    /// Tracks overlap with an object named Shadow; kickOff reads shadowNear to choose the body's
    /// name.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.name == "Shadow") { 
            if (currentAction == "kicking") {
                gameObject.name = "Shadowed";
                sensor.ClearEnemy();
            }
            shadowNear = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision) {  
        if (collision.gameObject.name == "Shadow") {
            shadowNear = false;
        }
    }
}
