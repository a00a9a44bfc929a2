/*
 * Animates a trophy icon popping in the first time it is shown and records that in
 * GlobalGameSettings.firstOpenTrophy so it happens once per trophy. currentStatus drives a string
 * state machine in Update: a short delay, a wait on the gadget and costume windows, then growing,
 * shrinking and settling at 0.9. Slot trophies also turn the blink animation on when their slot
 * fills and off when it empties. Start or startNewTrophy begins the pop-in through startWellDone.
 */
using UnityEngine;

public class TrophyAppearScript : MonoBehaviour
{
    public int slotNumber, trophyNumber;
    public string currentStatus = "wait";
    private float showSpeed = 0.07f, deltaColor = 1f, timer = 0.2f, animTimer=0.1f;
    private Transform newGadgetWindow, newCostumeWindow;
    private int currentAnim = 1;
    public bool isSlotTrophy;

    public BlinkScript blink;
    public bool firstAnim, delayAnim;

    void Start()
    {
        if (isSlotTrophy)
        {
            // Stored trophy numbers are 1-based, with 0 meaning empty, so the value is decremented
            // before it indexes firstOpenTrophy.
            trophyNumber = GlobalGameSettings.SharedInstance.trophySlots[slotNumber];
            if (trophyNumber > 0)
            {
                trophyNumber--;
                if (GlobalGameSettings.SharedInstance.firstOpenTrophy[trophyNumber] == 0)
                {
                    GlobalGameSettings.SharedInstance.firstOpenTrophy[trophyNumber] = 1;
                    startWellDone();
                }
            }
        }
        else
        {
            trophyNumber = GlobalGameSettings.SharedInstance.trophiesInStorage[slotNumber];
            if (trophyNumber > 0)
            {
                trophyNumber--;
                if (GlobalGameSettings.SharedInstance.firstOpenTrophy[trophyNumber] == 0 )
                {
                    GlobalGameSettings.SharedInstance.firstOpenTrophy[trophyNumber] = 1;
                    startWellDone();
                }
            }
        }

        newGadgetWindow = GameObject.Find("newGadgetWindow").transform;
        newCostumeWindow = GameObject.Find("newCostumeWindow").transform;

        // Only the initial growth speed is doubled; the 0.05 set at the peak applies on either
        // screen.
        if (GlobalGameSettings.SharedInstance.hiResScreen)
        {
            showSpeed *= 2f;
        }
    }
	
	void Update ()
    {
        if (isSlotTrophy && !firstAnim)
        {
            if (GlobalGameSettings.SharedInstance.trophySlots[slotNumber] > 0)
            {
                animTimer = 0.1f;
                firstAnim = true;

                delayAnim = true;
                blink.setAnim(true);
            }
        }
        else if (isSlotTrophy && firstAnim && GlobalGameSettings.SharedInstance.trophySlots[slotNumber] == 0)
        {
            blink.setAnim(false);
            currentAnim = 1;
            firstAnim = false;
        }

        // The stage checks are separate ifs in order, so one frame can pass through several
        // stages. For example, it can finish the delay and, if both windows are already below -10,
        // start growing in the same frame.
        if (currentStatus == "delay")
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                currentStatus = "checkForNewWindows";
            }
        }

        if (currentStatus == "checkForNewWindows"
            && newGadgetWindow.position.y < -10f
            && newCostumeWindow.position.y < -10f)
        {
            currentStatus = "up";
            // The pop-in sound is the AudioSource's own assigned clip, played as a one-shot.
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        }

        if (currentStatus == "up")
        {
            // Scale changes by a fixed amount each frame, so the duration depends on frame rate.
            // Starting from 0 at 0.07, it passes 1.5 after 22 frames at about 1.54, shrinks by
            // 0.05 to about 0.74, then regrows past 0.85 and snaps to 0.9.
            transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);

            if (gameObject.transform.localScale.x > 1.5f)
            {
                showSpeed = 0.05f;
                currentStatus = "down";
            }
        }

        if (currentStatus == "down")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y - showSpeed, 1);

            if (gameObject.transform.localScale.x < 0.75f)
            {
                currentStatus = "upBack";
            }
        }

        if (currentStatus == "upBack")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);

            if (gameObject.transform.localScale.x > 0.85f)
            {
                currentStatus = "stop";
                gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
        }
    }

    public void startWellDone()
    {
        transform.localScale = new Vector3(0,0,1);
        currentStatus = "delay";
    }

    /// <summary>
    /// tNum is 1-based like the stored slot values; a trophy that has already been opened triggers
    /// nothing.
    /// </summary>
    public void startNewTrophy(int tNum)
    {
        tNum--;
        if (GlobalGameSettings.SharedInstance.firstOpenTrophy[tNum] == 0)
        {
            GlobalGameSettings.SharedInstance.firstOpenTrophy[tNum] = 1;
            startWellDone();
        }
    }
}
