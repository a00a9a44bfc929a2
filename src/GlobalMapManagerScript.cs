using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalMapManagerScript : MonoBehaviour {

	private RaycastHit2D hit;
	public LayerMask mask=-1;
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;

	private bool showComix=false;
	private bool startShowComix=false;
	private float colorSpeed=0.01f;
	private SpriteRenderer startComix;

	public Sprite franceComix;
	public Sprite russiaComix;
	public Sprite japanComix;

	private Text LoadingText;
	private Transform france_icon;
	private Transform russia_icon;
	private Transform japan_icon;

	public Sprite russia_pin_open;
	public Sprite russia_pin_close;
	public Sprite russia_icon_open;
	public Sprite russia_icon_close;

	public Sprite japan_pin_open;
	public Sprite japan_pin_close;
	public Sprite japan_icon_open;
	public Sprite japan_icon_close;

	public UpsellManager upsell;
	public GameObject russianIcon;
	public GameObject japanIcon;

	// Use this for initialization
	void Start () {
		// The current scene name is recorded before any lookups, so other code can tell it is on
		// the global map.
		GlobalGameSettings.SharedInstance.currentGameScene="global_map";
		guiCamera=GameObject.Find("MainCamera").GetComponent<Camera>();
		startComix=GameObject.Find("startComix").GetComponent<SpriteRenderer>();
		LoadingText=GameObject.Find("LoadingText").GetComponent<Text>();
		france_icon=GameObject.Find("france_icon").transform;
		russia_icon=GameObject.Find("russia_icon").transform;
		japan_icon=GameObject.Find("japan_icon").transform;

		CheckSeasonAvailability();

		//Анимация кнопки первого сезона при входе в первый раз
		if (GlobalGameSettings.SharedInstance.levels[0]==0) {
			// On the first visit the France icon pulses immediately. It grows to 1.1 in 0.5 s,
			// then swings between 1 and 1.1 every second forever.
			france_icon.DOScale(1.1f,0.5f).SetEase(Ease.Linear).OnComplete(()=> {
				france_icon.DOScale(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			});
		}else{
			// For returning players the same pulse starts after a 2 s delay.
			france_icon.DOScale(1.1f,0.5f).SetEase(Ease.Linear).OnComplete(()=> {
				france_icon.DOScale(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			}).SetDelay(2f);
		}
	}

	public void ShowRewardedVideo(string season){
		// CheckSeasonAvailability is passed as the callback so the pins and icons refresh after
		// the reward is granted.
		upsell.ShowRewardedVideo(season,CheckSeasonAvailability);
	}

	private void CheckSeasonAvailability(){
		//Define the status of the russian season
		if (GlobalGameSettings.SharedInstance.game_seasons[1]>0) {
			GameObject.Find("russia_pin").GetComponent<SpriteRenderer>().sprite=russia_pin_open;
			russianIcon.GetComponent<SpriteRenderer>().sprite=russia_icon_open;
			russianIcon.GetComponent<ButtonScript>().notClickable=false;
			// Click handling in Update dispatches on the collider's object name, so renaming the
			// icon decides whether a tap opens the season or the upsell.
			russianIcon.name="russia_icon";
		}else{
			GameObject.Find("russia_pin").GetComponent<SpriteRenderer>().sprite=russia_pin_close;
			russianIcon.GetComponent<SpriteRenderer>().sprite=russia_icon_close;
			russianIcon.name="russia_icon_close";
		}

		//Define the status of the japan season
		if (GlobalGameSettings.SharedInstance.game_seasons[2]>0) {
			GameObject.Find("japan_pin").GetComponent<SpriteRenderer>().sprite=japan_pin_open;
			japanIcon.GetComponent<SpriteRenderer>().sprite=japan_icon_open;
			japanIcon.GetComponent<ButtonScript>().notClickable=false;
			japanIcon.name="japan_icon";
		}else{
			GameObject.Find("japan_pin").GetComponent<SpriteRenderer>().sprite=japan_pin_close;
			japanIcon.GetComponent<SpriteRenderer>().sprite=japan_icon_close;
			japanIcon.name="japan_icon_close";
		}
	}
	
	// Update is called once per frame
	void Update () {
		mousePos=GetInputPosition();
		inputPos=guiCamera.ScreenToWorldPoint(mousePos);
		// The z value is zeroed so the point lies in the 2D physics plane before the
		// zero-direction raycast picks the collider under the cursor.
		inputPos.z=0f;

		//Define the game objects from tap
		hit=Physics2D.Raycast(inputPos,new Vector2(0f,0f),1.5f,mask);

		//Прибавление цвета отображения комикса
		if (startShowComix) {
			// Each frame adds 0.01 to every channel, so fading from black to full colour takes
			// about 100 frames. The speed depends on frame rate, not time.
			startComix.color=new Color(startComix.color.r+colorSpeed,startComix.color.g+colorSpeed,startComix.color.b+colorSpeed);
			// Taps only count as finishing the comic once the fade reaches full white, because
			// showComix is set only here.
			if (startComix.color.r>=1.0f) {
				startShowComix=false;
				startComix.color=new Color(1f,1f,1f);
				showComix=true;
			}
		}

		//Прочтение всего комикса
		// Once a load has started the skip button is gone, and later taps start nothing.
		if (HasInput() && showComix==true && GameObject.Find("skipButton")!=null) {
			if (GlobalGameSettings.SharedInstance.levels[0]==0) {
				//Обучающий уровень (дедушка)
				GlobalGameSettings.SharedInstance.currentLevelNumber=0;
				LoadingText.text="Loading...";
				startComix.color=new Color(0f,0f,0f);
				// The skip button is destroyed once the load starts, so a later tap on it cannot
				// start a second scene load.
				Destroy(GameObject.Find("skipButton").gameObject);
				Application.LoadLevelAsync("Level0");
			}else{
				//Показываем локацию, если комикс был скипнут два раза
				LoadingText.text="Loading...";
				startComix.color=new Color(0f,0f,0f);
				Destroy(GameObject.Find("skipButton").gameObject);

				//Проверяем, какой сезон загружать
				if (GlobalGameSettings.SharedInstance.currentGameSeason=="france"){
					Application.LoadLevelAsync("LevelMap");
				}
				
				if (GlobalGameSettings.SharedInstance.currentGameSeason=="russia"){
					Application.LoadLevelAsync("LevelMapRussia");
				}

				if (GlobalGameSettings.SharedInstance.currentGameSeason=="japan"){
					Application.LoadLevelAsync("LevelMapJapan");
				}

			}
		}


		// Every name check below runs for the same hit, so each collider name must stay unique for
		// a tap to trigger only one action.
		if (HasInput()==true && hit.collider!=null) {
			//Выбор и показ комикса пи0ключения локации 1
			if (hit.collider.name=="france_icon"){

				//Устанавливаем сезон
				GlobalGameSettings.SharedInstance.initVariables("france");

				startComix.sprite=franceComix;
				if (GlobalGameSettings.SharedInstance.levels[0]==0) {
					//Комикс только для первого прочтения
					guiCamera.transform.position=new Vector3(16f,0f,-10f);
					startShowComix=true;
				}else{
					Application.LoadLevelAsync("LevelMap");
				}

			}

			//Выбор и показ комикса пи0ключения локации 2
			if (hit.collider.name=="russia_icon"){

				//Устанавливаем сезон
				GlobalGameSettings.SharedInstance.initVariables_russia("russia");

				startComix.sprite=russiaComix;
				if (GlobalGameSettings.SharedInstance.levels[0]==1) {
					guiCamera.transform.position=new Vector3(16f,0f,-10f);
					startShowComix=true;
				}else{
					Application.LoadLevelAsync("LevelMapRussia");
				}

			}else if (hit.collider.name=="russia_icon_close"){
				//Russian season was closed, show upsell
				upsell.ShowRussiaUpsell();
			}

			//Выбор и показ комикса пи0ключения локации 3
			if (hit.collider.name=="japan_icon"){

				//Устанавливаем сезон
				GlobalGameSettings.SharedInstance.initVariables_japan("japan");

				startComix.sprite=japanComix;
				if (GlobalGameSettings.SharedInstance.levels[0]==1) {
					guiCamera.transform.position=new Vector3(16f,0f,-10f);
					startShowComix=true;
				}else{
					Application.LoadLevelAsync("LevelMapJapan");
				}
				
			}else if (hit.collider.name=="japan_icon_close"){
				//Japan season was closed, show upsell
				upsell.ShowJapanUpsell();
			}
			
			//Возвращение в главное меню
			if (hit.collider.name=="backToMainmenu"){
				Application.LoadLevel("MainMenu");
			}

			//Pop up окно для сброса прогресса игры
			if (hit.collider.name=="clearTheProgress"){
				//Перемещение наверх кнопок подтверждения
				GameObject.Find("confirmProgressDialog").transform.position=new Vector2(0f,0f);
			}

			//Нажатие кнопки сброса прогресса игры
			if (hit.collider.name=="progressConfirmButton"){
				//Clear progress for all seasons
				GlobalGameSettings.SharedInstance.clearProgress("japan");
				// All three seasons are cleared before leaving, so the next visit starts as a
				// first visit.
				GlobalGameSettings.SharedInstance.clearProgress("russia");
				GlobalGameSettings.SharedInstance.clearProgress("france");

				Application.LoadLevel("MainMenu");
			}


			//Нажатие кнопки закрытия pop up
			if (hit.collider.name=="progressCloseButton"){
				//Перемещение вниз кнопок подтверждения
				GameObject.Find("confirmProgressDialog").transform.position=new Vector2(0f,-20f);
			}

			if (hit.collider.name=="skipButton"){
				// Only a first-time France visit goes to the tutorial level. Any other skip opens
				// the current season's level map.
				if (GlobalGameSettings.SharedInstance.levels[0]==0 && GlobalGameSettings.SharedInstance.currentGameSeason=="france") {
					startShowComix=false;
					startComix.color=new Color(1f,1f,1f);
					showComix=true;
					//обучающий уровень (дедушка)
					GlobalGameSettings.SharedInstance.currentLevelNumber=0;
					LoadingText.text="Loading...";
					startComix.color=new Color(0f,0f,0f);
					Application.LoadLevelAsync("Level0");
					Destroy(hit.collider.gameObject);
				}else{
					//показываем локацию, если комикс был скипнут два раза
					startShowComix=false;
					startComix.color=new Color(1f,1f,1f);
					showComix=true;
					LoadingText.text="Loading...";
					startComix.color=new Color(0f,0f,0f);

					//Проверяем, какой сезон загружать
					if (GlobalGameSettings.SharedInstance.currentGameSeason=="france"){
						Application.LoadLevelAsync("LevelMap");
					}
					
					if (GlobalGameSettings.SharedInstance.currentGameSeason=="russia"){
						Application.LoadLevelAsync("LevelMapRussia");
					}

					if (GlobalGameSettings.SharedInstance.currentGameSeason=="japan"){
						Application.LoadLevelAsync("LevelMapJapan");
					}

					Destroy(hit.collider.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Only a mouse-button-down on this frame counts as input. On touch devices Unity maps the
	/// first touch to button 0 by default.
	/// </summary>
	private bool HasInput () { 
		return Input.GetMouseButtonDown(0);
	}
	
	private bool InputReleased () {
		return Input.GetMouseButtonUp(0);
	}
	
	private Vector3 GetInputPosition () {
		return Input.mousePosition;
	}
}
