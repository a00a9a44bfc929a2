/*
 * Runs an up-counting seconds clock and draws it with six sprite renderers found by name in the
 * scene. Update accumulates frame time and, after each full second, adds timeCounter and redraws;
 * setTimer overwrites the count and redraws at once. showScore splits the value into decimal
 * digits and hides leading zeros, so digits must hold sprites for 0 to 9 in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeCounterScript : MonoBehaviour {
    private SpriteRenderer tdc1,tdc2,tdc3, tdc4, tdc5, tdc6;
    private int seconds;
    private float gameTimer;
    private int timeToBack;
    private int timeCounter = 1;
    public List<Sprite> digits = new List<Sprite>();

    /// <summary>
    /// The renderers are only looked up here, so setTimer calls made before Start would find them
    /// null; each named object must exist or this lookup throws.
    /// </summary>
    void Start () {
        tdc1 = GameObject.Find("tdc1").GetComponent<SpriteRenderer>();
        tdc2 = GameObject.Find("tdc2").GetComponent<SpriteRenderer>();
        tdc3 = GameObject.Find("tdc3").GetComponent<SpriteRenderer>();
        tdc4 = GameObject.Find("tdc4").GetComponent<SpriteRenderer>();
        tdc5 = GameObject.Find("tdc5").GetComponent<SpriteRenderer>();
        tdc6 = GameObject.Find("tdc6").GetComponent<SpriteRenderer>();
        seconds = 0;
        gameTimer = 0f;
	}

    // Update is called once per frame
    void Update()
    {
        gameTimer = gameTimer + Time.deltaTime;
        if (gameTimer >= 1)
        {
            seconds = seconds + timeCounter;
            // The count never drops below timeToBack: a lower value is raised to it before
            // display.
            if (seconds < timeToBack)
            {
                seconds = timeToBack;
            }
            showScore(seconds);
            // Resetting to zero instead of subtracting one discards the overshoot, so a frame that
            // lands at 1.03 s loses 0.03 s.
            gameTimer = 0f;
        }
    }

    public int getSeconds()
    {
        return seconds;
    }

    public void setTimer(int sec)
    {
        seconds = sec;
        showScore(seconds);
    }

    private void showScore(int score)
    {
        bool needToShow = false;
        int oneNumber, twoNumber, threeNumber, fourNumber, fiveNumber;
        // Each step removes the higher digits and divides by the next power of ten; for 4075 this
        // gives 0, 0, 4, 0, 7, 5. The score must stay within 0 to 999999 so every index into
        // digits is 0 to 9.
        int sixNumber = score / 100000;
        fiveNumber = (score - sixNumber * 100000) / 10000;
        fourNumber = (score - (sixNumber * 100000 + fiveNumber * 10000)) / 1000;
        threeNumber = (score - (sixNumber * 100000 + fiveNumber * 10000 + fourNumber * 1000)) / 100;
        twoNumber = (score - (sixNumber * 100000 + fiveNumber * 10000 + fourNumber * 1000 + threeNumber * 100)) / 10;
        oneNumber = score - (sixNumber * 100000 + fiveNumber * 10000 + fourNumber * 1000 + threeNumber * 100 + twoNumber * 10);

        // Renderers are hidden by alpha from the top down until the first nonzero digit; after
        // that, needToShow keeps inner zeros visible, so 4075 shows four digits. tdc1 is never
        // hidden, so a score of zero shows one digit.
        if (sixNumber == 0)
        {
            tdc6.color = new Color(1f,1f,1f,0f);
        }
        else
        {
            tdc6.color = new Color(1f, 1f, 1f, 1f);
            needToShow = true;
        }

        if (fiveNumber == 0 && !needToShow)
        {
            tdc5.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            tdc5.color = new Color(1f, 1f, 1f, 1f);
            needToShow = true;
        }

        if (fourNumber == 0 && !needToShow)
        {
            tdc4.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            tdc4.color = new Color(1f, 1f, 1f, 1f);
            needToShow = true;
        }

        if (threeNumber == 0 && !needToShow)
        {
            tdc3.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            tdc3.color = new Color(1f, 1f, 1f, 1f);
            needToShow = true;
        }

        if (twoNumber == 0 && !needToShow)
        {
            tdc2.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            tdc2.color = new Color(1f, 1f, 1f, 1f);
            needToShow = true;
        }

        tdc6.sprite = digits[sixNumber];
        tdc5.sprite = digits[fiveNumber];
        tdc4.sprite = digits[fourNumber];
        tdc3.sprite = digits[threeNumber];
        tdc2.sprite = digits[twoNumber];
        tdc1.sprite = digits[oneNumber];
    }
}
