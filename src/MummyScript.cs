/*
 * Drives a mummy enemy through a string state in currentAction. Update runs a one-shot timer made
 * of isAnimation and animationTimer, and when it expires SwitchAnim moves the mummy to the next
 * state; Update also uses the sensor and BobScript flags to start a warning, a catch, a kick-out
 * or a shock. FixedUpdate moves the mummy in walk, run and attack. A warning turns into a run if
 * the hero is still sensed, a run that loses the hero turns into attack, and a kick leaves the
 * mummy down until kickTimer brings it back through backFromKick to stay. Walls touched through
 * collisions block walking toward them.
 */
using UnityEngine;

public class MummyScript : MonoBehaviour {

    private float idleTimer;
    public string see;
    public string direction;
    public EnemiesSensorScript sensor;
    Spine.Unity.SkeletonAnimation enemyAnim;
    /// <summary>
    /// Walk speed in world units per second.
    /// </summary>
    float mummySpeed = 0.4f;
    /// <summary>
    /// Run speed; a catch lowers it to 0.4 or 0.5.
    /// </summary>
    float mummySpeedRun = 1f;
    float idleStopTime = 2;
    MeshRenderer enemySprite;
    Transform bob;
    public float leftEnd;
    public float rightEnd;
    /// <summary>
    /// Set while an object named Wall touches that side; startWalk refuses to walk into a wall.
    /// </summary>
    private bool wallLeft;
    private bool wallRight;
    private bool touchBob;
    public string currentAction = "stay";
    /// <summary>
    /// Base knockout time of 1.8 s, which kickOff extends with season and skin bonuses.
    /// </summary>
    private float kickStopTime = 1.8f;
    private float kickTimer;
    /// <summary>
    /// One-shot timer: while isAnimation is set, Update counts animationTimer down and calls
    /// SwitchAnim once when it reaches zero. Setting both values restarts it.
    /// </summary>
    private float animationTimer;
    private bool isAnimation;
    public MeshRenderer shockSprite;
    public AudioClip angrySound;    public AudioClip attackSound;    public AudioClip bodyFall; 
    // Use this for initialization
    void Start () {
        idleTimer = idleStopTime;
        see = "front";
        enemyAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
        enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();
        bob = GameObject.Find("BobHero").transform;    
        kickTimer = kickStopTime;
    }
	
	// Update is called once per frame
	void Update () {
        // While time runs faster than normal, the mummy is held in stay, unless it is knocked out,
        // shocked or already standing. The warning and kick checks below also need timeScale of
        // exactly 1.
        if (Time.timeScale > 1f && currentAction != "kicked" && currentAction != "shocked" && currentAction != "stay") {
            stopWalk();
        }
        // Runs before the state checks, so a state that SwitchAnim enters is acted on in the same
        // frame.
        if (isAnimation == true) {
            animationTimer -= Time.deltaTime;
            if (animationTimer <= 0f) {
                isAnimation = false;
                SwitchAnim();
            }
        }
        if (currentAction == "stay") {
            idleTimer -= Time.deltaTime;
            if (idleTimer <= 0f) {
                idleTimer = idleStopTime;
                startWalk();
            }
        }
        
        // Catch: an unkicked, unshocked mummy within 0.6 of a sensed hero, before the level ends
        // and before gameover. It attacks only when it faces the hero or faces front.
        if (currentAction != "kicked" && currentAction != "shocked" && bob.GetComponent<BobScript>().endLevel != true && Mathf.Abs(bob.transform.position.x-transform.position.x) < 0.6f && sensor.bobHere == true && GlobalGameSettings.SharedInstance.gameover == false)
        {
            //attack
            if (see == "left" && bob.transform.position.x < transform.position.x || see == "right" && bob.transform.position.x > transform.position.x || see == "front") {
                // skin3ArmyKickOff or a finished hero prevents the catch. direction is set after
                // stopWalk because stopWalk reverses it.
                if (GlobalGameSettings.SharedInstance.skin3ArmyKickOff == false && bob.GetComponent<BobScript>().bobFinish == false) {
                    bob.GetComponent<BobScript>().bobKick = false;
                    GlobalGameSettings.SharedInstance.gameover = true;
                    mummySpeedRun = 0.4f;
                    stopWalk();
                    currentAction = "attack";
                    enemyAnim.AnimationName = "anim_attack";
                    GetComponent<AudioSource>().PlayOneShot(attackSound);
                    if (bob.transform.position.x < transform.position.x) {
                        direction = "left";
                        enemyAnim.skeleton.FlipX = true;
                    } else {
                        direction = "right";
                        enemyAnim.skeleton.FlipX = false;
                    }
                }
            }
        }
        if (sensor.bobHere == true) {
            // At normal time scale, a sensed hero starts a warning from walk or stay if the mummy
            // looks toward the hero or front. stopWalk sets see to front, so an idle mummy reacts
            // to either side.
            if (currentAction == "walk" || currentAction == "stay") {
                if (Time.timeScale == 1f) {
                    if (bob.transform.position.x < transform.position.x && see == "left") {
                        startWarning();
                    } else if (bob.transform.position.x > transform.position.x && see == "right") {
                        startWarning();
                    } else if (see == "front") {
                        startWarning();
                    }
                }
            }
        }
        //BOB INTO SHADOW_ ESCAPE WHILE YELLOW
        if (currentAction == "run") {
            // The run becomes attack with a 1 s timer; SwitchAnim then moves to attack_ground for
            // 1.1 s and after that to stay.
            if (sensor.bobHere == false) {
                currentAction = "attack";
                enemyAnim.AnimationName = "anim_attack";
                GetComponent<AudioSource>().PlayOneShot(attackSound);
                animationTimer = 1f;
                isAnimation = true;
            }        
        }

        if (currentAction == "walk") {
            // The mummy stops once it passes a bound, not within a window around it.
            if (this.transform.position.x < leftEnd && direction == "left") {
                stopWalk();        
            } else
            if (this.transform.position.x > rightEnd && direction == "right") {
                stopWalk();
            }
        }
        //KICKIN
        if (currentAction != "kicked") {
            // Checked before the shocker: a kick sets kicked, which skips the shocker check in the
            // same frame.
            if (sensor.bobHere == true && Time.timeScale == 1) {
                if (bob.GetComponent<BobScript>().bobKick == true && Mathf.Abs(bob.transform.position.x-transform.position.x) < 0.7f) {
                    kickOff();
                }
            }
        }
        //SHOCKER
        if (currentAction != "kicked" && currentAction != "kicking") {
            // Only the mummy whose name matches the hero's shock_enemy_name is shocked.
            if (sensor.bobHere == true) {
                if (bob.GetComponent<BobScript>().bobShocker == true && bob.GetComponent<BobScript>().shock_enemy_name == gameObject.name) {
                    shockOn();
                }
            }
        }

        //later than kickoff
        if (currentAction == "kicked") {
            // When kickTimer runs out, the mummy stands up through backFromKick: anim_back for 1.9
            // s, tagged Enemies again and facing a sensed hero. SwitchAnim then returns it to
            // stay.
            kickTimer -= Time.deltaTime;
            if (kickTimer <= 0f) {
                kickTimer = kickStopTime;
                currentAction = "backFromKick";
                enemyAnim.AnimationName = "anim_back";
                animationTimer = 1.9f;
                isAnimation = true;
                enemySprite.sortingLayerName = "foreground";
                enemySprite.sortingOrder = 0;
                gameObject.tag = "Enemies";
                if (sensor.bobHere == true) {
                    if (bob.transform.position.x < transform.position.x) {
                        direction = "left";
                    } else {
                        direction = "right";
                    }
                }
            }
        }
    }

