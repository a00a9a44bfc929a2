/*
 * Shows a price as up to six digit sprites, with leading zeros hidden and the whole object shifted
 * right once for each visible digit after the first. Start records the starting local position and
 * hides every digit. showCostumePrice reads the costume tables in GlobalGameSettings and either
 * passes the price to showScore or hides the digits. showScore resets the position to startPos on
 * each call, then splits the number into digits, sets their visibility and shift, and assigns
 * their sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostumeCounterPrice : MonoBehaviour
{

    public SpriteRenderer costumeDigit1;
    public SpriteRenderer costumeDigit2;
    public SpriteRenderer costumeDigit3;
    public SpriteRenderer costumeDigit4;
    public SpriteRenderer costumeDigit5;
    public SpriteRenderer costumeDigit6;
    /// <summary>
    /// Indexed directly by each computed digit value, so element n is the sprite drawn for digit n.
    /// </summary>
    public List<Sprite> digits = new List<Sprite>();

    /// <summary>
    /// Captured in Start and restored at the top of showScore, so each call shifts from the same
    /// origin.
    /// </summary>
    private Vector3 startPos;

    /// <summary>
    /// Added to the local x once per visible digit above the ones place, so longer numbers sit
    /// further right.
    /// </summary>
    private float deltaCenterX=0.1f;

    // Start and Update are called by Unity engine
    void Start()
    {
        startPos = gameObject.transform.localPosition;
        // Digits stay invisible until a price is requested.
        hideNumbers();
    }
    void Update()
    {
    }

    public void hideNumbers()
    {
        // Alpha 0 hides a digit while keeping its sprite and renderer active.
        costumeDigit1.color = new Color(1, 1, 1, 0);
        costumeDigit2.color = new Color(1, 1, 1, 0);
        costumeDigit3.color = new Color(1, 1, 1, 0);
        costumeDigit4.color = new Color(1, 1, 1, 0);
        costumeDigit5.color = new Color(1, 1, 1, 0);
        costumeDigit6.color = new Color(1, 1, 1, 0);
    }

    public void showCostumePrice(int costumeNumber)
    {
            // costumeNumber is 1-based, hence the -1. A 0 entry in franceCostumes shows that
            // costume's price, and any other value hides the digits.
            if (GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] == 0)
            {
                showScore(GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[costumeNumber - 1]);
            }
            else
            {
                hideNumbers();
            }
    }

    public void showScore(int score)
    {
        // Becomes true at the first visible leading digit, so later zeros are still drawn.
        bool numberIndicator = false; //Показывать ли 1 или не показывать

        // Without this reset, shifts from earlier calls would add up.
        gameObject.transform.localPosition = startPos;
        int digit1, digit2, digit3, digit4, digit5;

        // Each digit is the remainder after removing the higher places, divided by its place
        // value. For example, 4050 gives sixDigitsCounter 0, digit5 0, digit4 4, digit3 0, digit2
        // 5, digit1 0.
        int sixDigitsCounter = score / 100000;
        digit5 = (score - sixDigitsCounter * 100000) / 10000;
        digit4 = (score - (sixDigitsCounter * 100000 + digit5 * 10000)) / 1000;
        digit3 = (score - (sixDigitsCounter * 100000 + digit5 * 10000+digit4*1000)) / 100;
        digit2 = (score - (sixDigitsCounter * 100000 + digit5 * 10000+digit4*1000+digit3*100)) / 10;
        digit1 = (score - (sixDigitsCounter * 100000 + digit5 * 10000 + digit4*1000 + digit3*100 + digit2*10) );
        

        if (sixDigitsCounter == 0)
        {
            costumeDigit6.color = new Color(1, 1, 1, 0);
        }
        else
        {
            // Each shift also sets z to 10.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + deltaCenterX, gameObject.transform.localPosition.y, 10);
            costumeDigit6.color = new Color(1, 1, 1, 1);
            numberIndicator = true;
        }

        // For 4050, digits 6 and 5 are hidden, and digit 4 becomes visible and sets the flag, so
        // digit 3 is shown even though it is 0. That adds three shifts in total.
        if (digit5 == 0 && numberIndicator == false)
        {
            costumeDigit5.color = new Color(1, 1, 1, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + deltaCenterX, gameObject.transform.localPosition.y, 10);
            costumeDigit5.color = new Color(1, 1, 1, 1);
            numberIndicator = true;
        }

        if (digit4 == 0 && numberIndicator == false)
        {
            costumeDigit4.color = new Color(1, 1, 1, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + deltaCenterX, gameObject.transform.localPosition.y, 10);
            costumeDigit4.color = new Color(1, 1, 1, 1);
            numberIndicator = true;
        }

        if (digit3 == 0 && numberIndicator == false)
        {
            costumeDigit3.color = new Color(1, 1, 1, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + deltaCenterX, gameObject.transform.localPosition.y, 10);
            costumeDigit3.color = new Color(1, 1, 1, 1);
            numberIndicator = true;
        }

        if (digit2 == 0 && numberIndicator == false)
        {
            costumeDigit2.color = new Color(1, 1, 1, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + deltaCenterX, gameObject.transform.localPosition.y, 10);
            costumeDigit2.color = new Color(1, 1, 1, 1);
            numberIndicator = true;
        }

        // The ones digit is always visible, so a score of 0 shows a single zero.
        costumeDigit1.color = new Color(1, 1, 1, 1);

        // Sprites are set even on hidden renderers, which simply stay transparent.
        costumeDigit6.sprite = digits[sixDigitsCounter];
        costumeDigit5.sprite = digits[digit5];
        costumeDigit4.sprite = digits[digit4];
        costumeDigit3.sprite = digits[digit3];
        costumeDigit2.sprite = digits[digit2];
        costumeDigit1.sprite = digits[digit1];
    }

}
