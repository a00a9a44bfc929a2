/*
 * Drives one patrolling enemy as a state machine keyed by the string currentAction. Update counts
 * down the idle and animation timers, turns detection of Bob or of another flagged enemy into a
 * warning, and reacts to Bob's kick and shock flags. Whenever animationTimer runs out, SwitchAnim
 * picks the next state: warning leads to run or dizzy, and shocked leads to kicked_after_shock.
 * FixedUpdate moves the object along x while walking or running, and sets the global gameover flag
 * on reaching redButtonPoint. A knockout renames and untags the object, and resurrectScientist
 * restores the name and tag that Start saved.
 */
using UnityEngine;
using Spine.Unity;

public class ScientistScript : MonoBehaviour
{
    /// <summary>
    /// Counts down from idleStopTime while in "stay"; at zero it is refilled and startWalk runs, so
    /// an idle enemy sets off every 2 seconds.
    /// </summary>
    private float idleTimer;
    private float idleStopTime = 2f;
    /// <summary>
    /// Values set here include stay, walk, work, warning, backFromYellow, run, redButtonWork,
    /// dizzy, kicked, shocked, kicked_after_shock and attack_ground; most branches in Update and
    /// SwitchAnim compare against these exact strings.
    /// </summary>
    public string currentAction = "stay";
    /// <summary>
    /// Facing used by detection: "front" after resetAction, or the walk direction copied in
    /// startWalk. Bob only triggers a warning on the side named here, or on either side when it is
    /// "front".
    /// </summary>
    public string see;
    /// <summary>
    /// Speeds are in units per second; FixedUpdate multiplies them by Time.deltaTime, so at a 0.02
    /// s step walking moves 0.01 units.
    /// </summary>
    private float scientistSpeed = 0.5f;
    /// <summary>
    /// Reset to 0.8 each time a run starts and then lowered by any active season trophies or skin
    /// flags.
    /// </summary>
    private float scientistSpeedRun = 0.8f;
    /// <summary>
    /// Either "left" or "right"; stopWalk flips it, so each patrol leg after a stop heads the other
    /// way.
    /// </summary>
    public string direction;
    public EnemiesSensorScript sensor;
    private SkeletonAnimation enemyAnim;
    private MeshRenderer enemySprite;
    private Transform bob;
    /// <summary>
    /// Patrol limits on x. A limit only stops the walk when it is crossed while moving outward.
    /// </summary>
    public float leftEnd;
    public float rightEnd;
    /// <summary>
    /// X position where a walking enemy pauses once to play the work animation; doSomething blocks
    /// a repeat until stopWalk clears it.
    /// </summary>
    public float busyPoint;
    /// <summary>
    /// Target x of the run; arriving within 0.05 of it sets the global gameover flag.
    /// </summary>
    public float redButtonPoint;
    /// <summary>
    /// Set from wall collisions on each side; startWalk refuses to start walking into a side that
    /// is flagged.
    /// </summary>
    private bool wallLeft;
    private bool wallRight;
    private bool touchBob;
    private float kickTimer;
    private float kickStopTime = 1.3f;
    /// <summary>
    /// One-shot countdown that runs while isAnimation is true; at zero, SwitchAnim chooses the
    /// follow-up state from currentAction.
    /// </summary>
    private float animationTimer;
    private bool isAnimation;
    public AudioClip angrySound;
    public AudioClip attackSound;
    public AudioClip bodyFall;
    private bool doSomething;
    public MeshRenderer alertSprite;
    public MeshRenderer shockSprite;
    public MeshRenderer sleepSprite;
    public SpriteRenderer newWarningBack;
    public SpriteRenderer newWarningOrange;
    public Transform warningMask;
    /// <summary>
    /// Per-frame step of the warning mask's local y, found by dividing the remaining distance by
    /// the number of frames expected in animationTimer.
    /// </summary>
    private float warningMaskSpeed;
    private float warningScaleSpeed = 0.04f;
    private float warningRotateSpeed = 2.0f;
    private float warningAngle;
    /// <summary>
    /// A non-empty card is handed to Bob on a fist knockout, or when Bob touches this object once
    /// it is named "Body"; it is cleared after being handed over.
    /// </summary>
    public string keycard = "";
    /// <summary>
    /// Knockouts rename the object to "Body" or "Shadowed" and untag it; these saved values let
    /// resurrectScientist undo that.
    /// </summary>
    private string prevName;
    private string prevTag;
    private GameObject box;
    /// <summary>
    /// Tracks overlap with the "Shadow" trigger; DeactivateEnemy uses it to choose the knocked-out
    /// name.
    /// </summary>
    public bool shadowNear;

