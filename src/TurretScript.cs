/*
 * A Spine-animated turret driven by the string currentAction: "armed" starts a warning when the
 * sensor reports the hero on the side it faces; the warning either ends in "alert", which fires
 * and may set gameover, or falls back through "back_from_warning" to "armed". A kick within reach
 * sends it through "kicking" to "kicked", renaming the object "Body" or "Shadowed", which the
 * sensor reads. animationTimer with isAnimation is the single countdown; when it runs out
 * SwitchAnim advances the state. A warning bar mask rises toward 0.95 while the hero is seen and
 * sinks toward 0.46 when he leaves.
 */
using UnityEngine;
using Spine.Unity;

public class TurretScript : MonoBehaviour 
{
	public string see;
	public EnemiesSensorScript sensor;
	SkeletonAnimation enemyAnim;
	MeshRenderer enemySprite;
	public string currentAction = "armed";
	Transform bob;
	bool touchBob;
	float animationTimer;
	bool isAnimation;
	float warningScaleSpeed = 0.04f;
	float warningRotateSpeed = 2f;
	float yellowStopTime = 0.8f;
	public AudioClip warningSound;
	public AudioClip shootSound;
	public MeshRenderer alertSprite;
	public bool shadowNear = false;
	GameObject box;
	string prevName;
	string prevTag;
	public SpriteRenderer newWarningBack;
	public SpriteRenderer newWarningOrange;
	public Transform warningMask;
	float warningMaskSpeed;
	float warningAngle;
	float yellowTimer;
	float backToYellowSpeed;
	public GameObject guardToChange;

	// Use this for initialization
	void Start () 
	{
		//Animate
		enemyAnim = GetComponent<SkeletonAnimation>();
		enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();
		//Sensor
		bob = GameObject.Find("BobHero").transform;

		if(see == "right")
		{
			enemyAnim.skeleton.FlipX = true;
		}

		// Saved so resurrectEnemy can undo the renames and untagging done by a kick or box cover.
		prevName = this.name;
		prevTag = this.tag;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With time sped above normal, an alert turret that no longer sees the hero drops straight
		// back to armed.
		if(Time.timeScale > 1f && !checkForBob() && currentAction == "alert"){
		 	currentAction = "armed";
			enemyAnim.AnimationName = "gun_idle";
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
			sensor.enemyHere = false;

		}

		//Warning effect
		newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, 
			newWarningBack.transform.localScale.y + warningScaleSpeed, 1);
		newWarningOrange.transform.localScale = newWarningBack.transform.localScale;

		// Angle bounces by 2 per frame and flips once past 10, so it ranges from -12 to 12; the
		// scale bounces by 0.04 between about 0.9 and 1.3.
		warningAngle += warningRotateSpeed;

		if(warningAngle > 10){
			warningRotateSpeed *= -1;
		}
		if(warningAngle < -10){
			warningRotateSpeed *= -1;
		}
		if(newWarningBack.transform.localScale.x > 1.3f){
			warningScaleSpeed *= -1;
		}
		if(newWarningBack.transform.localScale.x < 0.9f){
			warningScaleSpeed *= -1;
		}

		if(currentAction == "warning" && checkForBob() && warningMask.localPosition.y < 0.95f){
			warningMask.localPosition = new Vector3(warningMask.localPosition.x, warningMask.localPosition.y + warningMaskSpeed, 0);
		}
		if(currentAction == "back_from_warning" && warningMask.localPosition.y > 0.46f){
			warningMask.localPosition = new Vector3(warningMask.localPosition.x, warningMask.localPosition.y - warningMaskSpeed, 0);
		}

