/*
 * Six-digit sprite counter that counts the displayed value up toward a target in steps of 10 per
 * frame, playing its clip on each step. setScore adds to the target and starts the counting, and
 * showScore turns a number into digit sprites and re-centres the counter. When a counter named
 * LevelTimeCounter finishes, it makes LevelMoneyCounter count up the level money, and when that
 * one finishes it starts the TVStars show. Start resets the target to zero, so a setScore call
 * made before Start is lost.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniversalCounterScript : MonoBehaviour {

	public SpriteRenderer mdc1;
	public SpriteRenderer mdc2;
	public SpriteRenderer mdc3;
	public SpriteRenderer mdc4;
	public SpriteRenderer mdc5;
	public SpriteRenderer mdc6;
	public List<Sprite> digits = new List<Sprite>();
	private int currentScoreToSpini = 0;
	public int currentScore = 0;
	private bool startSpini = false;
	private float deltaCenterX = 0.08f;
	private Vector3 startPos;
	private UniversalCounterScript LevelMoneyCounter;
	private AudioSource audio;

	// Use this for initialization
	void Start () {

		audio = GetComponent<AudioSource>();
		startPos = this.transform.localPosition;

		currentScoreToSpini = 0;
		currentScore = 0;
		startSpini = false;
		showScore(0);

		// The time counter starts itself; the money counter waits until the time counter calls
		// setMoney.
		if (this.name == "LevelTimeCounter")
		{

			if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
			{
				setScore(GlobalGameSettings.SharedInstance.currentLevelTime);
			}
			else
			{
				setScore(GlobalGameSettings.SharedInstance.levelTime0);
			}


		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (startSpini)
		{
			// The step can pass the target, and the exact target is shown once it has. For a
			// target of 25, the display reads 10, 20 and 30, then settles on 25.
			if (currentScore > currentScoreToSpini)
			{
				startSpini = false;
				showScore(currentScoreToSpini);

				if (this.name == "LevelTimeCounter")
				{
					GameObject.Find("LevelMoneyCounter").GetComponent<UniversalCounterScript>().setMoney();
				}

				if (this.name == "LevelMoneyCounter")
				{
					GameObject.Find("TVStars").GetComponent<GetStars>().startShow();
				}
			}
			else
			{
				currentScore += 10;
				audio.PlayOneShot(audio.clip);
				showScore(currentScore);
			}
		}
	}

	public void setMoney()
	{
		setScore(GlobalGameSettings.SharedInstance.levelMoney);
	}

	public void setScore (int score) 
	{
		// Targets add up, so a second call raises the target rather than replacing it.
		currentScoreToSpini += score;
		startSpini = true;
	}

	//0-mdc1, 1-mdc2, 2-mdc3 ...
	public void showScore(int score)
	{
		bool skipZero = false; 

		// Reset to startPos first, so the shifts below don't pile up over repeated calls.
		transform.localPosition = startPos;

		int mdc1Score;
		int mdc2Score;
		int mdc3Score;
		int mdc4Score;
		int mdc5Score;

		// Splits the score into decimal digits. For 4073 the digits are 0,0,4,0,7,3 from mdc6 down
		// to mdc1. Each digit indexes digits, so only scores from 0 to 999999 give indices 0 to 9.
		int mdc6Score = score/100000;
		mdc5Score = (score - mdc6Score*100000)/10000;
		mdc4Score = (score - (mdc6Score*100000 + mdc5Score*10000))/1000;
		mdc3Score = (score - (mdc6Score*100000 + mdc5Score*10000 + mdc4Score*1000))/100;
		mdc2Score = (score - (mdc6Score*100000 + mdc5Score*10000 + mdc4Score*1000 + mdc3Score*100))/10;
		mdc1Score = score - (mdc6Score*100000 + mdc5Score*10000 + mdc4Score*1000 + mdc3Score*100 + mdc2Score*10);


		// Leading zeros are hidden with alpha 0. Once a nonzero digit appears, skipZero keeps
		// every later zero visible. mdc1 is never hidden, so a score of 0 shows a single 0. Each
		// visible digit from mdc5 to mdc2 moves the counter right by deltaCenterX and sets z to
		// 10. For 4073 the shift is 0.24.
		if (mdc6Score == 0) 
		{
			mdc6.color = new Color(1,1,1,0);
		} else {
			mdc6.color = new Color(1,1,1,1);
			skipZero = true;
		}

		if ((mdc5Score == 0)&&(!skipZero)) 
		{
			mdc5.color = new Color(1,1,1,0);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10);

			mdc5.color = new Color(1,1,1,1);
			skipZero = true;
		}

		if ((mdc4Score == 0)&&(!skipZero)) 
		{
			mdc4.color = new Color(1,1,1,0);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10);
			mdc4.color = new Color(1,1,1,1);
			skipZero = true;
		}

		if ((mdc3Score == 0)&&(!skipZero)) 
		{
			mdc3.color = new Color(1,1,1,0);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10);
			mdc3.color = new Color(1,1,1,1);
			skipZero = true;
		}

		if ((mdc2Score == 0)&&(!skipZero)) 
		{
			mdc2.color = new Color(1,1,1,0);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10);
			mdc2.color = new Color(1,1,1,1);
			skipZero = true;
		}

		mdc6.sprite = digits[mdc6Score];
		mdc5.sprite = digits[mdc5Score];
		mdc4.sprite = digits[mdc4Score];
		mdc3.sprite = digits[mdc3Score];
		mdc2.sprite = digits[mdc2Score];
		mdc1.sprite = digits[mdc1Score];
	}
}