    // Use this for initialization
    void Start()
    {
        idleTimer = idleStopTime;
        see = "front";

        enemyAnim = GetComponent<SkeletonAnimation>();
        enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();
        // GameObject.Find returns null when no object is named BobHero, and reading .transform
        // would then throw, so that object must exist when Start runs.
        bob = GameObject.Find("BobHero").transform;

        kickTimer = kickStopTime;

        doSomething = false;

        // Captured before anything can rename or retag the object.
        prevName = this.name;
        prevTag = this.tag;
    }

    // Update is called once per frame
    void Update()
    {
        // Whenever time runs faster than normal, every guard that has not been knocked out or
        // shocked, and is not already standing, is forced back to idle and its alert mark is hidden.
        if (Time.timeScale > 1)
        {
            if (currentAction != "kicked" && currentAction != "kicked_after_shock" && currentAction != "shocked" && currentAction != "stay")
            {
                alertSprite.sortingLayerName = "Default";
                alertSprite.sortingOrder = -10;
                stopWalk();
            }
        }

        // Pulses the warning icon's scale by 0.04 per frame. The sign of the step flips once x
        // goes past 1.3 or below 0.9, so the scale bounces within roughly that range.
        newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1);
        newWarningOrange.transform.localScale = newWarningBack.transform.localScale;
        warningAngle += warningRotateSpeed;
        if (warningAngle > 10)
        {
            warningRotateSpeed *= -1;
        }
        if (warningAngle < -10)
        {
            warningRotateSpeed *= -1;
        }
        if (newWarningBack.transform.localScale.x > 1.3)
        {
            warningScaleSpeed *= -1;
        }
        if (newWarningBack.transform.localScale.x < 0.9)
        {
            warningScaleSpeed *= -1;
        }

        // Runs once after the object's name has been set to "BoxCover"; the rename to "BoxCovered"
        // stops it from repeating, and it also makes checkAnotherEnemy ignore this object.
        if (this.name == "BoxCover")
        {
            sensor.ClearEnemy();
            this.name = "BoxCovered";
            this.transform.position = new Vector2(this.transform.position.x + 0.1f, this.transform.position.y);
            this.transform.position = new Vector2(this.transform.position.x - 0.1f, this.transform.position.y);
            enemySprite.sortingLayerName = "Default";
            enemySprite.sortingOrder = -10;
            sleepSprite.sortingLayerName = "Default";
            sleepSprite.sortingOrder = -10;
            // The box spawns 0.38 above the pivot and is then shifted 0.33 toward the side the
            // skeleton faces; FlipX false means facing right, so the shift is +x.
            box = GameObject.Instantiate(Resources.Load("BoxCover"), new Vector3(this.transform.position.x, this.transform.position.y + 0.38f, 0), this.transform.rotation) as GameObject;
            if (enemyAnim.skeleton.FlipX == false)
            {
                box.transform.position = new Vector3(this.transform.position.x + 0.33f, this.transform.position.y + 0.38f, 0);
            }
            else
            {
                box.transform.position = new Vector3(this.transform.position.x - 0.33f, this.transform.position.y + 0.38f, 0);
            }
        }