		if(currentAction == "warning" && checkForBob() == false){
			//First sit back animation
			currentAction = "back_from_warning";
			animationTimer = 2f;
			yellowTimer = animationTimer;
			// Speed covers 0.68 of mask travel in 2 seconds at the current frame time: with
			// deltaTime 0.02 that is 0.68 / 100 = 0.0068 per frame.
			warningMaskSpeed = (0.68f / (yellowTimer / Time.deltaTime));
		}
		// With this skin flag an alert turret that loses the hero backs off instead of staying
		// alert, unless the game is already over.
		if(
			GlobalGameSettings.SharedInstance.skin19DishonoredTurretMiss &&
			currentAction == "alert" && 
			checkForBob() == false &&
			!GlobalGameSettings.SharedInstance.gameover
		)
		{
			currentAction = "back_from_warning";
			enemyAnim.AnimationName = "gun_idle";
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
			newWarningBack.sortingLayerName = "screens";
			newWarningBack.sortingOrder = 5;
			newWarningOrange.sortingLayerName = "screens";
			newWarningOrange.sortingOrder = 6;

			//First sit back animation
			animationTimer = 2f;
			yellowTimer = animationTimer;
			isAnimation = true;

			warningMaskSpeed = (0.68f / (yellowTimer / Time.deltaTime));
		}

