/*
 * Shows a price as up to six digit sprites on renderers found by the name "gpc" plus
 * gameobjectNameNumber plus a position from 1 to 6. Start shows either a gadget price (numbers
 * below 12) or a trophy-slot price (12 or 13), then hides every digit when GlobalGameSettings
 * marks that gadget through gadgets or gadgetSlots. setScore adds to a target that Update counts
 * up to in steps of 10 per frame, and showScore draws each value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PriceCounterScript : MonoBehaviour {

	SpriteRenderer mdc1;
	SpriteRenderer mdc2;
	SpriteRenderer mdc3;
	SpriteRenderer mdc4;
	SpriteRenderer mdc5;
	SpriteRenderer mdc6;
	public List<Sprite> digits = new List<Sprite>();
	private int currentScoreToSpini = 0;
	public int currentScore = 0;

	private bool startSpini = false;

	public int gameobjectNameNumber;

	

	Vector3 startPos;

	private float deltaCenterX = 0.1f;

	void Start () {

		startPos = transform.localPosition;
	
		mdc1 = GameObject.Find("gpc" + gameobjectNameNumber + "1").GetComponent<SpriteRenderer>();
		mdc2 = GameObject.Find("gpc" + gameobjectNameNumber + "2").GetComponent<SpriteRenderer>();
		mdc3 = GameObject.Find("gpc" + gameobjectNameNumber + "3").GetComponent<SpriteRenderer>();
		mdc4 = GameObject.Find("gpc" + gameobjectNameNumber + "4").GetComponent<SpriteRenderer>();
		mdc5 = GameObject.Find("gpc" + gameobjectNameNumber + "5").GetComponent<SpriteRenderer>();
		mdc6 = GameObject.Find("gpc" + gameobjectNameNumber + "6").GetComponent<SpriteRenderer>();

		// The sprites are shown here and may be hidden below, so hideNumbers must run after
		// showScore, which sets alpha on five of the renderers.
		if (gameobjectNameNumber < 12) {
			showScore (GlobalGameSettings.SharedInstance.gadgetsPrice [gameobjectNameNumber]);
		}

		if (gameobjectNameNumber >= 12) {
			if (gameobjectNameNumber == 12) {
				showScore (GlobalGameSettings.SharedInstance.trophySlotPrice2);
			}
			if (gameobjectNameNumber == 13) {
				showScore (GlobalGameSettings.SharedInstance.trophySlotPrice3);
			}
		}
		else {
			if (gameobjectNameNumber == 0) {
				if (GlobalGameSettings.SharedInstance.gadgetSlots [2] >= 0) {
					hideNumbers ();
				}
			} else {
				
				// Gadget numbers are offset by one in gadgets, so number 3 reads gadgets[2].
				if (GlobalGameSettings.SharedInstance.gadgets[gameobjectNameNumber -1] == 1) {
					hideNumbers();
				}
				
				if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gameobjectNameNumber || GlobalGameSettings.SharedInstance.gadgetSlots [1] == gameobjectNameNumber
					|| GlobalGameSettings.SharedInstance.gadgetSlots [2] == gameobjectNameNumber) {
					hideNumbers ();
				}
			}
		}
		
		// currentScore restarts at zero, so a later setScore animates up from 0 rather than from
		// the price shown here.
		currentScoreToSpini = 0;
		currentScore = 0;
		startSpini = false;
	}

	// Update is called once per frame
	void Update () {
		if (startSpini) {
			// Steps of 10 can overshoot before this check stops them. For a target of 25 the
			// frames show 10, 20 and 30, then 25.
			if (currentScore > currentScoreToSpini) {
				startSpini = false;
				showScore (currentScoreToSpini);
			}
			else {
				currentScore += 10;
				showScore(currentScore);	
			}
		}
	}

	/// <summary>
	/// Only alpha changes, so the sprites and the shifted position stay as they were.
	/// </summary>
	public void hideNumbers() {
		mdc1.color = new Color (1, 1, 1, 0);
		mdc2.color = new Color (1, 1, 1, 0);
		mdc3.color = new Color (1, 1, 1, 0);
		mdc4.color = new Color (1, 1, 1, 0);
		mdc5.color = new Color (1, 1, 1, 0);
		mdc6.color = new Color (1, 1, 1, 0);
	}

	public void setScore(int score) {
		currentScoreToSpini += score;
		startSpini = true;		
	}

	public  void showScore (int score) {

		bool zeroSkip = false;

		// Resetting to startPos first stops shifts from building up across calls.
		transform.localPosition = startPos;


		int d1;
		int d2;
		int d3;
		int d4;
        int d5;
        int d6;

		// d6 is the hundred-thousands digit and indexes digits directly, so the score must be
		// 0..999999 and digits must hold ten sprites in 0-9 order; a negative or larger score
		// gives an index outside the list.
		d6 = score / 100000;
		// Each line takes away the higher digits already found. For 1234 this gives d6=0, d5=0,
		// d4=1, d3=2, d2=3 and d1=4.
		d5 = ((score - (d6 * 100000)) / 10000);
		d4 = ((score - ((d6 * 100000) + (d5 * 10000))) / 1000);
		d3 = ((score - ((d6 * 100000) + (d5 * 10000) + (d4 * 1000))) / 100);
		d2 = ((score - ((d6 * 100000) + (d5 * 10000) + (d4 * 1000) + (d3 * 100))) / 10);
		d1 = score - ((d6 * 100000) + (d5 * 10000) + (d4 * 1000) + (d3 * 100) + (d2 * 10));


		if (d6 == 0) {
			mdc6.color = new Color (1, 1, 1, 0);
		} else {
			mdc6.color = new Color (1, 1, 1, 1);
			zeroSkip = true;
		}

		// Once a non-zero digit sets zeroSkip, lower zeros stay visible, so 1005 shows four
		// digits.
		if (d5 == 0 && !zeroSkip) {
			mdc5.color = new Color (1, 1, 1, 0);
		} else {
			// Each visible digit from d5 down to d2 moves the object right by deltaCenterX and
			// sets z to 10. For 1234 the move is 0.3.
			transform.localPosition = new Vector3 (transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
			mdc5.color = new Color (1, 1, 1, 1);
			zeroSkip = true;
		}

		if (d4 == 0 && !zeroSkip) {
			mdc4.color = new Color (1, 1, 1, 0);
		} else {
			transform.localPosition = new Vector3 (transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
			mdc4.color = new Color (1, 1, 1, 1);
			zeroSkip = true;
		}

		if (d3 == 0 && !zeroSkip) {
			mdc3.color = new Color (1, 1, 1, 0);
		} else {
			transform.localPosition = new Vector3 (transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
			mdc3.color = new Color (1, 1, 1, 1);
			zeroSkip = true;
		}

		if (d2 == 0 && !zeroSkip) {
			mdc2.color = new Color (1, 1, 1, 0);
		} else {
			transform.localPosition = new Vector3 (transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
			mdc2.color = new Color (1, 1, 1, 1);
			zeroSkip = true;
		}

		// All six sprites are assigned even when hidden, and mdc1 is never hidden here, so 0 shows
		// a single digit.
		mdc6.sprite = digits [d6];
		mdc5.sprite = digits [d5];
		mdc4.sprite = digits [d4];
		mdc3.sprite = digits [d3];
		mdc2.sprite = digits [d2];
		mdc1.sprite = digits [d1];
	}

	
}