    private void FixedUpdate() { 
        if (currentAction == "walk") {
            if (direction == "right") {
                this.transform.position = new Vector2(this.transform.position.x + mummySpeed * Time.deltaTime, this.transform.position.y);
            } 

            if (direction == "left") {
                this.transform.position = new Vector2(this.transform.position.x - mummySpeed * Time.deltaTime, this.transform.position.y);
            }
        }
        if (currentAction == "run") {
            if (direction == "right") {
                this.transform.position = new Vector2(this.transform.position.x + mummySpeedRun * Time.deltaTime, this.transform.position.y);
            } 

            if (direction == "left") {
                this.transform.position = new Vector2(this.transform.position.x - mummySpeedRun * Time.deltaTime, this.transform.position.y);
            }
            // A catch during a run uses a 0.7 range and sets the shared gameover flag.
            if (Mathf.Abs(bob.transform.position.x-transform.position.x) < 0.7f && sensor.bobHere == true && GlobalGameSettings.SharedInstance.gameover == false) {
                GlobalGameSettings.SharedInstance.gameover = true;
                mummySpeedRun = 0.5f;
                currentAction = "attack";
                enemyAnim.AnimationName = "anim_attack";
                GetComponent<AudioSource>().PlayOneShot(attackSound);
            }
        }
        // During an attack the mummy keeps creeping forward at 0.5 units per second.
        if (currentAction == "attack") {
            if (direction == "right") {
                this.transform.position = new Vector2(this.transform.position.x + 0.5f * Time.deltaTime, this.transform.position.y);
            } 

            if (direction == "left") {
                this.transform.position = new Vector2(this.transform.position.x - 0.5f * Time.deltaTime, this.transform.position.y);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        // The wall's side comes from comparing its x with the mummy's; touching one stops the
        // walk, which reverses direction.
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x < transform.position.x) {
            wallLeft = true;
            stopWalk();
        }
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x > transform.position.x) {
            wallRight = true;
            stopWalk();
        }
    }
    void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x < transform.position.x) {
            wallLeft = false;
        }
        if (collision.gameObject.name == "Wall" && collision.gameObject.transform.position.x > transform.position.x) {
            wallRight = false;
        }
    }

    /// <summary>
    /// Walks in the stored direction unless a wall blocks that side. In that case the mummy stays
    /// idle with its audio stopped, and idleTimer retries after another idleStopTime.
    /// </summary>
    private void startWalk() {
        enemyAnim.AnimationName = "anim_walk_side";
        enemyAnim.loop = true;
        currentAction = "walk";
        see = direction; 
        if (direction == "left") {
            enemyAnim.skeleton.FlipX = true;
            if (wallLeft == true) {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
            }
        } else {
            enemyAnim.skeleton.FlipX = false;
            if (wallRight == true) {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
            }
        }
    }
    /// <summary>
    /// Faces the hero, with a tie counting as right, and waits 1.5 s before SwitchAnim decides
    /// between run and stay. With skin4SpyTimeReaction the wait is 1.5 + 1.5 × timeReactionCoef; a
    /// coefficient of 0.5 gives 2.25 s.
    /// </summary>
    private void startWarning() {
        GetComponent<AudioSource>().PlayOneShot(angrySound);
       
        if (bob.transform.position.x < transform.position.x) {
            direction = "left";
            enemyAnim.skeleton.FlipX = true; 
        }
        else {
            direction = "right";
            enemyAnim.skeleton.FlipX = false;
        }

        enemyAnim.loop = false;
        currentAction = "warning";
        enemyAnim.AnimationName = "anim_angry";
        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction) {
            animationTimer = 1.5f + 1.5f * GlobalGameSettings.SharedInstance.timeReactionCoef;
        } else {
            animationTimer = 1.5f;
        }

        isAnimation = true;
    }
    /// <summary>
    /// Reversing direction here makes the next startWalk head back; see becomes front through
    /// resetAction.
    /// </summary>
    private void stopWalk() {
        currentAction = "stay";
        enemyAnim.AnimationName = "anim_idle1";
        resetAction();
        if (direction == "left") {
            direction = "right";
        } else {
            direction = "left";
        }
    }
    /// <summary>
    /// Hides the mummy's mesh by moving it to Default at order -10 and shows the shock sprite.
    /// After 0.2 s, SwitchAnim hides the sprite and calls kickOff.
    /// </summary>
    private void shockOn() {
        shockSprite.sortingLayerName = "foreground";
        enemySprite.sortingLayerName = "Default";
        enemySprite.sortingOrder = -10;
        currentAction = "shocked";
        animationTimer = 0.2f;
        isAnimation = true;
    }
    /// <summary>
    /// Plays anim_kickout for 0.45 s before SwitchAnim switches to anim_out. kickTimer starts at
    /// 1.8 plus bonuses. France with slot 10 and helmetMummyOutCoef 0.5 gives 1.8 + 0.9 = 2.7 s.
    /// Only one season bonus can apply, since currentGameSeason holds one value, but the skin14
    /// bonus adds on top.
    /// </summary>
    private void kickOff() {
        bob.GetComponent<BobScript>().bobKick = false;
        stopWalk();
        currentAction = "kicked";
        gameObject.tag = "Untagged";
        enemyAnim.AnimationName = "anim_kickout";
        animationTimer = 0.45f;
        isAnimation = true;
        enemySprite.sortingLayerName = "objects";
        enemySprite.sortingOrder = 0;
        kickTimer = kickStopTime;
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(10)) {
                kickTimer += kickStopTime * GlobalGameSettings.SharedInstance.helmetMummyOutCoef;
            }
        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(4)) {
                kickTimer += kickStopTime * GlobalGameSettings.SharedInstance.statueMummyOutCoef;
            }
        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan") {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(7)) {
                kickTimer += kickStopTime * 0.2f;
            }
        }
        if (GlobalGameSettings.SharedInstance.skin14DragonMummyOut == true) {
            kickTimer += kickStopTime * GlobalGameSettings.SharedInstance.mummyOutCoef;
        }
        GetComponent<AudioSource>().PlayOneShot(bodyFall);
    }
    private void resetAction() {        
        see = "front";
    }
    private void attackEnd() {
        // Returns to idle without resetting see.
        currentAction = "stay";
        enemyAnim.AnimationName = "anim_idle1";
    }
    /// <summary>
    /// Branches on the state that started the timer. The kicked check comes before the shocked one,
    /// so kickOff called from a shock does not set anim_out at once; that waits for its own 0.45 s
    /// timer. The attack branch returns early, so the attack_ground branch cannot end the 1.1 s
    /// ground phase in the same call.
    /// </summary>
    private void SwitchAnim() {
        if (currentAction == "warning") {
            enemyAnim.loop = true;
            if (sensor.bobHere == true) {
                enemyAnim.AnimationName = "anim_run_side";
                currentAction = "run";
            } else {
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
            }
        }
        if (currentAction == "kicked") {
            enemyAnim.AnimationName = "anim_out";
        }
        if (currentAction == "shocked") {
            shockSprite.sortingLayerName = "Default";
            kickOff();
        }
        if (currentAction == "attack") {
            currentAction = "attack_ground";
            animationTimer = 1.1f;
            isAnimation = true;
            return;
        }
        if (currentAction == "attack_ground" || currentAction == "backFromKick") {
            currentAction = "stay";
            enemyAnim.AnimationName = "anim_idle1";
            resetAction();
        }
    }
}