        if (isAnimation)
        {
            animationTimer -= Time.deltaTime;
            // The mask moves between 0.7 and 1.18 in y, a span of 0.48. A warning raises it, and
            // backFromYellow lowers it back toward 0.7.
            if (currentAction == "warning" && warningMask.localPosition.y < 1.18f)
            {
                warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0);
            }
            if (currentAction == "backFromYellow" && warningMask.localPosition.y > 0.7f)
            {
                warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0);
            }
            if (animationTimer <= 0)
            {
                isAnimation = false;
                SwitchAnim();
            }
        }

        if (currentAction == "stay")
        {
            idleTimer -= Time.deltaTime;
            if (idleTimer <= 0)
            {
                idleTimer = idleStopTime;
                startWalk();
            }
        }

        // A warning can start only from walk or stay and only at normal time scale. Bob must be on
        // the seen side, or see must be "front". For example, if see is "left" and Bob's x is less
        // than this x, a warning starts. The side test uses Bob's position even when only another
        // enemy was detected.
        if (checkForBob() || checkAnotherEnemy())
        {
            if ((currentAction == "walk") || (currentAction == "stay"))
            {
                if (Time.timeScale == 1)
                {
                    if ((bob.transform.position.x < transform.position.x) && see == "left")
                    {
                        startWarning();
                    }
                    else if ((bob.transform.position.x > transform.position.x) && see == "right")
                    {
                        startWarning();
                    }
                    else if (see == "front")
                    {
                        startWarning();
                    }
                }
            }
        }

        // A retreating alert can be revived by Bob alone, not by another enemy, and with no
        // time-scale check. backToWarning resumes from the mask's current height.
        if (checkForBob() && currentAction == "backFromYellow")
        {
            if ((bob.transform.position.x < transform.position.x) && see == "left")
            {
                backToWarning();
            }
            else if ((bob.transform.position.x > transform.position.x) && see == "right")
            {
                backToWarning();
            }
            else if (see == "front")
            {
                backToWarning();
            }
        }

        // Losing every target mid-warning reverses the bar. For example, with the mask at 1.0 and
        // deltaTime 0.02, 1.5 s is 75 frames, so each step is 0.3/75 = 0.004.
        if (!checkForBob() && !checkAnotherEnemy())
        {
            if (currentAction == "warning")
            {
                currentAction = "backFromYellow";
                enemyAnim.AnimationName = "anim_after_warning";
                animationTimer = 1.5f;
                isAnimation = true;
                warningMaskSpeed = Mathf.Abs(0.7f - warningMask.localPosition.y) / (animationTimer / Time.deltaTime);
            }
        }

        if (currentAction == "walk")
        {
            // The 0.05 tolerance on each side gives a 0.1-wide window, which a walk step of about
            // 0.01 cannot jump over at a 0.02 s step.
            if ((Mathf.Abs(busyPoint - this.transform.position.x) < 0.05f) && doSomething == false)
            {
                currentAction = "work";
                enemyAnim.AnimationName = "anim_action_back";
                animationTimer = 2.2f;
                isAnimation = true;
                doSomething = true;
            }

            // Each limit is checked only in the direction of travel, so an enemy past leftEnd that
            // is heading right keeps walking.
            if ((this.transform.position.x < leftEnd) && direction == "left")
            {
                stopWalk();
            }
            else if ((this.transform.position.x > rightEnd) && direction == "right")
            {
                stopWalk();
            }
        }

        if ((currentAction != "kicked") && (currentAction != "kicking"))
        {
            if (checkForBob() && Time.timeScale == 1)
            {
                // A kick counts only within 0.7 on x. The flag is cleared here so the same kick is
                // not acted on again.
                if ((bob.GetComponent<BobScript>().bobKick) && (Mathf.Abs(bob.transform.position.x - this.transform.position.x) < 0.7f))
                {
                    bob.GetComponent<BobScript>().bobKick = false;
                    kickOff("fist");
                }
            }
        }

        if ((currentAction != "kicked") && (currentAction != "kicking"))
        {
            if (checkForBob())
            {
                // A shock only applies when Bob's target name equals this object's current name;
                // after a knockout the name is "Body", "Shadowed" or "BoxCovered", so a downed
                // enemy no longer matches.
                if (bob.GetComponent<BobScript>().bobShocker && bob.GetComponent<BobScript>().shock_enemy_name == this.name)
                {
                    bob.GetComponent<BobScript>().bobShocker = false;
                    bob.GetComponent<BobScript>().shock_enemy_name = "";
                    if (!GlobalGameSettings.SharedInstance.gameover)
                    {
                        kickOff("shock");
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Mirrors the fast-time reset in Update for the redButtonWork state, which that check does
        // not cover.
        if (currentAction == "redButtonWork" && Time.timeScale > 1)
        {
            stopWalk();
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
        }

        if (currentAction == "walk")
        {
            if (direction == "right")
            {
                transform.position = new Vector2(transform.position.x + scientistSpeed * Time.deltaTime, transform.position.y);
            }
            if (direction == "left")
            {
                transform.position = new Vector2(transform.position.x - scientistSpeed * Time.deltaTime, transform.position.y);
            }
        }

        if (currentAction == "run")
        {
            if (direction == "right")
            {
                transform.position = new Vector2(transform.position.x + scientistSpeedRun * Time.deltaTime, transform.position.y);
            }
            if (direction == "left")
            {
                transform.position = new Vector2(transform.position.x - scientistSpeedRun * Time.deltaTime, transform.position.y);
            }
            // Reaching the button ends the level: the state becomes redButtonWork and gameover is
            // set. At 0.8 units/s and a 0.02 s step, each move is 0.016, which is smaller than the
            // 0.1 window.
            if (Mathf.Abs(redButtonPoint - this.transform.position.x) < 0.05f)
            {
                currentAction = "redButtonWork";
                enemyAnim.AnimationName = "anim_action_back";
                GlobalGameSettings.SharedInstance.gameover = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an object named "Body" gives up its card here; a "Shadowed" or "BoxCovered" one
        // does not.
        if (collision.gameObject.name == "BobHero" && this.name == "Body" && keycard != "")
        {
            bob.GetComponent<BobScript>().SetCardKey(keycard);
            bob.GetComponent<BobScript>().PickUpCardKey();
            keycard = "";
        }
        if (collision.gameObject.tag == "Turret")
        {
            stopWalk();
        }
        // shadowNear is set even when the enemy is not kicking, so that a later DeactivateEnemy
        // can pick the "Shadowed" name.
        if (collision.gameObject.name == "Shadow")
        {
            if (currentAction == "kicking")
            {
                this.name = "Shadowed";
                sensor.ClearEnemy();
            }
            shadowNear = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Shadow")
        {
            shadowNear = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The wall's side is decided by comparing its x with this x; a wall at exactly the same x
        // sets neither flag.
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x < this.transform.position.x)
        {
            wallLeft = true;
            stopWalk();
        }

        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x > this.transform.position.x)
        {
            wallRight = true;
            stopWalk();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x < this.transform.position.x)
        {
            wallLeft = false;
        }

        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x > this.transform.position.x)
        {
            wallRight = false;
        }
    }

    private void startWalk()
    {
        enemyAnim.AnimationName = "anim_walk_side";
        currentAction = "walk";
        // see is copied before the wall test. If a wall blocks the way, resetAction sets it back
        // to "front". direction is left as it was, so each idle expiry retries the same blocked
        // side until the wall flag clears.
        see = direction;
        if (direction == "left")
        {
            enemyAnim.skeleton.FlipX = true;
            if (wallLeft)
            {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle";
                resetAction();
            }
        }
        else
        {
            enemyAnim.skeleton.FlipX = false;
            if (wallRight)
            {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle";
                resetAction();
            }
        }
    }

    private void startWarning()
    {
        GetComponent<AudioSource>().PlayOneShot(angrySound);


        // Turns to face Bob even when the trigger was another enemy.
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

        enemyAnim.loop = false;
        currentAction = "warning";
        enemyAnim.AnimationName = "anim_attention_yellow";
        animationTimer = 1.4f;
        // The reaction time grows by each active bonus in turn. For example, with a coefficient of
        // 0.5, 1.4 becomes 2.1, and a second bonus compounds on that new value.
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(12)) {
			animationTimer += animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef2;
		}
        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction) {
            animationTimer += animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef;
        }
        warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0);
        // Spreads the 0.48 climb over the expected frames. For example, 1.4 s at deltaTime 0.02 is
        // 70 frames, so each step is about 0.0069. The count assumes later frames last as long as
        // the current one.
        warningMaskSpeed = 0.48f / (animationTimer / Time.deltaTime);
        isAnimation = true;

        newWarningBack.sortingLayerName = "screens";
        newWarningBack.sortingOrder = 5;
        newWarningOrange.sortingLayerName = "screens";
        newWarningOrange.sortingOrder = 6;
    }

    private void backToWarning()
    {
        enemyAnim.loop = false;
        currentAction = "warning";
        enemyAnim.AnimationName = "anim_attention_yellow";
        // The percent of the bar still to climb. For example, with the mask at 0.94, (1.18 - 0.94)
        // * 100 / 0.48 = 50, so at the base time the timer becomes 0.7 s.
        float timerPercent = (1.18f - warningMask.localPosition.y) * 100 / 0.48f;
        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction)
        {
            animationTimer = 1.4f + 1.4f * GlobalGameSettings.SharedInstance.timeReactionCoef;
        }
        else
        {
            animationTimer = 1.4f;
        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(12)) {
            animationTimer += animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef2;
        }
        // Scales the full alert time by the percent left, so a re-alert near the top of the bar
        // reaches "run" almost at once; the mask climbs the rest of the way over that time.
        animationTimer = timerPercent * animationTimer / 100;
        warningMaskSpeed = (1.18f - warningMask.localPosition.y) / (animationTimer / Time.deltaTime);
        isAnimation = true;
        GetComponent<AudioSource>().PlayOneShot(angrySound);
    }

    /// <summary>
    /// The shared way back to idle, used by the fast-time reset, patrol limits, walls, turrets and
    /// fist knockouts. It flips direction and clears doSomething so busyPoint can trigger again.
    /// </summary>
    private void stopWalk()
    {
        currentAction = "stay";
        enemyAnim.AnimationName = "anim_idle";
        resetAction();
        if (direction == "left")
        {
            direction = "right";
        }
        else
        {
            direction = "left";
        }
        doSomething = false;
    }

    private void kickOff(string how = "fist")
    {
        // Bob is told the name and tag before either is changed below.
        bob.GetComponent<BobScript>().interactWithEnemy(this.name, this.tag);
        if (how == "fist")
        {
            if (keycard != "")
            {
                bob.GetComponent<BobScript>().SetCardKey(keycard);
                keycard = "";
            }
            // stopWalk flips direction before the kicked state. The kicked branch of SwitchAnim
            // relies on that flipped value when it places the sleep icon.
            stopWalk();
            currentAction = "kicked";
            this.gameObject.tag = "Untagged";
            enemyAnim.AnimationName = "anim_deacivate";
            animationTimer = 0.65f;
            isAnimation = true;
            enemySprite.sortingLayerName = "objects";
            enemySprite.sortingOrder = 0;
            GetComponent<AudioSource>().PlayOneShot(bodyFall);
            DeactivateEnemy();
        }
        else
        {
            // The shock path shows the shock sprite and hides the body for 0.6 s, after which
            // SwitchAnim moves to kicked_after_shock. The keycard stays on this object for pickup
            // as "Body".
            shockSprite.sortingLayerName = "foreground";
            shockSprite.sortingOrder = 0;
            enemySprite.sortingLayerName = "Default";
            enemySprite.sortingOrder = -10;
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            currentAction = "shocked";
            animationTimer = 0.6f;
            isAnimation = true;
            DeactivateEnemy();
        }

        // resurrectScientist turns this back on.
        warningMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Brings a downed enemy back to idle. The spawned box is destroyed only if the object was
    /// box-covered, and the name, tag and sprite layers are restored. The sensor's enemyHere flag
    /// is cleared so the enemy does not instantly re-alert.
    /// </summary>
    public void resurrectScientist()
    {
        if (this.name == "BoxCovered")
        {
            GameObject.Destroy(box);
        }
        currentAction = "stay";
        enemyAnim.AnimationName = "anim_idle";
        enemyAnim.loop = true;
        resetAction();
        this.tag = prevTag;
        this.name = prevName;
        enemySprite.sortingLayerName = "objects";
        enemySprite.sortingOrder = 0;
        sleepSprite.sortingLayerName = "Default";
        sleepSprite.sortingOrder = -10;
        warningMask.gameObject.SetActive(true);
        sensor.enemyHere = false;
    }

    private void resetAction()
    {
        see = "front";
    }

    /// <summary>
    /// Called from Update when animationTimer reaches zero. Each branch reads currentAction and
    /// either settles into a looping state or arms a new timer for the next step.
    /// </summary>
    private void SwitchAnim()
    {
        if (currentAction == "backFromYellow")
        {
            currentAction = "stay";
            enemyAnim.AnimationName = "anim_idle";
            resetAction();
            enemyAnim.loop = true;

            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;
        }
        else if (currentAction == "warning")
        {
            enemyAnim.loop = true;
            // Detection is checked again when the alert time ends. If a target is still seen, the
            // enemy runs for the button; otherwise it plays the dizzy animation for 1.5 s and then
            // returns to stay.
            if (checkForBob() || checkAnotherEnemy())
            {
                currentAction = "run";
                enemyAnim.AnimationName = "anim_warning_red";
                // Each active bonus subtracts a share of the base 0.8. For example, a coefficient
                // of 0.25 gives 0.8 - 0.2 = 0.6, and the japan trophy takes a further 0.16.
                scientistSpeedRun = 0.8f;
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(6)) {
					scientistSpeedRun -= 0.8f * GlobalGameSettings.SharedInstance.scientistSpeedCoef;
				}
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(10)) {
					scientistSpeedRun -= 0.8f * GlobalGameSettings.SharedInstance.scientistSpeedCoef2;
				}
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(3)) {
					scientistSpeedRun -= 0.20f * 0.8f;
				}
                if (GlobalGameSettings.SharedInstance.skin10CowboyScientistSpeed) {
                    scientistSpeedRun -= 0.8f * GlobalGameSettings.SharedInstance.scientistSpeedCoef;
                }

                // The run heads for the button, not toward Bob.
                if (redButtonPoint < this.transform.position.x)
                {
                    direction = "left";
                    enemyAnim.skeleton.FlipX = true;
                }
                else
                {
                    direction = "right";
                    enemyAnim.skeleton.FlipX = false;
                }

                newWarningBack.sortingLayerName = "Default";
                newWarningBack.sortingOrder = -10;
                newWarningOrange.sortingLayerName = "Default";
                newWarningOrange.sortingOrder = -10;

                alertSprite.sortingLayerName = "screens";
                alertSprite.sortingOrder = 2;
                GetComponent<AudioSource>().PlayOneShot(attackSound);
            }
            else
            {
                currentAction = "dizzy";
                enemyAnim.AnimationName = "anim_after_warning";
                resetAction();
                animationTimer = 1.5f;
                isAnimation = true;

                newWarningBack.sortingLayerName = "Default";
                newWarningBack.sortingOrder = -10;
                newWarningOrange.sortingLayerName = "Default";
                newWarningOrange.sortingOrder = -10;
            }
        }
        else if (currentAction == "kicked")
        {
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;

            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            // The fist path flipped direction through stopWalk, so these offsets use that flipped
            // value.
            if (direction == "left")
            {
                sleepSprite.transform.localPosition = new Vector3(0.45f, 0.2f, 0);
            }
            else
            {
                sleepSprite.transform.localPosition = new Vector3(-0.45f, 0.2f, 0);
            }
            sleepSprite.sortingLayerName = "objects";
            sleepSprite.sortingOrder = 2;
            enemyAnim.AnimationName = "anim_deacivated";
        }
        else if (currentAction == "kicked_after_shock")
        {
            enemySprite.sortingLayerName = "objects";
            enemySprite.sortingOrder = 0;

            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;

            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            // The offsets are mirrored relative to the kicked branch because the shock path never
            // calls stopWalk, so direction was not flipped.
            if (direction == "left")
            {
                sleepSprite.transform.localPosition = new Vector3(-0.45f, 0.2f, 0);
            }
            else
            {
                sleepSprite.transform.localPosition = new Vector3(0.45f, 0.2f, 0);
            }
            sleepSprite.sortingLayerName = "objects";
            sleepSprite.sortingOrder = 2;
            enemyAnim.AnimationName = "anim_deacivated";
        }
        else if (currentAction == "attack")
        {
            currentAction = "attack_ground";
            animationTimer = 1.1f;
            isAnimation = true;
        }
        else if (currentAction == "work" || currentAction == "dizzy")
        {
            currentAction = "stay";
            enemyAnim.AnimationName = "anim_idle";
            resetAction();
        }
        else if (currentAction == "shocked")
        {
            // Second stage of a shock: the enemy now plays the falling animation and, 0.65 s
            // later, the kicked_after_shock branch sets the final downed pose.
            currentAction = "kicked_after_shock";
            this.gameObject.tag = "Untagged";
            enemyAnim.AnimationName = "anim_deacivate";
            animationTimer = 0.65f;
            isAnimation = true;
            shockSprite.sortingLayerName = "Default";
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            enemySprite.sortingLayerName = "foreground";
            enemySprite.sortingOrder = 0;
            sensor.RemoveEnemyFromList(this.name);

            GetComponent<AudioSource>().PlayOneShot(bodyFall);

            // Moves the collider 0.3 toward the side the skeleton faces, where the fallen body
            // lies.
            if (enemyAnim.skeleton.FlipX == false)
            {
                this.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
            }
            else
            {
                this.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
            }
            DeactivateEnemy();
        }
    }

    /// <summary>
    /// Gives a knocked-out enemy its downed name, which checkAnotherEnemy and the keycard pickup
    /// both test. It is called both in kickOff and again at the end of a shock.
    /// </summary>
    private void DeactivateEnemy()
    {
        if (shadowNear)
        {
            this.name = "Shadowed";
            sensor.ClearEnemy();
        }
        else
        {
            this.name = "Body";
        }
        sensor.ClearEnemyWalk();
        if(GlobalGameSettings.SharedInstance.skin14DragonMummyOut) {
            // Spawns the money pickup 0.7 above the body when that skin flag is on.
            GameObject flyMoney = GameObject.Instantiate(Resources.Load("FlyMoney"), new Vector3(this.transform.position.x, this.transform.position.y + 0.7f, 0), this.transform.rotation) as GameObject;
            flyMoney.GetComponent<FlyMoneyScript>().setMoney(GlobalGameSettings.SharedInstance.moneyInStashes_onLevel, false);
        }
    }

    /// <summary>
    /// Bob counts as seen in one of two ways. In bobSecurity mode he must be within 0.7 on x and
    /// 0.6 on y, the game must not be over, and he must not be in shadow. Otherwise the sensor's
    /// bobHere flag decides.
    /// </summary>
    private bool checkForBob()
    {
        bool chk = false;
        if (GlobalGameSettings.SharedInstance.bobSecurity)
        {
            if ((Mathf.Abs(bob.position.x - this.transform.position.x) < 0.7f) && (Mathf.Abs(bob.position.y - this.transform.position.y) < 0.6f)) {
                if (!GlobalGameSettings.SharedInstance.gameover) {
                    if (!bob.GetComponent<BobScript>().bobInShadow)
                    {
                        chk = true;
                    }
                }
            }
        }
        else
        {
            chk = sensor.bobHere;
        }

        return chk;
    }

    private bool checkAnotherEnemy()
    {
        bool chk = false;

        // Another enemy counts only while this object is not named "Body" or "BoxCovered".
        if (sensor.enemyHere && this.name != "Body" && this.name != "BoxCovered")
        {
            chk = true;
        }

        return chk;
    }
}
