/*
 * Draws an integer with seven digit sprites, where mdc1 holds the ones digit and mdc7 the
 * millions, and hides leading zeros. showScore draws a value at once, while setScore and
 * setScoreAfterRewind set a target that Update counts up to over several frames, calling showScore
 * on each. When isTotalMoneyCounter is set, the counter starts by showing GlobalGameSettings'
 * totalMoney and moves itself by deltaCenterX for each extra digit shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoneyCounterScript : MonoBehaviour {

    /// <summary>
    /// Indexed by digit value, so it needs sprites for 0 through 9 in that order.
    /// </summary>
    public List<Sprite> digits = new List<Sprite>();

    SpriteRenderer mdc1, mdc2, mdc3, mdc4, mdc5, mdc6, mdc7;
    int currentScoreToSpini;
    public int currentScore;
    bool startSpini;
    /// <summary>
    /// X shift per visible digit above the ones; Start doubles it to 0.08 on the three map scenes.
    /// </summary>
    float deltaCenterX=0.04f;
    public bool isTotalMoneyCounter;

    int spini_counter;
    Vector3 startPos;

    void Start() {
        if(Application.loadedLevelName=="LevelMap" || Application.loadedLevelName=="LevelMapRussia" || Application.loadedLevelName=="LevelMapJapan") deltaCenterX=0.08f;
        // Base position that showScore returns to before shifting, so shifts never pile up across
        // calls.
        startPos = transform.localPosition;
        mdc1 = GameObject.Find("mdc1").GetComponent<SpriteRenderer>();
        mdc2 = GameObject.Find("mdc2").GetComponent<SpriteRenderer>();
        mdc3 = GameObject.Find("mdc3").GetComponent<SpriteRenderer>();
        mdc4 = GameObject.Find("mdc4").GetComponent<SpriteRenderer>();
        mdc5 = GameObject.Find("mdc5").GetComponent<SpriteRenderer>();
        mdc6 = GameObject.Find("mdc6").GetComponent<SpriteRenderer>();
        mdc7 = GameObject.Find("mdc7").GetComponent<SpriteRenderer>();
        currentScoreToSpini = 0;
        currentScore = 0;
        startSpini = false;
        if(isTotalMoneyCounter)refreshTotalMoney();
    }

	void Update () {
        // Count-up: adds a tenth of the target each frame, at least 1. When it reaches the target,
        // the exact target is drawn and counting stops.
        if(startSpini==true) {
            if(currentScore>=currentScoreToSpini) {
                startSpini = false;
                showScore(currentScoreToSpini);
            } else {
                currentScore = currentScore + spini_counter;
                showScore(currentScore);
            }
        }
	}

    public void refreshTotalMoney() {
        showScore(GlobalGameSettings.SharedInstance.totalMoney);
    }

    /// <summary>
    /// Makes all seven digits transparent; showScore makes digits above the ones visible again as
    /// needed, but it never changes mdc1's colour.
    /// </summary>
    public void hideNumbers() {
        mdc1.color = new Color(1f, 1f, 1f, 0f);
        mdc2.color = new Color(1f, 1f, 1f, 0f);
        mdc3.color = new Color(1f, 1f, 1f, 0f);
        mdc4.color = new Color(1f, 1f, 1f, 0f);
        mdc5.color = new Color(1f, 1f, 1f, 0f);
        mdc6.color = new Color(1f, 1f, 1f, 0f);
        mdc7.color = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Adds to the running target rather than replacing it, so two calls of 100 count to 200;
    /// currentScore is kept, so counting goes on from the value already shown.
    /// </summary>
    public void setScore(int score) {
        currentScoreToSpini = currentScoreToSpini + score;
        // Integer division runs before rounding, so the remainder is dropped: 255 gives a step of
        // 25, and a target under 10 a step of 1.
        spini_counter =  Mathf.Max(1, Mathf.RoundToInt(currentScoreToSpini / 10));
        startSpini = true;
    }

    /// <summary>
    /// Zeroes both counts first, so counting starts at 0 and ends at exactly score.
    /// </summary>
    public void setScoreAfterRewind(int score) {
        currentScoreToSpini = 0;
        currentScore = 0;
        setScore(score);
    }

    public void showScore(int score) {
        bool startShownNumbers=false;
        // Seven digits hold at most 9999999, which keeps milions at 9 or below and, for scores of
        // 0 and up, every index into digits in range.
        if(score>9999999) score = 9999999;
        transform.localPosition = startPos;
        int q0,q1,q2,q3,q4,q5,q6;
        // Each digit is found by subtracting the higher digits and dividing: 40213 gives milions
        // 0, q6 0, q5 4, q4 0, q3 2, q2 1, q1 3.
        int milions= Mathf.FloorToInt(score / 1000000);
        q6= Mathf.FloorToInt((score-milions*1000000)/100000);
        q5= Mathf.FloorToInt((score-(milions*1000000+q6*100000))/10000);
        q4= Mathf.FloorToInt((score-(milions*1000000+q6*100000+q5*10000))/1000);
        q3= Mathf.FloorToInt((score-(milions*1000000+q6*100000+q5*10000+q4*1000))/100);
        q2= Mathf.FloorToInt((score-(milions*1000000+q6*100000+q5*10000+q4*1000+q3*100))/10);
        q1= Mathf.FloorToInt((score-(milions*1000000+q6*100000+q5*10000+q4*1000+q3*100+q2*10)));
        // startShownNumbers turns true at the first nonzero digit from the top, and zeros after it
        // stay visible, so 40213 hides mdc7 and mdc6 and shows the rest. For the total counter,
        // each shown digit above the ones moves it by deltaCenterX and sets z to 10, so 40213 on a
        // map scene moves it 4 × 0.08 = 0.32 in x.
        if(milions==0) mdc7.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc7.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        if(q6==0 && startShownNumbers==false) mdc6.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc6.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        if(q5==0 && startShownNumbers==false) mdc5.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc5.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        if(q4==0 && startShownNumbers==false) mdc4.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc4.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        if(q3==0 && startShownNumbers==false) mdc3.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc3.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        if(q2==0 && startShownNumbers==false) mdc2.color=new Color(1f, 1f, 1f, 0f);
        else {
            if(isTotalMoneyCounter)transform.localPosition = new Vector3(transform.localPosition.x+deltaCenterX, transform.localPosition.y, 10);
            mdc2.color=new Color(1f, 1f, 1f, 1f);
            startShownNumbers=true;
        }
        // Sprites are set on all seven renderers, including hidden ones.
        mdc7.sprite=digits[milions];
        mdc6.sprite=digits[q6];
        mdc5.sprite=digits[q5];
        mdc4.sprite=digits[q4];
        mdc3.sprite=digits[q3];
        mdc2.sprite=digits[q2];
        mdc1.sprite=digits[q1];
    }
}
