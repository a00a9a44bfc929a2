/*
 * Drives one patrolling guard or security enemy in a 2D scene with Spine animations, using the
 * string currentAction as a state machine over "stay", "walk", "warning", "backFromYellow",
 * "alert", "kicking", "shocked" and "kicked". Update reads the sensor and the hero object found by
 * name, starts or cancels the yellow warning, raises the alarm through the shared gameover flag,
 * and reacts to the hero's kick or shocker. FixedUpdate moves the enemy along x while walking.
 * Timed states count down animationTimer and hand over to SwitchAnim, which picks the next state.
 * A knock-out renames and untags the GameObject, and resurrectEnemy restores the name and tag
 * saved in Start.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects a SkeletonAnimation, MeshRenderer, Rigidbody2D, AudioSource and BoxCollider2D on this
/// GameObject, and a scene object named "BobHero" carrying BobScript; icons are shown or hidden by
/// moving renderers between sorting layers, not by enabling them.
/// </summary>
public class EnemyScript : MonoBehaviour
{
	/// <summary>
	/// Security is 1, so Guard is 2; the code compares ToString() results, so renaming a member
	/// changes behaviour.
	/// </summary>
	public enum ComponentType
	{
		Security = 1,
		Guard,
	}

	/// <summary>
	/// Seconds a standing enemy waits before walking again, and the value idleTimer is reset to.
	/// </summary>
	private float idleStopTime = 2f;

	private float idleTimer;

	private float enemySpeedRun = 1.1f;

	/// <summary>
	/// Every branch compares exact string literals, so a misspelled state matches no branch and the
	/// enemy stops reacting.
	/// </summary>
	public string currentAction = "stay";

	public float enemySpeed = 0.6f;

	/// <summary>
	/// Facing used for detection: "left", "right" or "front", where "front" counts as seeing both
	/// sides; startWalk copies direction into it and resetAction sets "front".
	/// </summary>
	public string see;

	/// <summary>
	/// Next walking side; stopWalk flips it, so each stop turns the patrol around.
	/// </summary>
	public string direction;

	public EnemiesSensorScript sensor;

	private SkeletonAnimation enemyAnim;

	private MeshRenderer enemySprite;

	private Transform bob;

	private BobScript bobScript;

	/// <summary>
	/// leftEnd and rightEnd are world x limits; walking past one in its direction calls stopWalk.
	/// </summary>
	public float leftEnd;

	public float rightEnd;

	/// <summary>
	/// Set by collisions with objects named "wall"; FixedUpdate will not move into a side that is
	/// blocked.
	/// </summary>
	private bool wallLeft;

	private bool wallRight;

	private bool touchBob;

	private float animationTimer;

	private bool isAnimation;

	public AudioClip angrySound;

	public AudioClip radioSound;

	public AudioClip bodyFall;

	public MeshRenderer alertSprite;

	public SkeletonAnimation shockAnim;

	public MeshRenderer shockSprite;

	public MeshRenderer sleepSprite;

	public SpriteRenderer newWarningBack;

	public SpriteRenderer newWarningOrange;

	public Transform warningMask;

	/// <summary>
	/// Per-frame y step of warningMask, derived from animationTimer and the deltaTime of the frame
	/// it was computed in.
	/// </summary>
	private float warningMaskSpeed;

	/// <summary>
	/// Accumulates warningRotateSpeed and turns back once beyond 10 or -10.
	/// </summary>
	private float warningAngle;

	private float warningScaleSpeed = 0.04f;

	private float warningRotateSpeed = 2f;

	private int skinNumber;

	public EnemyScript.ComponentType enemyType;

	public bool shadowNear;

	private Rigidbody2D body;

	/// <summary>
	/// prevName and prevTag let resurrectEnemy undo the renames to "Body", "Shadowed" or
	/// "BoxCovered" and the "Untagged" tag.
	/// </summary>
	private string prevName;

	private string prevTag;

	/// <summary>
	/// Box instance spawned when the enemy is covered; destroyed by resurrectEnemy.
	/// </summary>
	private GameObject box;

	/// <summary>
	/// True when the initial skin is "skin4"; checkForBob then reads the sensor's
	/// bobHereForDetective instead of bobHere.
	/// </summary>
	private bool guard_night_vision;

	/// <summary>
	/// Kept so StopRespawnBob can stop the pending respawn.
	/// </summary>
	private IEnumerator bobRespawnRoutine;

	private void Awake()
	{
        // Paired with the removal in OnDestroy so the static event never calls a destroyed enemy.
        SkipTutorialScript.OnTutorialSkipped += StopRespawnBob;
    }

    private void OnDestroy()
    {
        SkipTutorialScript.OnTutorialSkipped -= StopRespawnBob;
    }

    private void Start()
	{
		this.idleTimer = this.idleStopTime;
		this.see = "front";
		this.enemyAnim = base.GetComponent<SkeletonAnimation>();
		this.enemySprite = this.enemyAnim.gameObject.GetComponent<MeshRenderer>();
		this.body = base.GetComponent<Rigidbody2D>();
		// GameObject.Find returns null when no "BobHero" exists, and the .transform access then
		// throws.
		this.bob = GameObject.Find("BobHero").transform;
		this.bobScript = this.bob.GetComponent<BobScript>();
		this.skinNumber = 1;
		this.prevName = base.name;
		this.prevTag = base.tag;
		if (this.enemyAnim.initialSkinName == "skin4")
		{
			this.guard_night_vision = true;
		}
	}

	private void Update()
	{
		// Above normal time scale the guard is kept standing and the alert icon hidden. A guard
		// knocked out, falling or shocked is left alone, and one already standing keeps his way.
		// The same check repeats in FixedUpdate for the alert state.
		if (Time.timeScale > 1f && this.currentAction != "kicked" && this.currentAction != "kicking" && this.currentAction != "shocked" && this.currentAction != "stay")
		{
			this.alertSprite.sortingLayerName = "Default";
			this.alertSprite.sortingOrder = -10;
			this.stopWalk();
		}
		// Pulses the warning icons: with scale 1.0 and step 0.04, eight frames reach 1.32, which
		// passes 1.3 and turns the step negative until the scale drops below 0.9.
		this.newWarningBack.transform.localScale = new Vector3(this.newWarningBack.transform.localScale.x + this.warningScaleSpeed, this.newWarningBack.transform.localScale.y + this.warningScaleSpeed, 1f);
		this.newWarningOrange.transform.localScale = this.newWarningBack.transform.localScale;
		this.warningAngle += this.warningRotateSpeed;
		if (this.warningAngle > 10f)
		{
			this.warningRotateSpeed *= -1f;
		}
		if (this.warningAngle < -10f)
		{
			this.warningRotateSpeed *= -1f;
		}
		if (this.newWarningBack.transform.localScale.x > 1.3f)
		{
			this.warningScaleSpeed *= -1f;
		}
		if (this.newWarningBack.transform.localScale.x < 0.9f)
		{
			this.warningScaleSpeed *= -1f;
		}
		// Covering is triggered by another script renaming this object "BoxCover"; the rename to
		// "BoxCovered" makes it run once, and the box goes 0.38 up and 0.32 toward the facing
		// side.
		if (base.name == "BoxCover")
		{
			this.sensor.ClearEnemy();
			base.name = "BoxCovered";
			base.transform.position = new Vector2(base.transform.position.x + 0.1f, base.transform.position.y);
			base.transform.position = new Vector2(base.transform.position.x - 0.1f, base.transform.position.y);
			this.enemySprite.sortingLayerName = "Default";
			this.enemySprite.sortingOrder = -10;
			this.sleepSprite.sortingLayerName = "Default";
			this.sleepSprite.sortingOrder = -10;
			this.box = (UnityEngine.Object.Instantiate(Resources.Load("BoxCover"), new Vector3(base.transform.position.x, base.transform.position.y + 0.38f, 0f), base.transform.rotation) as GameObject);
			if (!this.enemyAnim.skeleton.FlipX)
			{
				this.box.transform.position = new Vector3(base.transform.position.x + 0.32f, base.transform.position.y + 0.38f, 0f);
			}
			else
			{
				this.box.transform.position = new Vector3(base.transform.position.x - 0.32f, base.transform.position.y + 0.38f, 0f);
			}
		}
		// G cycles skins: Security wraps after skin3 (3 goes to 4, then back to 1), Guard wraps
		// after skin4.
		if (Input.GetKeyDown(KeyCode.G))
		{
			this.skinNumber++;
			if (this.enemyType.ToString() == "Security")
			{
				if (this.skinNumber >= 4)
				{
					this.skinNumber = 1;
				}
			}
			else if (this.skinNumber >= 5)
			{
				this.skinNumber = 1;
			}
			this.enemyAnim.skeleton.SetSkin("skin" + this.skinNumber);
		}
		// In "warning" the mask climbs toward 1.18, and in "backFromYellow" it sinks toward 0.7;
		// when the timer runs out, SwitchAnim chooses the next state.
		if (this.isAnimation)
		{
			this.animationTimer -= Time.deltaTime;
			if (this.currentAction == "warning" && this.warningMask.localPosition.y < 1.18f)
			{
				this.warningMask.localPosition = new Vector3(-0.2f, this.warningMask.localPosition.y + this.warningMaskSpeed, 0f);
			}
			if (this.currentAction == "backFromYellow" && this.warningMask.localPosition.y > 0.7f)
			{
				this.warningMask.localPosition = new Vector3(-0.2f, this.warningMask.localPosition.y - this.warningMaskSpeed, 0f);
			}
			if (this.animationTimer <= 0f)
			{
				this.isAnimation = false;
				this.SwitchAnim();
			}
		}
		if (this.currentAction == "stay")
		{
			this.idleTimer -= Time.deltaTime;
			if (this.idleTimer <= 0f)
			{
				this.idleTimer = this.idleStopTime;
				this.startWalk();
			}
		}
		// Close-range catch for guards only: within 0.7 on x, sensed, and either faced or within
		// 0.2, the alarm fires at once and skips the yellow warning.
		if (this.enemyType.ToString() == "Guard" && this.currentAction != "kicked" && Mathf.Abs(this.bob.transform.position.x - base.transform.position.x) < 0.7f && this.sensor.bobHere && !GlobalGameSettings.SharedInstance.gameover)
		{
			if ((this.see == "left" && this.bob.transform.position.x < base.transform.position.x) || (this.see == "right" && this.bob.transform.position.x > base.transform.position.x) || Mathf.Abs(this.bob.transform.position.x - base.transform.position.x) < 0.2f)
			{
				if (!GlobalGameSettings.SharedInstance.skin3ArmyKickOff && !this.bob.GetComponent<BobScript>().bobFinish && !this.bob.GetComponent<BobScript>().isBusy && !(this.currentAction == "shocked") && !(this.currentAction == "kicking"))
				{
					this.bob.GetComponent<BobScript>().bobKick = false;
					this.stopWalk();
					this.currentAction = "alert";
					this.enemyAnim.AnimationName = "anim_warning_red";
					GlobalGameSettings.SharedInstance.gameover = true;
					base.GetComponent<AudioSource>().PlayOneShot(this.radioSound);
					if (this.bob.transform.position.x < base.transform.position.x)
					{
						this.direction = "left";
						this.enemyAnim.skeleton.FlipX = true;
					}
					else
					{
						this.direction = "right";
						this.enemyAnim.skeleton.FlipX = false;
					}
					this.newWarningBack.sortingLayerName = "Default";
					this.newWarningBack.sortingOrder = -10;
					this.newWarningOrange.sortingLayerName = "Default";
					this.newWarningOrange.sortingOrder = -10;
					this.alertSprite.sortingLayerName = "screens";
					this.alertSprite.sortingOrder = 2;
				}
			}
		}
		// The yellow warning starts only from walk or stay at normal time scale; the side test
		// uses the hero's position even when another enemy triggered it.
		if (this.checkForBob() || this.checkAnotherEnemy())
		{
			if (this.currentAction == "walk" || this.currentAction == "stay")
			{
				if (Time.timeScale == 1f)
				{
					if (this.bob.transform.position.x < base.transform.position.x && this.see == "left")
					{
						this.startWarning();
					}
					else if (this.bob.transform.position.x > base.transform.position.x && this.see == "right")
					{
						this.startWarning();
					}
					else if (this.see == "front")
					{
						this.startWarning();
					}
				}
			}
		}
		// Seeing the hero while the warning fades resumes the climb from the mask's current height
		// instead of restarting it.
		if (this.checkForBob() && this.currentAction == "backFromYellow")
		{
			if (this.bob.transform.position.x < base.transform.position.x && this.see == "left")
			{
				this.backToWarning();
			}
			else if (this.bob.transform.position.x > base.transform.position.x && this.see == "right")
			{
				this.backToWarning();
			}
			else if (this.see == "front")
			{
				this.backToWarning();
			}
		}
		if (this.currentAction == "walk")
		{
			if (base.transform.position.x < this.leftEnd && this.direction == "left")
			{
				this.stopWalk();
			}
			else if (base.transform.position.x > this.rightEnd && this.direction == "right")
			{
				this.stopWalk();
			}
		}
		// A kick within 0.7 is consumed even when gameover blocks the knock-out, so it never
		// carries over to a later frame.
		if (this.currentAction != "kicked" && this.currentAction != "kicking" && this.sensor.bobHere && Time.timeScale == 1f)
		{
			if (this.bob.GetComponent<BobScript>().bobKick && Mathf.Abs(this.bob.transform.position.x - base.transform.position.x) < 0.7f)
			{
				this.bob.GetComponent<BobScript>().bobKick = false;
				if (!GlobalGameSettings.SharedInstance.gameover)
				{
					this.kickOff("fist");
				}
			}
			// The shocker hits only the enemy whose name BobScript stored, and is cleared so no
			// other enemy takes it.
			if (base.tag == "Enemies" && this.currentAction != "kicked" && this.currentAction != "kicking" && this.sensor.bobHere && this.bob.GetComponent<BobScript>().bobShocker)
			{
				if (this.bob.GetComponent<BobScript>().shock_enemy_name == base.name)
				{
					this.bob.GetComponent<BobScript>().bobShocker = false;
					this.bob.GetComponent<BobScript>().shock_enemy_name = "";
					if (!GlobalGameSettings.SharedInstance.gameover)
					{
						this.kickOff("shock");
					}
				}
			}
		}
		// Runs when the hero and other enemies are out of sight during a warning, including the
		// frame SwitchAnim finds nobody; the fade lasts 1.6s for Security and 1.9s for guards.
		if (!this.checkForBob() && !this.checkAnotherEnemy() && this.currentAction == "warning")
		{
			this.currentAction = "backFromYellow";
			if (this.enemyType.ToString() == "Security")
			{
				this.enemyAnim.AnimationName = "anim_attention_out";
				this.animationTimer = 1.6f;
				this.isAnimation = true;
			}
			else
			{
				this.enemyAnim.AnimationName = "anim_attention_out";
				this.animationTimer = 1.9f;
				this.isAnimation = true;
			}
			// Spreads the mask's way down to 0.7 over the fade: mask 1.0, timer 1.6 and deltaTime
			// 0.02 give 80 frames, so 0.3/80 = 0.00375 per frame.
			this.warningMaskSpeed = Mathf.Abs(0.7f - this.warningMask.localPosition.y) / (this.animationTimer / Time.deltaTime);
		}
	}

	/// <summary>
	/// Inside FixedUpdate Time.deltaTime is the fixed step; the transform is moved directly at
	/// enemySpeed units per second, not through the Rigidbody2D.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.currentAction == "alert" && Time.timeScale > 1f)
		{
			this.stopWalk();
			this.alertSprite.sortingLayerName = "Default";
			this.alertSprite.sortingOrder = -10;
		}
		if (this.currentAction == "walk")
		{
			if (!this.wallRight && this.direction == "right")
			{
				base.transform.position = new Vector2(base.transform.position.x + this.enemySpeed * Time.deltaTime, base.transform.position.y);
			}
			if (!this.wallLeft && this.direction == "left")
			{
				base.transform.position = new Vector2(base.transform.position.x - this.enemySpeed * Time.deltaTime, base.transform.position.y);
			}
		}
	}

	/// <summary>
	/// Turns to direction and starts walking; if a wall blocks that side, the enemy is set back to
	/// standing with see reset to "front", and direction is left as it was.
	/// </summary>
	private void startWalk()
	{
		this.currentAction = "walk";
		this.enemyAnim.AnimationName = "anim_walk_side";
		this.see = this.direction;
		if (this.direction == "left")
		{
			this.enemyAnim.skeleton.FlipX = true;
			if (this.wallLeft)
			{
				base.GetComponent<AudioSource>().Stop();
				this.currentAction = "stay";
				this.resetAction();
				return;
			}
		}
		else
		{
			this.enemyAnim.skeleton.FlipX = false;
			if (this.wallRight)
			{
				base.GetComponent<AudioSource>().Stop();
				this.currentAction = "stay";
				this.resetAction();
				return;
			}
		}
	}

	/// <summary>
	/// Random.Range(0.1, 0.9) above 0.45 picks the first idle animation, about 56% of the time;
	/// alarm code calls this first and then overwrites direction.
	/// </summary>
	private void stopWalk()
	{
		this.currentAction = "stay";
		if (this.enemyType.ToString() == "Security")
		{
			if (UnityEngine.Random.Range(0.1f, 0.9f) > 0.45f)
			{
				this.enemyAnim.AnimationName = "anim_idle_stay";
			}
			else
			{
				this.enemyAnim.AnimationName = "anim_idle_stay2";
			}
		}
		else if (UnityEngine.Random.Range(0.1f, 0.9f) > 0.45f)
		{
			this.enemyAnim.AnimationName = "anim_idle";
		}
		else
		{
			this.enemyAnim.AnimationName = "anim_idle_action";
		}
		this.resetAction();
		if (this.direction == "left")
		{
			this.direction = "right";
		}
		else
		{
			this.direction = "left";
		}
	}

	/// <summary>
	/// Turns toward the hero and sets a 1.5s reaction time, each active bonus multiplying the
	/// current value (coefficient 0.5 gives 2.25s); the mask restarts at 0.7 and climbs 0.48 to
	/// 1.18 over that time.
	/// </summary>
	private void startWarning()
	{
		if (this.bob.transform.position.x < base.transform.position.x)
		{
			this.direction = "left";
			this.enemyAnim.skeleton.FlipX = true;
		}
		else
		{
			this.direction = "right";
			this.enemyAnim.skeleton.FlipX = false;
		}
		this.enemyAnim.loop = false;
		this.currentAction = "warning";
		this.enemyAnim.AnimationName = "anim_attention_yellow";
		this.animationTimer = 1.5f;
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(12))
		{
			this.animationTimer += this.animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef2;
		}
		if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction)
		{
			this.animationTimer += this.animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef;
		}
		this.warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0f);
		this.warningMaskSpeed = 0.48f / (this.animationTimer / Time.deltaTime);
		this.isAnimation = true;
		this.newWarningBack.sortingLayerName = "screens";
		this.newWarningBack.sortingOrder = 5;
		this.newWarningOrange.sortingLayerName = "screens";
		this.newWarningOrange.sortingOrder = 6;
		base.GetComponent<AudioSource>().PlayOneShot(this.angrySound);
	}

	private void backToWarning()
	{
		this.enemyAnim.loop = false;
		this.currentAction = "warning";
		this.enemyAnim.AnimationName = "anim_attention_yellow";
		// Share of the climb left, in percent: mask at 0.94 gives (1.18 - 0.94) * 100 / 0.48 = 50.
		float timerPercent = (1.18f - this.warningMask.localPosition.y) * 100f / 0.48f;
		if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction)
		{
			this.animationTimer = 1.5f + 1.5f * GlobalGameSettings.SharedInstance.timeReactionCoef;
		}
		else
		{
			this.animationTimer = 1.5f;
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(12))
		{
			this.animationTimer += this.animationTimer * GlobalGameSettings.SharedInstance.timeReactionCoef2;
		}
		// Scales the full reaction time by the share left, and the mask climbs the rest of the way
		// over it, so the alarm fires when the mask reaches the top again.
		this.animationTimer = timerPercent * this.animationTimer / 100f;
		this.warningMaskSpeed = (1.18f - this.warningMask.localPosition.y) / (this.animationTimer / Time.deltaTime);
		this.isAnimation = true;
		base.GetComponent<AudioSource>().PlayOneShot(this.angrySound);
	}

	/// <summary>
	/// Facing "front" makes the detection checks accept the hero on either side.
	/// </summary>
	private void resetAction()
	{
		this.see = "front";
	}

	/// <summary>
	/// A Turret contact stops the walk; Shadow contact during "kicking" renames the enemy at once,
	/// and otherwise shadowNear tells DeactivateEnemy to do so later.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Turret")
		{
			this.stopWalk();
		}
		if (collision.gameObject.name == "Shadow")
		{
			if (this.currentAction == "kicking")
			{
				base.name = "Shadowed";
				this.sensor.ClearEnemy();
			}
			this.shadowNear = true;
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.gameObject.name == "Shadow")
		{
			this.shadowNear = false;
		}
	}

	/// <summary>
	/// The side is chosen by comparing x positions, so a wall at exactly the enemy's x sets neither
	/// flag.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < base.transform.position.x)
		{
			this.wallLeft = true;
			this.stopWalk();
		}
		if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > base.transform.position.x)
		{
			this.wallRight = true;
			this.stopWalk();
		}
	}

	private void OnCollisionExit2D(Collision2D collision)
	{
		if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < base.transform.position.x)
		{
			this.wallLeft = false;
		}
		if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > base.transform.position.x)
		{
			this.wallRight = false;
		}
	}

	/// <summary>
	/// BobScript is told the current name and tag before they change. Security hit by fist falls at
	/// once for 0.6s, then SwitchAnim turns "kicking" into "kicked"; every other case is "shocked"
	/// for 0.6s, then "kicking" for 0.5s, then "kicked".
	/// </summary>
	private void kickOff(string how = "fist")
	{
		this.bob.GetComponent<BobScript>().interactWithEnemy(base.name, base.tag);
		this.stopWalk();
		this.currentAction = "kicking";
		base.gameObject.tag = "Untagged";
		this.newWarningBack.sortingLayerName = "Default";
		this.newWarningBack.sortingOrder = -10;
		this.newWarningOrange.sortingLayerName = "Default";
		this.newWarningOrange.sortingOrder = -10;
		this.sensor.RemoveEnemyFromList(base.name);
		if (this.enemyType.ToString() == "Security")
		{
			if (how == "fist")
			{
				this.enemyAnim.AnimationName = "anim_disable";
				this.animationTimer = 0.6f;
				this.sensor.RemoveEnemyFromList(base.name);
				base.GetComponent<AudioSource>().PlayOneShot(this.bodyFall);
				if (!this.enemyAnim.skeleton.FlipX)
				{
					// Moves the collider 0.3 toward the facing side to match the fallen body.
					base.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
				}
				else
				{
					base.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
				}
				this.DeactivateEnemy();
			}
			else
			{
				if (this.enemyAnim.skeleton.FlipX)
				{
					this.shockAnim.skeleton.FlipX = false;
				}
				else
				{
					this.shockAnim.skeleton.FlipX = true;
				}
				this.shockSprite.sortingLayerName = "foreground";
				this.shockSprite.sortingOrder = 0;
				this.enemySprite.sortingLayerName = "Default";
				this.enemySprite.sortingOrder = -10;
				this.alertSprite.sortingLayerName = "Default";
				this.alertSprite.sortingOrder = -10;
				this.currentAction = "shocked";
				this.animationTimer = 0.6f;
				this.DeactivateEnemy();
			}
		}
		else
		{
			if (this.enemyAnim.skeleton.FlipX)
			{
				this.shockAnim.skeleton.FlipX = false;
			}
			else
			{
				this.shockAnim.skeleton.FlipX = true;
			}
			this.shockSprite.sortingLayerName = "foreground";
			this.shockSprite.sortingOrder = 0;
			this.enemySprite.sortingLayerName = "Default";
			this.enemySprite.sortingOrder = -10;
			this.alertSprite.sortingLayerName = "Default";
			this.alertSprite.sortingOrder = -10;
			this.currentAction = "shocked";
			this.animationTimer = 0.6f;
			this.DeactivateEnemy();
		}
		this.isAnimation = true;
		// The warning mask stays hidden until resurrectEnemy turns it back on.
		this.warningMask.gameObject.SetActive(false);
	}

	/// <summary>
	/// Public reset of a knocked-out or covered enemy to standing, with its saved name and tag
	/// restored and the sensor's enemyHere cleared.
	/// </summary>
	public void resurrectEnemy()
	{
		if (base.name == "BoxCovered")
		{
			UnityEngine.Object.Destroy(this.box);
		}
		this.currentAction = "stay";
		if (this.enemyType.ToString() == "Security")
		{
			this.enemyAnim.AnimationName = "anim_idle_stay";
		}
		else
		{
			this.enemyAnim.AnimationName = "anim_idle";
		}
		this.enemyAnim.loop = true;
		this.resetAction();
		base.tag = this.prevTag;
		base.name = this.prevName;
		this.enemySprite.sortingLayerName = "objects";
		this.enemySprite.sortingOrder = 0;
		this.sleepSprite.sortingLayerName = "Default";
		this.sleepSprite.sortingOrder = -10;
		this.warningMask.gameObject.SetActive(true);
		this.sensor.enemyHere = false;
	}

	/// <summary>
	/// Called from Update when animationTimer runs out and from respawnBob; each branch sets the
	/// next state and its renderers.
	/// </summary>
	private void SwitchAnim()
	{
		if (this.currentAction == "backFromYellow")
		{
			this.currentAction = "stay";
			if (this.enemyType.ToString() == "Security")
			{
				this.enemyAnim.AnimationName = "anim_idle_stay";
			}
			else
			{
				this.enemyAnim.AnimationName = "anim_idle";
			}
			this.enemyAnim.loop = true;
			this.newWarningBack.sortingLayerName = "Default";
			this.newWarningBack.sortingOrder = -10;
			this.newWarningOrange.sortingLayerName = "Default";
			this.newWarningOrange.sortingOrder = -10;
			return;
		}
		if (this.currentAction == "backFromWarning")
		{
			this.currentAction = "stay";
			if (this.enemyType.ToString() == "Security")
			{
				this.enemyAnim.AnimationName = "anim_idle_stay";
				return;
			}
			this.enemyAnim.AnimationName = "anim_idle";
			return;
		}
		else
		{
			// If nobody is seen when the warning ends, the state stays "warning" with no timer,
			// and Update then starts the fade.
			if (this.currentAction == "warning")
			{
				this.enemyAnim.loop = true;
				if (this.checkForBob() || this.checkAnotherEnemy())
				{
					this.currentAction = "alert";
					this.enemyAnim.AnimationName = "anim_warning_red";
					GlobalGameSettings.SharedInstance.gameover = true;
					// In Level0 the alarm doesn't end the run; the hero is respawned after a
					// delay.
					if (Application.loadedLevelName == "Level0")
					{
						this.bobRespawnRoutine = this.respawnBob();
						StartCoroutine(bobRespawnRoutine);
					}
					base.GetComponent<AudioSource>().PlayOneShot(this.radioSound);
					this.newWarningBack.sortingLayerName = "Default";
					this.newWarningBack.sortingOrder = -10;
					this.newWarningOrange.sortingLayerName = "Default";
					this.newWarningOrange.sortingOrder = -10;
					this.alertSprite.sortingLayerName = "screens";
					this.alertSprite.sortingOrder = 2;
					return;
				}
			}
			else if (this.currentAction == "kicking")
			{
				// Final knocked-out state: the sleep icon moves 0.45 to the facing side and the
				// body stays on the "objects" layer.
				this.currentAction = "kicked";
				if (Application.loadedLevelName == "Level0")
				{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:KnockedOutGuard");
				}
				this.newWarningBack.sortingLayerName = "Default";
				this.newWarningBack.sortingOrder = -10;
				this.newWarningOrange.sortingLayerName = "Default";
				this.newWarningOrange.sortingOrder = -10;
				this.alertSprite.sortingLayerName = "Default";
				this.alertSprite.sortingOrder = -10;
				if (!this.enemyAnim.skeleton.FlipX)
				{
					this.sleepSprite.transform.localPosition = new Vector3(0.45f, this.sleepSprite.transform.localPosition.y, 0f);
				}
				else
				{
					this.sleepSprite.transform.localPosition = new Vector3(-0.45f, this.sleepSprite.transform.localPosition.y, 0f);
				}
				this.sleepSprite.sortingLayerName = "objects";
				this.sleepSprite.sortingOrder = 2;
				if (this.enemyType.ToString() == "Security")
				{
					this.enemyAnim.AnimationName = "anim_disabled";
				}
				else
				{
					this.enemyAnim.AnimationName = "anim_deactivated";
				}
				this.enemySprite.sortingLayerName = "objects";
				this.enemySprite.sortingOrder = 0;
				return;
			}
			else if (this.currentAction == "shocked")
			{
				this.currentAction = "kicking";
				if (this.enemyType.ToString() == "Security")
				{
					this.enemyAnim.AnimationName = "anim_disable";
				}
				else
				{
					this.enemyAnim.AnimationName = "anim_deactivate";
				}
				this.animationTimer = 0.5f;
				this.isAnimation = true;
				this.shockSprite.sortingLayerName = "Default";
				this.alertSprite.sortingLayerName = "Default";
				this.alertSprite.sortingOrder = -10;
				this.enemySprite.sortingLayerName = "foreground";
				this.enemySprite.sortingOrder = 0;
				base.GetComponent<AudioSource>().PlayOneShot(this.bodyFall);
				if (!this.enemyAnim.skeleton.FlipX)
				{
					base.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
				}
				else
				{
					base.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
				}
				this.DeactivateEnemy();
			}
			return;
		}
	}

    /// <summary>
    /// Invoked through the tutorial-skip event so a pending respawn can't move the hero afterwards.
    /// </summary>
    internal void StopRespawnBob()
    {
        if (bobRespawnRoutine != null)
            StopCoroutine(bobRespawnRoutine);
    }

	/// <summary>
	/// After 3 seconds it clears the alert, returns the enemy to standing through the
	/// "backFromYellow" branch, clears gameover and resets the hero at a fixed position.
	/// </summary>
	private IEnumerator respawnBob()
	{
		yield return new WaitForSeconds(3f);
		this.alertSprite.sortingLayerName = "Default";
		this.alertSprite.sortingOrder = -10;
		this.currentAction = "backFromYellow";
		this.SwitchAnim();
		GlobalGameSettings.SharedInstance.gameover = false;
		this.bob.transform.position = new Vector3(4.231f, -2.245f);
		this.bob.GetComponent<BobScript>().ResetBob();
		yield break;
	}

	/// <summary>
	/// Three modes: with bobSecurity set, Security enemies never detect, guards within 0.5 on x and
	/// 0.6 on y raise the alarm directly, and the result is false, so no yellow warning starts;
	/// otherwise the sensor flag for this enemy's vision is returned.
	/// </summary>
	private bool checkForBob()
	{
		if (GlobalGameSettings.SharedInstance.bobSecurity)
		{
			if (this.enemyType.ToString() == "Security")
			{
				return false;
			}
			// Requires tag "Enemies" and gameover unset, so a knocked-out enemy or an alarm
			// already raised stops this block from repeating on later calls in the same frame.
			if (Mathf.Abs(this.bob.position.x - base.transform.position.x) < 0.5f && Mathf.Abs(this.bob.position.y - base.transform.position.y) < 0.6f && !GlobalGameSettings.SharedInstance.gameover && this.bob.GetComponent<BobScript>().CheckBobAsSecurity() && base.gameObject.tag == "Enemies")
			{
				this.bob.GetComponent<BobScript>().bobKick = false;
				this.stopWalk();
				this.currentAction = "alert";
				this.enemyAnim.AnimationName = "anim_warning_red";
				GlobalGameSettings.SharedInstance.gameover = true;
				base.GetComponent<AudioSource>().PlayOneShot(this.radioSound);
				if (this.bob.transform.position.x < base.transform.position.x)
				{
					this.direction = "left";
					this.enemyAnim.skeleton.FlipX = true;
				}
				else
				{
					this.direction = "right";
					this.enemyAnim.skeleton.FlipX = false;
				}
				this.newWarningBack.sortingLayerName = "Default";
				this.newWarningBack.sortingOrder = -10;
				this.newWarningOrange.sortingLayerName = "Default";
				this.newWarningOrange.sortingOrder = -10;
				this.alertSprite.sortingLayerName = "screens";
				this.alertSprite.sortingOrder = 2;
			}
		}
		else if (this.guard_night_vision)
		{
			return this.sensor.bobHereForDetective;
		}
		else
		{
			return this.sensor.bobHere;
		}
		return false;
	}

	/// <summary>
	/// The names set here are the ones checkAnotherEnemy excludes; "Shadowed" also clears this
	/// enemy from the sensor.
	/// </summary>
	private void DeactivateEnemy()
	{
		if (this.shadowNear)
		{
			base.name = "Shadowed";
			this.sensor.ClearEnemy();
		}
		else
		{
			base.name = "Body";
		}
		this.sensor.ClearEnemyWalk();
		if (GlobalGameSettings.SharedInstance.skin14DragonMummyOut)
		{
			// Money spawns 0.7 above the body with the level's stash amount.
			GameObject flyMoney = UnityEngine.Object.Instantiate(Resources.Load("FlyMoney"), new Vector3(base.transform.position.x, base.transform.position.y + 0.7f, 0f), base.transform.rotation) as GameObject;
			flyMoney.GetComponent<FlyMoneyScript>().setMoney(GlobalGameSettings.SharedInstance.moneyInStashes_onLevel, false);
		}
	}

	/// <summary>
	/// True when the sensor's enemyHere flag is set and this enemy is not knocked out or covered,
	/// so it can trigger the warning as the hero does.
	/// </summary>
	private bool checkAnotherEnemy()
	{
		return this.sensor.enemyHere && base.name != "Body" && base.name != "BoxCovered" && base.name != "Shadowed";
	}
}
