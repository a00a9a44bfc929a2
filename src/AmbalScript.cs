using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class AmbalScript : MonoBehaviour
{
	//Warning zone variables
	private float idleTimer;//Время до смены поведения (включить останиться на месте)
	private float idleStopTime = 2f;
    public string currentAction = "stay";//Текущее действие, паттерн поведения (walk, stay, warning, backFromWarning, alert)
	public string see;//Что видит - направление взгляда (front, left, right)
	public string direction;//Направление движения (left, right)
	public EnemiesSensorScript sensor;
	
	//Параметры спайн-анимации
	private SkeletonAnimation enemyAnim;//Аниматор скелетона
	private MeshRenderer enemySprite;//Рендерер спрайта
	
	//Параметры перемещения
	private Transform bob;//Ссылка на трансформ
	private Rigidbody2D body;
	public float enemySpeed = 0.6f;//Скорость
	private float enemySpeedRun = 1.1f;//Скорость - захват
	public float leftEnd;//Левая граница
	public float rightEnd;//Правая граница
	private bool wallLeft;//Стена слева?
	private bool wallRight;//Стена справа?
	private bool touchBob;//Касается Боба?
	private float animationTimer;//Таймер фиксированной анимации и состояния
	private bool isAnimation;//В анимации?
	
	//Звуки
	public AudioClip angrySound;//Сержус мод
	public AudioClip radioSound;//Радио сюруп
	public AudioClip bodyFall;//Падение тела
	
	//Спрайт восклицательного знака
	public MeshRenderer alertSprite;
	
	//Спрайт шокера
	public SkeletonAnimation shockAnim;
	public MeshRenderer shockSprite;
	
	//Спрайт спящего врага
	public MeshRenderer sleepSprite;
	
	//Спрайты нового предупреждения
	public SpriteRenderer newWarningBack;
	public SpriteRenderer newWarningOrange;
	private float warningScaleSpeed = 0.04f;
	private float warningRotateSpeed = 2f;
	public Transform warningMask;
	private float warningMaskSpeed;
	private float warningAngle;
	
	//Значение номера скина
	private int skinNumber;
	
	public ComponentType enemyType;
	
	//Определяет тип врага
	public enum ComponentType
	{
		Security = 1,
		Guard,
	}
	
	//Инициализация при старте сцены
	private void Start (){
		if (Application.loadedLevelName == "Russia13"){
			idleStopTime = 2f;
		}
		idleTimer = idleStopTime;
		
		see = "front";
		
		//Инициализация Спайн-Аниматора
		enemyAnim = gameObject.GetComponent <SkeletonAnimation>();
		enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();
		
		//Инициализация Трансформа
		body = GetComponent<Rigidbody2D>();
		bob = GameObject.Find("BobHero").transform;
		
		//Инициализация значения номера скина
		skinNumber = 1;
		prevName = gameObject.name;
		prevTag = gameObject.tag;
	}
	
	//Метод, что содержит в себе паттерн перемещения, а также вызывает анимацию и устанавливает реакцию врага в соответствии с его индексом
	private void Update (){
		//Если время идет слишком быстро, враг останавливается и прячет восклицательный знак
		// A knockout or shock under way runs to its end, and a guard already standing keeps his
		// way, so his direction does not flip each frame.
		if (Time.timeScale > 1 && currentAction != "kicked" && currentAction != "kicking" && currentAction != "shocked" && currentAction != "stay"){
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
			stopWalk ();
		}
		
		//Пульсация нового предупреждения
		newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1);
		newWarningOrange.transform.localScale = newWarningBack.transform.localScale;
		warningAngle += warningRotateSpeed;
		if (warningAngle > 10){
			warningRotateSpeed = warningRotateSpeed*-1;
		}
		if (warningAngle < -10){
			warningRotateSpeed = warningRotateSpeed*-1;
		}
		if (newWarningBack.transform.localScale.x > 1.3f){
			warningScaleSpeed = warningScaleSpeed*-1;
		}
		if (newWarningBack.transform.localScale.x < 0.9f){
			warningScaleSpeed = warningScaleSpeed*-1;
		}
		
		//Враг спрятан под коробкой
		if (name == "BoxCover"){
			sensor.ClearEnemy ();
			// Renaming to BoxCovered makes this block run once and makes checkAnotherEnemy ignore
			// this body from then on.
			name = "BoxCovered";
			// The guard is nudged by 0.1 and straight back, ending where it started.
			transform.position = new Vector2 (transform.position.x + 0.1f, transform.position.y);
			transform.position = new Vector2 (transform.position.x - 0.1f, transform.position.y);
			enemySprite.sortingLayerName = "Default";
			enemySprite.sortingOrder = -10;
			sleepSprite.sortingLayerName = "Default";
			sleepSprite.sortingOrder = -10;
			// The box is placed 0.38 above the body and shifted 0.32 toward the side the guard
			// faces, matching the fallen pose; resurrectEnemy destroys it through this field.
			box = Instantiate (Resources.Load ("BoxCover"), new Vector3(transform.position.x, transform.position.y + 0.38f, 0), transform.rotation) as GameObject;
			if (!enemyAnim.skeleton.FlipX){
				box.transform.position = new Vector3(transform.position.x + 0.32f, transform.position.y + 0.38f, 0);
			}
			else{
				box.transform.position = new Vector3(transform.position.x - 0.32f, transform.position.y + 0.38f, 0);
			}
		}
		
		//Если состояние - анимация (отсортированы)
		if (isAnimation == true){
			animationTimer -= Time.deltaTime;
			// The mask fills upward only while warning and stops at 1.18, the top of the bar.
			if (currentAction == "warning"&&warningMask.localPosition.y < 1.18f){
				warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0);
			}
			if (currentAction == "backFromYellow"&&warningMask.localPosition.y > 0.7f){
				warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0);
			}
			// When the timed animation ends, SwitchAnim decides the next state from currentAction.
			if (animationTimer <= 0){
				isAnimation = false;
				SwitchAnim ();
			}
		}
		
		//Если состояние - остановка (отсортированы)
		if (currentAction == "stay"){
			idleTimer -= Time.deltaTime;
			if (idleTimer <= 0){
				idleTimer = idleStopTime;
				startWalk ();
			}
		}
		// A Guard within 0.7 of the hero raises the alarm at once when facing him, or from any
		// side within 0.2, skipping the yellow warning; the skin3ArmyKickOff setting suppresses
		// this.
		if (enemyType.ToString() == "Guard"){
			bool guard1Check = Mathf.Abs (bob.transform.position.x - transform.position.x) < 0.7f;
			// Alarm is raised only once per level: gameover is checked before and set inside.
			if (currentAction != "kicked" && guard1Check && checkForBob() && !GlobalGameSettings.SharedInstance.gameover){
				if ((see == "left" && bob.transform.position.x < transform.position.x) || (see == "right" && bob.transform.position.x > transform.position.x) 
				 	|| Mathf.Abs (bob.transform.position.x - transform.position.x) < 0.2f){
					if (!GlobalGameSettings.SharedInstance.skin3ArmyKickOff){
						if (!bob.GetComponent<BobScript>().bobFinish && !bob.GetComponent<BobScript>().isBusy && 
							currentAction != "shocked" && currentAction != "kicking"){
							bob.GetComponent<BobScript>().bobKick = false;
							stopWalk ();
							currentAction = "alert";
							enemyAnim.AnimationName = "anim_warning_red_idle";
							GlobalGameSettings.SharedInstance.gameover = true;
							GetComponent <AudioSource>().PlayOneShot (radioSound);
							if (bob.transform.position.x < transform.position.x){
								direction = "left";
								enemyAnim.skeleton.FlipX = true;
							}
							else{
								direction = "right";
								enemyAnim.skeleton.FlipX = false;
							}
							newWarningBack.sortingLayerName = "Default";
							newWarningBack.sortingOrder = -10;
							newWarningOrange.sortingLayerName = "Default";
							newWarningOrange.sortingOrder = -10;
							alertSprite.sortingLayerName = "screens";
							alertSprite.sortingOrder = 2;
						}
					}
				}
			}
		}
		
		//Если Боб или враг в зоне предупреждения, то враг останавливается и устанавливает состояние - предупреждение
		if (checkForBob () || checkAnotherEnemy()){
			if (currentAction == "walk" || currentAction == "stay"){
				if (Time.timeScale == 1){
					//Или Боб с левой стороны и смотрит влево
					if (bob.transform.position.x < transform.position.x && see == "left"){
						startWarning ();
					}
					//Или Боб с правой стороны и смотрит вправо
					else if (bob.transform.position.x > transform.position.x && see == "right"){
						startWarning ();
					}
					//Или смотрит вперед
					else if (see == "front"){
						startWarning ();
					}
				}
			}
		}
		
		//Если Боб снова виден при возврате, враг возвращается к предупреждению
		if (checkForBob () && currentAction == "backFromYellow"){
			if (bob.transform.position.x < transform.position.x && see == "left"){
				backToWarning ();
			}
			else if (bob.transform.position.x > transform.position.x && see == "right"){
				backToWarning ();
			}
			else if (see == "front"){
				backToWarning ();
			}
		}
		
		// Reaching a patrol limit stops the guard, and stopWalk reverses direction so the next
		// walk goes back.
		if (currentAction == "walk"){
			if (transform.position.x < leftEnd && direction == "left"){
				stopWalk ();
			}
			else if (transform.position.x > rightEnd && direction == "right"){
				stopWalk ();
			}
		}
		
		// A knockout or shock needs the hero seen and within 0.7; the request flag is cleared even
		// when gameover blocks the knockout so it does not fire later.
		if (currentAction != "kicked" && currentAction != "kicking"){
			if (checkForBob () && Time.timeScale == 1){
				if (bob.GetComponent<BobScript>().bobKick && Mathf.Abs (transform.position.x - bob.position.x) < 0.7f){
					bob.GetComponent <BobScript>().bobKick = false;
					if (!GlobalGameSettings.SharedInstance.gameover){
						kickOff ();
					}
				}
				// A shock only hits the guard whose name the hero targeted and while it is still
				// tagged Enemies; kickOff untags it so it cannot be hit twice.
				if (tag == "Enemies" && currentAction != "kicked" && currentAction != "kicking" && checkForBob () 
					&& bob.GetComponent<BobScript>().bobShocker && bob.GetComponent<BobScript>().shock_enemy_name == name){
					bob.GetComponent <BobScript>().bobShocker = false;
					bob.GetComponent <BobScript>().shock_enemy_name = "";
					if (!GlobalGameSettings.SharedInstance.gameover){
						kickOff ("shock");
					}
				}
			}
		}
		
		//Если Боба и врага не видно, то враг возвращается в предыдущее состояние
		if (!checkForBob() && !checkAnotherEnemy()){
			if (currentAction == "warning"){
				currentAction = "backFromYellow";
				if (enemyType.ToString() == "Security"){
					enemyAnim.AnimationName = "anim_attention_out";
					animationTimer = 1.6f;
					isAnimation = true;
				}
				else{
					enemyAnim.AnimationName = "anim_attention_out";
					animationTimer = 1.9f;
					isAnimation = true;
				}
				// The mask speed is spread over the frames expected in animationTimer: at 60 fps,
				// a 1.9 s timer is about 114 frames, so a mask at 1.18 moves back 0.48/114 per
				// frame and reaches 0.7 as the animation ends.
				warningMaskSpeed = Mathf.Abs (0.7f - warningMask.localPosition.y)/((animationTimer)/Time.deltaTime);
			}
		}
	}
	
	//Метод движения
	private void FixedUpdate (){
		// An alarm at raised time scale is stood down visually: the guard stops and the
		// exclamation mark is hidden.
		if (currentAction == "alert" && Time.timeScale > 1){
			stopWalk ();
			alertSprite.sortingLayerName = "Default";
			alertSprite.sortingOrder = -10;
		}
		if (currentAction == "walk"){
			// Movement uses the wall flags, so the guard never walks into a wall it is touching on
			// that side.
			if (wallRight == false && direction == "right"){
				transform.position = new Vector2 (transform.position.x + (enemySpeed * Time.deltaTime), transform.position.y);
			}
			if (wallLeft == false && direction == "left"){
				transform.position = new Vector2 (transform.position.x - (enemySpeed * Time.deltaTime), transform.position.y);
			}
		}
	}
	
	//Метод запуска движения, задающий направление
	private void startWalk (){
		//Установка состояния - движения, переход к соответствующей спайн-анимации
		currentAction = "walk";
		enemyAnim.AnimationName = "anim_walk_side";
		// The guard looks where it walks; at a blocked wall it stays and looks front, and the stay
		// timer will try again later.
		see = direction;
		if (direction == "left"){
			//Если враг скоро упрется в стену, он возвращается в свое в предыдущее положение
			enemyAnim.skeleton.FlipX = true;
			if (wallLeft == true){
				GetComponent <AudioSource>().Stop ();
				currentAction = "stay";
				resetAction ();
			}
		}
		else{
			//Если враг скоро упрется в стену, он возвращается в свое в предыдущее положение
			enemyAnim.skeleton.FlipX = false;
			if (wallRight == true){
				GetComponent <AudioSource>().Stop ();
				currentAction = "stay";
				resetAction ();
			}
		}
	}
	
	//Метод, останавливающий движение в любой момент
	private void stopWalk (){
		//Установка состояния - стоит, переход к соответствующей спайн-анимации
		currentAction = "stay";
		if (enemyType.ToString() == "Security"){
			// Random.Range(0.1, 0.9) > 0.45 picks the first idle slightly more than half the time
			// (0.45 of a 0.8 range).
			if (UnityEngine.Random.Range (0.1f, 0.9f) > 0.45f){
				enemyAnim.AnimationName = "anim_idle_stay";
			}
			else{
				enemyAnim.AnimationName = "anim_idle_stay2";
			}
		} 
		else{
			if (UnityEngine.Random.Range (0.1f, 0.9f) > 0.45f){
				enemyAnim.AnimationName = "anim_idle";
			}
			else{
				enemyAnim.AnimationName = "anim_attention_yellow";
			}
		}
		resetAction ();
		//Противоположное направление для дальнейшей смены
		if (direction == "left"){
			direction = "right";
		}
		else{
			direction = "left";
		}
	}
	
	//Метод предупреждения, задающий состояние и направление
	private void startWarning (){
		//Если Боб на левой стороне - looke = right
		if (bob.transform.position.x < transform.position.x){
			direction = "left";
			enemyAnim.skeleton.FlipX = true;
		}
		//Если Боб на правой стороне - looke = left
		else{
			direction = "right";
			enemyAnim.skeleton.FlipX = false;
		}
		//Переход к спайн-анимации
		enemyAnim.loop = false;
		currentAction = "warning";
		enemyAnim.AnimationName = "anim_attention_idle";
		animationTimer = 1.5f;
		// Reaction time is lengthened by timeReactionCoef2 only in the russia season with trophy
		// 12 in a slot, and then further by timeReactionCoef for the spy skin; both stack
		// multiplicatively.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots (12)){
			animationTimer = animationTimer + animationTimer*GlobalGameSettings.SharedInstance.timeReactionCoef2;
		}
		if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction){
			animationTimer = animationTimer + animationTimer*GlobalGameSettings.SharedInstance.timeReactionCoef;
		}
		warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0);
		// The mask climbs 0.48 (from 0.7 to 1.18) over the frames expected in animationTimer: with
		// 1.5 s at 60 fps that is 90 frames of about 0.0053 each; the speed is fixed from the
		// current frame's deltaTime, so a frame-rate change alters how soon the mask arrives.
		warningMaskSpeed = 0.48f/((animationTimer)/Time.deltaTime);
		isAnimation = true;
		
		newWarningBack.sortingLayerName = "screens";
		newWarningBack.sortingOrder = 5;
		newWarningOrange.sortingLayerName = "screens";
		newWarningOrange.sortingOrder = 6;
		
		GetComponent <AudioSource>().PlayOneShot (angrySound);
	}
	
	private void backToWarning (){
		enemyAnim.loop = false;
		currentAction = "warning";
		enemyAnim.AnimationName = "anim_attention_yellow";
		// timerPercent is the share of the 0.48 climb still left: a mask at 0.94 gives
		// (1.18-0.94)*100/0.48 = 50, so the warning resumes with half its full time instead of
		// starting over.
		float timerPercent = ((1.18f - warningMask.localPosition.y)*100f)/0.48f;//	*100 / затраченное_время
		if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction){
			animationTimer = 1.5f + (1f + 0.5f)*GlobalGameSettings.SharedInstance.timeReactionCoef;
		}
		else{
			animationTimer = 1.5f;
		}
		// The trophy 12 bonus stretches the full time as in startWarning.
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots (12)){
			animationTimer = animationTimer + animationTimer*GlobalGameSettings.SharedInstance.timeReactionCoef2;
		}
		// Only the remaining share of the full reaction time is used, and the mask climbs the rest
		// of the way over it, so the alert fires when the mask reaches the top.
		animationTimer = timerPercent*animationTimer/100f;
		warningMaskSpeed = (1.18f - warningMask.localPosition.y)/((animationTimer)/Time.deltaTime);
		isAnimation = true;

		GetComponent <AudioSource>().PlayOneShot (angrySound);
	}
	
	//Метод смены состояния, задающий видимое направление
	private void resetAction (){
		see = "front";
	}

	void OnTriggerEnter2D (Collider2D collision){
		if (collision.gameObject.tag == "Turret"){
			stopWalk ();
		}
		// Falling while a Shadow trigger is touched renames the body Shadowed, which hides it from
		// the sensor; shadowNear lets kickOff do the same when the knockout starts inside the
		// shadow.
		if (collision.gameObject.name == "Shadow"){
			if (this.currentAction == "kicking")
			{
				this.name = "Shadowed";
				sensor.ClearEnemy ();
			}
			this.shadowNear = true;
		}
	}
	
	void OnTriggerExit2D (Collider2D collision){
		if (collision.gameObject.name == "Shadow")
			this.shadowNear = false;
	}
	
	//Методы определения столкновений-касаний по направлениям
	private void OnCollisionEnter2D (Collision2D collision){
		// A wall counts as left or right by its centre relative to the guard.
		if (collision.gameObject.name == "wall"){
			if (collision.gameObject.transform.position.x < transform.position.x){
				wallLeft = true;
				stopWalk ();//если врезались в стену - остановка и прочь
			}
		}
		if (collision.gameObject.name == "wall"){
			if (collision.gameObject.transform.position.x > transform.position.x){
				wallRight = true;
				stopWalk ();//если врезались в стену - остановка и прочь
			}
		}
	}
	
	private void OnCollisionExit2D (Collision2D collision){
		if (collision.gameObject.name == "wall"){
			if (collision.gameObject.transform.position.x < transform.position.x){
				wallLeft = false;
			}
		}
		if (collision.gameObject.name == "wall"){
			if (collision.gameObject.transform.position.x > transform.position.x){
				wallRight = false;
			}
		}
	}

	//Метод, вызывающий выведение посетителя из игры
	public bool shadowNear;
	/// <summary>
	/// The tag is cleared before the animation so the sensor and shock checks treat this guard as
	/// out of play; prevName and prevTag from Start restore it in resurrectEnemy.
	/// </summary>
	private void kickOff (string how = "fist"){
		bob.GetComponent<BobScript>().interactWithEnemy (name, tag);
		stopWalk ();
		currentAction = "kicking";
		gameObject.tag = "Untagged";
		
		newWarningBack.sortingLayerName = "Default";
		newWarningBack.sortingOrder = -10;
		newWarningOrange.sortingLayerName = "Default";
		newWarningOrange.sortingOrder = -10;
		
		//Переход к нужной спайн-анимации
		if (enemyType.ToString () == "Security"){
			if (how == "fist"){
				enemyAnim.AnimationName = "anim_disable";
				animationTimer = 0.6f;
			
			//Reset Sensor 
			sensor.RemoveEnemyFromList (name);
			GetComponent <AudioSource>().PlayOneShot (bodyFall);
			//Change collider
				if (!enemyAnim.skeleton.FlipX){
					gameObject.GetComponent <BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
				}else{
					gameObject.GetComponent <BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
				}
				if (this.shadowNear)
				{
					this.name = "Shadowed";
					sensor.ClearEnemy ();
				}
				else
				{
					this.name = "Body";
				}

				sensor.ClearEnemyWalk ();
			}
			else{
				if (enemyAnim.skeleton.FlipX){
					shockAnim.skeleton.FlipX = false;
				}
				else{
					shockAnim.skeleton.FlipX = true;
				}
				
				shockSprite.sortingLayerName = "foreground";
				shockSprite.sortingOrder = 0;
				enemySprite.sortingLayerName = "Default";
				enemySprite.sortingOrder = -10;
				alertSprite.sortingLayerName = "Default";
				alertSprite.sortingOrder = -10;
				currentAction = "shocked";
				animationTimer = 0.6f;
			}
		}
		else{
				if (enemyAnim.skeleton.FlipX){
					shockAnim.skeleton.FlipX = false;
				}
				else{
					shockAnim.skeleton.FlipX = true;
				}
				
				shockSprite.sortingLayerName = "foreground";
				shockSprite.sortingOrder = 0;
				enemySprite.sortingLayerName = "Default";
				enemySprite.sortingOrder = -10;
				alertSprite.sortingLayerName = "Default";
				alertSprite.sortingOrder = -10;
				currentAction = "shocked";
				animationTimer = 0.6f;
		}
		
		//Установка состояния - анимации
		isAnimation = true;
		
		// The warning mask is turned off here; resurrectEnemy turns it on again.
		warningMask.gameObject.SetActive (false);
	}
	private string prevName;
	private string prevTag;
	GameObject box;
	public void resurrectEnemy (){
		// The box exists only when the body was hidden under one; the name must be checked before
		// prevName overwrites it below.
		if (name == "BoxCovered"){
			Destroy (box);
		}
		currentAction = "stay";
		if (enemyType.ToString() == "Security"){
			enemyAnim.AnimationName = "anim_idle_stay";
		} 
		else{
			enemyAnim.AnimationName = "anim_idle";
		}
		enemyAnim.loop = true;
		resetAction ();
		tag = prevTag;
		name = prevName;
		enemySprite.sortingLayerName = "objects";
		enemySprite.sortingOrder = 0;
		sleepSprite.sortingLayerName = "Default";
		sleepSprite.sortingOrder = -10;
		warningMask.gameObject.SetActive (true);

		// Clearing enemyHere stops the revived guard being reported as a fallen body.
		sensor.enemyHere = false;
	}

	//Метод смены анимаций в соответствии с их фактической длительностью, который задает состояния 
	private void SwitchAnim (){
		if (currentAction == "backFromYellow"){
			//Становится на прежнее место
			currentAction = "stay";
			if (enemyType.ToString() == "Security"){
				enemyAnim.AnimationName = "anim_idle_stay";
			} 
			else{
				enemyAnim.AnimationName = "anim_idle";
			}
			enemyAnim.loop = true;
			// A guard that got over a knock-out is tagged as an enemy again.
			tag = prevTag;
			
			newWarningBack.sortingLayerName = "Default";
			newWarningBack.sortingOrder = -10;
			newWarningOrange.sortingLayerName = "Default";
			newWarningOrange.sortingOrder = -10;
		}
		else if (currentAction == "backFromWarning"){
			//Становится на прежнее место
			currentAction = "stay";
			if (enemyType.ToString() == "Security"){
				enemyAnim.AnimationName = "anim_idle_stay";
			} 
			else{
				enemyAnim.AnimationName = "anim_idle";
			}
		}
		else if (currentAction == "warning"){
			//Увидел Боба - поднимает тревогу
			enemyAnim.loop = true;
			// At the end of the warning the alarm is raised only if the hero or a body is still in
			// view; otherwise the state stays warning until the no-view branch in Update cancels
			// it.
			if (checkForBob () || checkAnotherEnemy()){
				currentAction = "alert";
				enemyAnim.AnimationName = "anim_warning_red_idle";
				GlobalGameSettings.SharedInstance.gameover = true;
				GetComponent <AudioSource>().PlayOneShot (radioSound);
				
				newWarningBack.sortingLayerName = "Default";
				newWarningBack.sortingOrder = -10;
				newWarningOrange.sortingLayerName = "Default";
				newWarningOrange.sortingOrder = -10;
				alertSprite.sortingLayerName = "screens";
				alertSprite.sortingOrder = 2;
			}
		}
		else{
			if (currentAction == "kicking"){
				//Выпал из игры - переход ко состоянию - выпал
				currentAction = "kicked";
				newWarningBack.sortingLayerName = "Default";
				newWarningBack.sortingOrder = -10;
				newWarningOrange.sortingLayerName = "Default";
				newWarningOrange.sortingOrder = -10;
				alertSprite.sortingLayerName = "Default";
				alertSprite.sortingOrder = -10;

				//Располагаем Z с той стороны, куда смотрит враг
				if (!enemyAnim.skeleton.FlipX) {
					sleepSprite.transform.localPosition = new Vector3(0.45f, sleepSprite.transform.localPosition.y, 0);
				} else {
					sleepSprite.transform.localPosition = new Vector3(-0.45f, sleepSprite.transform.localPosition.y, 0);
				}
					
				sleepSprite.sortingLayerName = "objects";
				sleepSprite.sortingOrder = 2;

				//Переход к нужной спайн-анимации				
				if (enemyType.ToString() == "Security"){
					enemyAnim.AnimationName = "anim_disabled";
				}
				else{
					enemyAnim.AnimationName = "anim_deactivated";
				}
					
				enemySprite.sortingLayerName = "objects";
				enemySprite.sortingOrder = 0;
			}
			else
			if (currentAction == "shocked"){
				// The stun ends in backFromYellow, so a second timed animation of 1.4 s runs
				// before the guard returns to stay; the earlier animation name and 0.5 s timer are
				// overwritten.
				currentAction = "backFromYellow";
				if (enemyType.ToString () == "Security"){
					enemyAnim.AnimationName = "anim_disable";
				}
				else{
					enemyAnim.AnimationName = "anim_deactivate";
				}
				animationTimer = 0.5f;
				isAnimation = true;
				
				shockSprite.sortingLayerName = "Default";
				
				alertSprite.sortingLayerName = "Default";
				alertSprite.sortingOrder = -10;
				enemySprite.sortingLayerName = "foreground";
				enemySprite.sortingOrder = 0;
				
				enemyAnim.AnimationName = "anim_attention_out";
				animationTimer = 1.4f;
				isAnimation = true;
			}
		}
	}

	//Метод, проверяющий, виден ли сейчас Боб
	private bool checkForBob (){
		// With bobSecurity set, the hero is caught by proximity alone (0.5 by 0.6) unless in
		// shadow; this branch raises the alarm itself and always returns false.
		if (GlobalGameSettings.SharedInstance.bobSecurity) {
			if (Mathf.Abs (bob.position.x - transform.position.x) < 0.5f && Mathf.Abs (bob.position.y - transform.position.y) < 0.6f 
			    && !GlobalGameSettings.SharedInstance.gameover && !bob.GetComponent<BobScript>().bobInShadow) {
				bob.GetComponent<BobScript>().bobKick = false;
				stopWalk();
				currentAction = "alert";
				enemyAnim.AnimationName = "anim_warning_red_idle";
				GlobalGameSettings.SharedInstance.gameover = true;
				GetComponent <AudioSource>().PlayOneShot(radioSound);
				if (bob.transform.position.x < transform.position.x) {
					direction = "left";
					enemyAnim.skeleton.FlipX = true;
				} else {
					direction = "right";
					enemyAnim.skeleton.FlipX = false;
				}
				newWarningBack.sortingLayerName = "Default";
				newWarningBack.sortingOrder = -10;
				newWarningOrange.sortingLayerName = "Default";
				newWarningOrange.sortingOrder = -10;
				alertSprite.sortingLayerName = "screens";
				alertSprite.sortingOrder = 2;
			}
		} else {
			return sensor.bobHere;
		}
		return false;
	}

	//Метод, проверяющий, виден ли сейчас выведенный из игры враг
	private bool checkAnotherEnemy (){
		// Bodies renamed Body, BoxCovered or Shadowed do not react to other bodies.
		if (sensor.enemyHere && name != "Body" && name != "BoxCovered" && name != "Shadowed"){
			return true;
		}
		return false;
	}
}