		//Hide for box disguise
		if(this.name == "BoxCover")
		{
			sensor.ClearEnemy();
			this.name = "BoxCovered";
			//force update
			this.transform.position = new Vector2(this.transform.position.x+0.1f, this.transform.position.y);
			this.transform.position = new Vector2(this.transform.position.x-0.1f, this.transform.position.y);
			enemySprite.sortingLayerName = "Default";
			enemySprite.sortingOrder = -10;
			box = Instantiate(Resources.Load("BoxCover"), new Vector3(this.transform.position.x, this.transform.position.y + 0.38f, 0), 
				this.transform.rotation) as GameObject;
			if(enemyAnim.skeleton.FlipX == false)
			{
				box.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.38f, 0);
			}
			else
			{
				box.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.38f, 0);
			}
		}

		if(isAnimation)
		{
			animationTimer -= Time.deltaTime;
			if(animationTimer <= 0)
			{
				isAnimation = false;
				SwitchAnim();
			}
		}

		// Warning starts only when the hero is on the facing side: facing "left" needs hero x
		// below the turret's.
		if(checkForBob() && currentAction == "armed")
		{
			if(bob.transform.position.x < this.transform.position.x && see == "left"){
				startWarning();
			}
			else if(bob.transform.position.x > this.transform.position.x && see == "right")
			{
				startWarning();
			}
		}

		if(checkForBob() && currentAction == "back_from_warning")
		{
			if(bob.transform.position.x < this.transform.position.x && see == "left")
			{
				backToWarning();
			}
			else if(bob.transform.position.x > this.transform.position.x && see == "right")
			{
				backToWarning();
			}
		}

		// A kick counts only within 0.5 horizontally while the hero is detected, and never on an
		// already kicked turret.
		if(currentAction != "kicked" && checkForBob() && Mathf.Abs(bob.transform.position.x - this.transform.position.x) < 0.5f && bob.GetComponent<BobScript>().bobKick == true)
		{
			kickOff();
		}
	}

	void startWarning()
	{
		animationTimer = 1.5f;
		// The coefficient is added to the base: 1.5 + c seconds before firing.
		if(GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(13)){
			animationTimer = animationTimer + GlobalGameSettings.SharedInstance.timeCameraReactionCoef;
		}
		currentAction = "warning";
		isAnimation = true;
		newWarningBack.sortingLayerName = "screens";
		newWarningBack.sortingOrder = 5;
		newWarningOrange.sortingLayerName = "screens";
		newWarningOrange.sortingOrder = 6;
		GetComponent<AudioSource>().PlayOneShot(warningSound);
		// Mask restarts at y 0.27; 0.27 + 0.68 = 0.95, the top of the bar, reached as
		// animationTimer ends; backToYellowSpeed keeps this speed for backToWarning.
		warningMask.localPosition = new Vector3(-0.13f, 0.27f, 0);
		yellowTimer = 1.5f;
		warningMaskSpeed = (0.68f / (animationTimer / Time.deltaTime));
		backToYellowSpeed = warningMaskSpeed;
	}

	/// <summary>
	/// Opposite of the warning test: true when the hero is behind the turret, e.g. facing "right"
	/// with the hero at a smaller x.
	/// </summary>
	public bool CheckBobRightSide(float bobPosX){
		bool r = false;
		if(bobPosX < this.transform.position.x && see == "right"){
			r = true;
		} else {
			if(bobPosX > this.transform.position.x && see == "left"){
				r = true;
			}
		}
		return r;
	}

	void kickOff()
	{
		// The hero gets the name and tag before the tag is cleared; the trigger collider then
		// stops blocking movement.
		bob.GetComponent<BobScript>().interactWithEnemy(this.name, this.tag);
		currentAction = "kicking";
		this.gameObject.tag = "Untagged";
		this.GetComponent<BoxCollider2D>().isTrigger = true;
		enemyAnim.AnimationName = "gun_damage";
		animationTimer = 0.4f;
		isAnimation = true;
		if(Application.loadedLevelName == "Japan4")
		{
			// In level "Japan4" only, the linked guard's rightEnd is set to 1.
			guardToChange.GetComponent<ScientistScript>().rightEnd = 1f;
		}
	}

	public void resurrectEnemy()
	{
		if(this.name == "BoxCovered")
		{
			// Only a box-covered turret owns a spawned box to destroy.
			Object.Destroy(box);
		}
		currentAction = "armed";
		enemyAnim.AnimationName = "gun_idle";
		enemyAnim.loop = true;
		this.tag = prevTag;
		this.name = prevName;
		this.GetComponent<BoxCollider2D>().isTrigger = false;
		sensor.enemyHere = false;
	}
	void backToWarning()
	{
		currentAction = "warning";
		yellowTimer = animationTimer;
		warningMaskSpeed = backToYellowSpeed;
		// Overwrites the line above. The time to refill is the remaining distance to the bar top
		// 0.95 divided by speed per frame, in frames times deltaTime; the countdown restarts from it.
		yellowTimer = (Time.deltaTime * Mathf.Abs(0.95f - warningMask.localPosition.y)) / warningMaskSpeed;
		animationTimer = yellowTimer;
		GetComponent<AudioSource>().PlayOneShot(warningSound);
	}

	void SwitchAnim()
	{
		newWarningBack.sortingLayerName = "Default";
		newWarningBack.sortingOrder = -10;
		newWarningOrange.sortingLayerName = "Default";
		newWarningOrange.sortingOrder = -10;
		if(currentAction == "back_from_warning")
		{
			currentAction = "armed";
			enemyAnim.AnimationName = "gun_idle";
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
		}
		else if(currentAction == "warning")
		{
			// Hero still seen when the warning runs out: the turret fires; gameover is set always
			// without the skin flag, and with it only if the hero is not walking.
			if(checkForBob())
			{
				currentAction = "alert";
				enemyAnim.AnimationName = "gun_action";
				if(GlobalGameSettings.SharedInstance.skin19DishonoredTurretMiss && bob.GetComponent<BobScript>().currentAction != "bobWalk" && checkForBob())
				{
					GlobalGameSettings.SharedInstance.gameover = true;
				}
				if(!GlobalGameSettings.SharedInstance.skin19DishonoredTurretMiss)
				{
					GlobalGameSettings.SharedInstance.gameover = true;
				}
				GetComponent<AudioSource>().PlayOneShot(shootSound);
				GetComponent<AudioSource>().loop = true;
				alertSprite.sortingLayerName = "screens";
				alertSprite.sortingOrder = 2;
			}
			else
			{
				currentAction = "armed";
				enemyAnim.AnimationName = "gun_idle";
				alertSprite.sortingLayerName = "Default";
				alertSprite.sortingOrder = -10;
			}
		}
		else if(currentAction == "kicking")
		{
			currentAction = "kicked";
			enemyAnim.AnimationName = "gun_damaged";
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
			enemySprite.sortingLayerName = "objects";
			enemySprite.sortingOrder = 0;
			// A nearby shadow hides the body: "Shadowed" is not the "Body" name the sensor treats
			// as a visible body.
			if(shadowNear)
			{
				this.name = "Shadowed";
				sensor.ClearEnemy();
			}
			else
			{
				this.name = "Body";
			}
		}
	}

	bool checkForBob()
	{
		bool b = false;
		// While bobSecurity is set the turret sees nothing, whatever the sensor reports.
		if(GlobalGameSettings.SharedInstance.bobSecurity){
			return false;
		}
		if(this.sensor.bobHere)
		{
			b = true;
		}
		return b;
	}
}
