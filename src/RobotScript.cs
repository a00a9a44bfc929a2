/*
 * Runs a patrolling enemy robot as a string state machine held in currentAction. In "stay" it
 * waits, then walks toward leftEnd or rightEnd and turns around at each end. If the hero enters
 * the sensor on the side the robot faces, a timed "warning" raises a mask bar and ends in "palert"
 * or back in "stay". A kick from the hero inside the sensor sends it through "kicked" to "off".
 * Warning sprites pulse in scale every frame, and they are shown or hidden by moving their sorting
 * layer between "screens" and "Default" at -10.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

public class RobotScript : MonoBehaviour
{
    SkeletonAnimation robotAnim;
    /// <summary>
    /// Seconds spent in "stay" before the next walk; idleTimer is reset to it each time it runs
    /// out.
    /// </summary>
    public float idleStopTime = 2;
    float idleTimer;
    /// <summary>
    /// States used below: stay, walk, warning, backFromYellow, palert, kicked and off. Any other
    /// string matches no branch.
    /// </summary>
    public string currentAction = "stay";
    float robotSpeed = 0.6f;
    /// <summary>
    /// Facing side: it is copied from direction when a walk starts and set to "front" when idle, so
    /// a warning can only start while walking or in backFromYellow.
    /// </summary>
    public string see;
    public string direction;
    public EnemiesSensorScript sensor;

    Transform bob;
    MeshRenderer robotSprite; 
    float kickStopTime = 0.2f;
    /// <summary>
    /// World x of the left patrol end; a walk stops within 0.05 of the end it is heading toward.
    /// </summary>
    public float leftEnd;

    public float rightEnd;
    float kickTimer;

    float warningTimer;
    float warningStopTime = 1.2f;
    public AudioClip angrySound;
    public AudioClip alertSound;
    public AudioClip outSound;

    public MeshRenderer alertSprite;
    public MeshRenderer sleepSprite;
    float warningScaleSpeed = 0.04f;
    float warningRotateSpeed = 2f;

    public SpriteRenderer newWarningBack;
    public SpriteRenderer newWarningOrange;
    public Transform warningMask;
    /// <summary>
    /// Per-frame step of the mask, sized so its move spans about warningStopTime at the current
    /// frame rate.
    /// </summary>
    float warningMaskSpeed;
    float warningAngle;


    void Start()
    {
        robotAnim = GetComponent<SkeletonAnimation>();
        robotSprite = robotAnim.gameObject.GetComponent<MeshRenderer>();
        idleTimer = idleStopTime;

        warningTimer = warningStopTime;

        bob = GameObject.Find("BobHero").transform;

        kickTimer = kickStopTime;
    
    }

    // Update is called once per frame
    void Update()
    {
        // Scale grows 0.04 per frame and the sign flips past 1.3 or below 0.9, so the sprites
        // pulse between those bounds; the orange copy follows the back sprite.
        newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1);
        newWarningOrange.transform.localScale = newWarningBack.transform.localScale;

        if (newWarningBack.transform.localScale.x > 1.3f) { warningScaleSpeed *= -1; }
        if (newWarningBack.transform.localScale.x < 0.9f) { warningScaleSpeed *= -1; }

        if (currentAction == "stay")  
        {
            
            idleTimer-= Time.deltaTime;
            if(idleTimer <=0){
                idleTimer = idleStopTime;
                startWalk();
            }
        }

         if (currentAction == "backFromYellow"){ 
            warningTimer -= Time.deltaTime; 
            // Moves the mask back down toward 0.7, then warningEnd decides between palert and
            // stay.
            if (warningMask.localPosition.y > 0.7f) { warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0); }
                if (warningTimer <= 0) { 
                warningTimer = warningStopTime; 
                warningEnd(); 
                
            } 
        } 

        if (currentAction == "warning"){ 
            warningTimer -= Time.deltaTime; 
            // Raises the mask from 0.7 to 1.18, a rise of 0.48, over warningStopTime.
            if (warningMask.localPosition.y < 1.18f) { warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0); }
                if (warningTimer <= 0) { 
                warningTimer = warningStopTime; 
                warningEnd(); 
                
            } 
        } 
        if (currentAction == "kicked") { 
            kickTimer -= Time.deltaTime; 
            // "kicked" lasts 0.2 s before the robot settles into "off".
            if (kickTimer <= 0) { kickTimer = kickStopTime; setOff();} 
        }

        if (currentAction == "walk"){
            // The direction check matters after a turn: the robot still sits at the end it just
            // reached, but direction already points away, so it does not stop again.
            if (Mathf.Abs(transform.position.x - leftEnd) < 0.05f && direction == "left") { stopWalk(); }
            else if (Mathf.Abs(transform.position.x - rightEnd) < 0.05f && direction == "right") { stopWalk(); }

        }


        if (sensor.bobHere && currentAction == "walk")
        {

            // Only a hero on the side the robot faces triggers a warning.
            if (bob.transform.position.x < transform.position.x && see == "left" )
            {
                    startWarning();
            }
            else if (bob.transform.position.x > transform.position.x && see == "right" )
            {
                    startWarning();
                
            }
            
        }

        // The alert drops as soon as the hero leaves; warningEnd then finds bobHere false and
        // returns to "stay".
        if (!sensor.bobHere && currentAction == "palert"){
            warningEnd();
        }


        if (currentAction != "kicked" && sensor.bobHere && bob.GetComponent<BobScript>().bobKick)
        {
            kickOff();
        }

        if (sensor.bobHere && currentAction == "backFromYellow")
        {
            if (bob.transform.position.x < transform.position.x && see == "left" )
            {
                    startWarning();
            }
            else if (bob.transform.position.x > transform.position.x && see == "right" )
            {
                    startWarning();
            }
            
        }
        
        // When the hero leaves mid-warning, the timer restarts and the mask heads back down, with
        // its step taken from its current height.
        if (!sensor.bobHere && currentAction == "warning")
        {
            warningTimer = warningStopTime;
            currentAction = "backFromYellow";
            warningMaskSpeed = Mathf.Abs(0.48f - warningMask.localPosition.y)/(warningStopTime/Time.deltaTime);
        }
    }




    void FixedUpdate(){

        if(currentAction == "walk"){
            if (direction == "right"){
                    // Inside FixedUpdate, Time.deltaTime gives the fixed timestep, so the robot
                    // moves at 0.6 units per second whatever the frame rate.
                    transform.position = new Vector2(transform.position.x + robotSpeed * Time.deltaTime,transform.position.y);
           }
            if (direction == "left"){
                transform.position = new Vector2(transform.position.x - robotSpeed * Time.deltaTime, transform.position.y);
            }
        }

    }

    void startWalk()
    {
        currentAction = "walk";
        see = direction;

        if (direction == "left")
        {
            // FlipX true mirrors the skeleton to face left.
            robotAnim.skeleton.FlipX = true;
        }
        else
        {
            robotAnim.skeleton.FlipX = false;
        }

        robotAnim.AnimationName = "robot_move_side";


        
    }
    void stopWalk()
    {
        currentAction = "stay";
        see = "front";
        robotAnim.AnimationName = "robot_idle_front";

        // Reversing direction here makes the next walk head to the other end.
        if (direction == "left")
        {
            direction = "right";
        }
        else
        {
            direction = "left";
        }
    }

    void startWarning()
    {
        warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0);
        // At 60 fps, 1.2 s is 72 frames, so the step is 0.48 / 72 ≈ 0.0067 per frame.
        warningMaskSpeed = (0.48f )/(warningStopTime / Time.deltaTime);
        GetComponent<AudioSource>().PlayOneShot(angrySound);
        currentAction = "warning";
        // Moving the sprites to the screens layer brings the warning in front of other objects.
        newWarningBack.sortingLayerName = "screens";
        newWarningBack.sortingOrder = 5;
        newWarningOrange.sortingLayerName = "screens";
        newWarningOrange.sortingOrder = 6;
    }
    void warningEnd()
    {
        // If the hero is still inside, the warning turns into a persistent alert with its own
        // sound; otherwise every indicator is hidden.
        if (sensor.bobHere)
        {
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;
            alertSprite.sortingLayerName = "screens";
            alertSprite.sortingOrder = 2;
            currentAction = "palert";

            GetComponent<AudioSource>().PlayOneShot(alertSound);
        }

        else
        {
            currentAction = "stay";
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
        }
    }

    void kickOff()
    {
        // Clearing the hero's flag uses up the kick, so it is handled only once.
        bob.GetComponent<BobScript>().bobKick = false;
        // stopWalk sets the idle animation and flips direction; its "stay" is then overwritten
        // with "kicked".
        stopWalk();
        currentAction = "kicked";
        // Removes the tag so lookups by the old tag no longer match this robot.
        gameObject.tag = "Untagged";
        robotAnim.AnimationName = "robot_turn_off";
        newWarningBack.sortingLayerName = "Default";
        newWarningBack.sortingOrder = -10;
        newWarningOrange.sortingLayerName = "Default";
        newWarningOrange.sortingOrder = -10;
        alertSprite.sortingLayerName = "Default";
        alertSprite.sortingOrder = -10;
        robotSprite.sortingLayerName = "objects";
        robotSprite.sortingOrder = 0;

        // FlipX is left over from the last walk, so the sleep sprite goes on the side the robot
        // was facing.
        if (robotAnim.skeleton.FlipX == false)
        {
            sleepSprite.transform.localPosition = new Vector3(0.2f, sleepSprite.transform.localPosition.y, 0);
        } 
        else
        {
            sleepSprite.transform.localPosition = new Vector3(-0.2f, sleepSprite.transform.localPosition.y, 0);
        }
        sleepSprite.sortingLayerName = "objects";
        sleepSprite.sortingOrder = 2;

        GetComponent<AudioSource>().PlayOneShot(outSound);
        warningMask.gameObject.SetActive(false);
    }

    void setOff()
    {
        // No timer, walk or warning branch matches "off", so the robot stays idle.
        currentAction = "off";
        robotAnim.AnimationName = "robot_off";
    }
}
