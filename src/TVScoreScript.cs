/*
 * Animates a level-end TV readout. The time counter climbs in steps every 0.03 seconds with a
 * click sound until it reaches the level time, pauses 0.6 seconds, then the money counter climbs
 * the same way, and finally GetStars.startShow runs on TVStars. A string field steps through
 * "timeCount", "waitForMoney", "moneyCount" and "stop", and showTotal skips straight to the final
 * values.
 */
using UnityEngine;
using UnityEngine.UI;


public class TVScoreScript : MonoBehaviour
{
	public Text timeCounter;
	public Text moneyCounter;
	public GameObject TVStars;

	float spiniTimerStop = 0.03f;
	int time;
	int money;
	float spiniTimer;
    public bool showTotal;
	float delay = 0.6f;
	string currentAction = "timeCount";
	int spiniScore;
	int spiniCount = 10;
    AudioSource audio;

	void Start()
	{
        audio = GetComponent<AudioSource>();
		spiniTimer = spiniTimerStop;

		if(GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
		{
			time = GlobalGameSettings.SharedInstance.currentLevelTime;
		}
		else
		{
			time = GlobalGameSettings.SharedInstance.levelTime0;
		}

		money = GlobalGameSettings.SharedInstance.levelMoney;

		if(time > 10)
		{
			// Integer division runs before rounding, so time 57 gives a step of 5 and passes 57
			// after 12 ticks; times of 10 or less keep the step of 10 and finish in one tick.
			spiniCount = Mathf.RoundToInt(time / 10);
		}
	}

	void Update()
	{
		if(currentAction == "timeCount")
		{
			spiniTimer -= Time.deltaTime;
			if(spiniTimer <= 0)
			{
                if(showTotal == true)
                {
                    setTotalScore();
                } else
                {
				    spiniTimer = spiniTimerStop;
				    spiniScore += spiniCount;

				    timeCounter.text = spiniScore.ToString();

				    audio.PlayOneShot(audio.clip);
                    // The last step can overshoot, so the exact time replaces the displayed count.
                    if (spiniScore >= time)
				    {
					    currentAction = "waitForMoney";
					    spiniTimer = delay;
					    spiniScore = 0;

					    timeCounter.text = time.ToString();
				    }
                }
			}
		}

		if(currentAction == "waitForMoney")
		{
			spiniTimer -= Time.deltaTime;
			if(spiniTimer <= 0)
			{
				spiniTimer = spiniTimerStop;
				currentAction = "moneyCount";

				// Money of 10 or less keeps the step that was used for time.
				if(money > 10)
				{
					spiniCount = Mathf.RoundToInt(money / 10);
				}

				Debug.Log(spiniCount);
			}
		}

		if(currentAction == "moneyCount")
		{

			spiniTimer -= Time.deltaTime;
			if(spiniTimer <= 0)
			{
				spiniTimer = spiniTimerStop;
				spiniScore += spiniCount;

				moneyCounter.text = spiniScore.ToString();

		        audio.PlayOneShot(audio.clip);
			}

			// This is checked every frame, not only on a tick, so money of 0 ends on the first
			// frame of this phase.
			if(spiniScore >= money)
			{
				currentAction = "stop";
				spiniTimer = delay;
				spiniScore = 0;

				moneyCounter.text = money.ToString();
				TVStars.GetComponent<GetStars>().startShow();
			}
		}
	}

	private void setTotalScore()
    {
        currentAction = "stop";
        timeCounter.text = time.ToString();
        moneyCounter.text = money.ToString();
        TVStars.GetComponent<GetStars>().startShow();
    }
}
