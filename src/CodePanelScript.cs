/*
 * Runs a four-character door code keypad. Each frame it reads mouse clicks on named button
 * colliders and the digit, Backspace and Escape keys, builds the entry in a UI text, and swaps
 * each button between its normal and pressed sprite. Once four characters are entered, the text is
 * compared with the code that addDoorCode fetched from the door, so addDoorCode has to run before
 * any entry is checked. A match opens the door, logs a rewind event, clears hints and records
 * success; a mismatch shows err. Any of these outcomes, the close button or game over clears
 * isShow, and a short countdown then releases the hero and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CodePanelScript : MonoBehaviour {

    private RaycastHit2D hit;
    private Vector3 inputPos, mousePos;
    private Camera guiCamera;
    public LayerMask layerMask;

    /// <summary>
    /// Holds twelve normal sprites at indices 0 to 11 and their pressed versions at 12 to 23, so
    /// button k shows index k when up and index k + 12 when held.
    /// </summary>
    public List<Sprite> codepanel_buttons = new List<Sprite>();
    /// <summary>
    /// Start fills this in the order cbUp0 to cbUp11, so a list index equals the button's name
    /// suffix. Buttons 0 to 9 enter digits, 10 deletes the last character and 11 clears the entry.
    /// </summary>
    List<SpriteRenderer> cp_buttons = new List<SpriteRenderer>();
    private Text codeText;
    /// <summary>
    /// door_code is the expected entry and door_name is the door object opened on success;
    /// addDoorCode sets both.
    /// </summary>
    public string door_code,door_name;
    /// <summary>
    /// Name of the panel object that is looked up on success to log the rewind event and remove its
    /// message.
    /// </summary>
    string code_panel_name;
    /// <summary>
    /// While true the keypad reads input; once false, input is no longer read and the teardown
    /// countdown runs instead.
    /// </summary>
    bool isShow = true;
    /// <summary>
    /// Counts down from panelStopTime once isShow turns false; at zero or below the hero is
    /// released and the panel destroyed, so the last state stays visible for about 0.3 seconds.
    /// </summary>
    float panelTimer;
    float panelStopTime = 0.3f;

    public AudioClip buttonPressedSound, codepanelSound;

    public GameObject codePanelText;

    GameObject CodeCanvas;
    ScreensInput scPause;

    /// <summary>
    /// Set only when the code is correct; it decides whether teardown calls UnFreezeBob with true
    /// or with false.
    /// </summary>
    bool codeRight=false;
    // Use this for initialization
    void Start () {
        // Every reference is found by scene object name, so these named objects must be present in
        // the scene when the panel starts.
        CodeCanvas = GameObject.Find("CodeCanvas");
        scPause = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        codeText = codePanelText.GetComponent<Text>();
        isShow = true;
        cp_buttons.Add(GameObject.Find("cbUp0").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp1").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp2").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp3").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp4").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp5").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp6").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp7").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp8").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp9").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp10").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp11").GetComponent<SpriteRenderer>());
        // Arms the teardown countdown at its full length before any input can end the panel.
        panelTimer = panelStopTime;
        // Plays the opening sound and starts with an empty entry.
        GetComponent<AudioSource>().PlayOneShot(codepanelSound);
        codeText.text = "";
	}
	// Update is called once per frame
	void Update () {
            // Game over closes the panel through the normal timed teardown rather than destroying
            // it straight away, and leaves the captured hero frozen.
            if (GlobalGameSettings.SharedInstance.gameover)
            {
                isShow = false;
            }

        if (isShow)
        {
            // Pausing hides the panel's canvas and unpausing shows it again; this is re-applied
            // every frame.
            if (scPause.gamePaused)
            {
                CodeCanvas.SetActive(false);
            }
            else
            {
                CodeCanvas.SetActive(true);
            }

            // Converts the mouse position to world space at z 0 and casts a ray with zero
            // direction, which acts as a point test for a button collider on layerMask under the
            // cursor.
            mousePos = GetInputPosition();
            inputPos = guiCamera.ScreenToWorldPoint(mousePos);
            inputPos.z = 0;
            hit = Physics2D.Raycast(inputPos, new Vector2(0.0f, 0.0f), 1.5f, layerMask.value);
            if (HasInput())
            {
                if (hit.collider != null)
                {
                    // Clicks are ignored once four characters are entered. The check at the end of
                    // the same frame resolves a four-character entry and clears isShow, so input
                    // stops from the next frame.
                    if (codeText.text.Length < 4)
                    {

                        if (hit.collider.name == "closeComputer")
                        {
                            // Closing releases the hero at once with false; codeRight stays false,
                            // so teardown calls UnFreezeBob(false) again when the countdown ends.
                            isShow = false;
                            GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
                        }

                        if (hit.collider.name == "cbUp0")
                        {
                            // Each digit click shows the pressed sprite at the button's suffix +
                            // 12, appends the digit and plays the press sound; for example, cbUp0
                            // uses index 12 and appends "0".
                            cp_buttons[0].sprite = codepanel_buttons[12];
                            codeText.text += "0";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp1")
                        {
                            cp_buttons[1].sprite = codepanel_buttons[13];
                            codeText.text += "1";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp2")
                        {
                            cp_buttons[2].sprite = codepanel_buttons[14];
                            codeText.text += "2";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp3")
                        {
                            cp_buttons[3].sprite = codepanel_buttons[15];
                            codeText.text += "3";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp4")
                        {
                            cp_buttons[4].sprite = codepanel_buttons[16];
                            codeText.text += "4";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp5")
                        {
                            cp_buttons[5].sprite = codepanel_buttons[17];
                            codeText.text += "5";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp6")
                        {
                            cp_buttons[6].sprite = codepanel_buttons[18];
                            codeText.text += "6";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp7")
                        {
                            cp_buttons[7].sprite = codepanel_buttons[19];
                            codeText.text += "7";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp8")
                        {
                            cp_buttons[8].sprite = codepanel_buttons[20];
                            codeText.text += "8";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp9")
                        {
                            cp_buttons[9].sprite = codepanel_buttons[21];
                            codeText.text += "9";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp10")
                        {
                            cp_buttons[10].sprite = codepanel_buttons[22];
                            // Removes the last character; the length guard keeps Substring from
                            // being called with a negative length on an empty entry.
                            if (codeText.text.Length > 0)
                            {
                                codeText.text = codeText.text.Substring(0, codeText.text.Length - 1);
                            }
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                        if (hit.collider.name == "cbUp11")
                        {
                            cp_buttons[11].sprite = codepanel_buttons[23];
                            // Clears the whole entry.
                            codeText.text = "";
                            GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                        }
                    }
                }
            }else if (InputReleased())
            {
                // On mouse release all twelve buttons return to their normal sprites, whichever
                // one was pressed. This branch only runs in a frame with no new click.
                cp_buttons[0].sprite = codepanel_buttons[0];
                cp_buttons[1].sprite = codepanel_buttons[1];
                cp_buttons[2].sprite = codepanel_buttons[2];
                cp_buttons[3].sprite = codepanel_buttons[3];
                cp_buttons[4].sprite = codepanel_buttons[4];
                cp_buttons[5].sprite = codepanel_buttons[5];
                cp_buttons[6].sprite = codepanel_buttons[6];
                cp_buttons[7].sprite = codepanel_buttons[7];
                cp_buttons[8].sprite = codepanel_buttons[8];
                cp_buttons[9].sprite = codepanel_buttons[9];
                cp_buttons[10].sprite = codepanel_buttons[10];
                cp_buttons[11].sprite = codepanel_buttons[11];
            }
            //key pressing with KeyCode

            if (Input.GetKeyDown(KeyCode.Alpha0)|| Input.GetKeyDown(KeyCode.Keypad0))
            {
                // Keyboard digits from the main row or the keypad mirror the clicks, but the
                // four-character limit does not apply to them; they are read on every frame the
                // panel is shown.
                cp_buttons[0].sprite = codepanel_buttons[12];
                codeText.text += "0";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha1)|| Input.GetKeyDown(KeyCode.Keypad1))
            {
                cp_buttons[1].sprite = codepanel_buttons[13];
                codeText.text += "1";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2)|| Input.GetKeyDown(KeyCode.Keypad2))
            {
                cp_buttons[2].sprite = codepanel_buttons[14];
                codeText.text += "2";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
            {
                cp_buttons[3].sprite = codepanel_buttons[15];
                codeText.text += "3";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
            {
                cp_buttons[4].sprite = codepanel_buttons[16];
                codeText.text += "4";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
            {
                cp_buttons[5].sprite = codepanel_buttons[17];
                codeText.text += "5";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
            {
                cp_buttons[6].sprite = codepanel_buttons[18];
                codeText.text += "6";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
            {
                cp_buttons[7].sprite = codepanel_buttons[19];
                codeText.text += "7";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
            {
                cp_buttons[8].sprite = codepanel_buttons[20];
                codeText.text += "8";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
            {
                cp_buttons[9].sprite = codepanel_buttons[21];
                codeText.text += "9";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }

            if (Input.GetKeyUp(KeyCode.Alpha0) || Input.GetKeyUp(KeyCode.Keypad0))
            {
                // Releasing a digit key restores only that button's normal sprite.
                cp_buttons[0].sprite = codepanel_buttons[0];
            }
            if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
            {
                cp_buttons[1].sprite = codepanel_buttons[1];
            }
            if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
            {
                cp_buttons[2].sprite = codepanel_buttons[2];
            }
            if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3))
            {
                cp_buttons[3].sprite = codepanel_buttons[3];
            }
            if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4))
            {
                cp_buttons[4].sprite = codepanel_buttons[4];
            }
            if (Input.GetKeyUp(KeyCode.Alpha5)|| Input.GetKeyUp(KeyCode.Keypad5))
            {
                cp_buttons[5].sprite = codepanel_buttons[5];
            }
            if (Input.GetKeyUp(KeyCode.Alpha6)|| Input.GetKeyUp(KeyCode.Keypad6))
            {
                cp_buttons[6].sprite = codepanel_buttons[6];
            }
            if (Input.GetKeyUp(KeyCode.Alpha7) || Input.GetKeyUp(KeyCode.Keypad7))
            {
                cp_buttons[7].sprite = codepanel_buttons[7];
            }
            if (Input.GetKeyUp(KeyCode.Alpha8) || Input.GetKeyUp(KeyCode.Keypad8))
            {
                cp_buttons[8].sprite = codepanel_buttons[8];
            }
            if (Input.GetKeyUp(KeyCode.Alpha9) || Input.GetKeyUp(KeyCode.Keypad9))
            {
                cp_buttons[9].sprite = codepanel_buttons[9];
            }

            // Backspace and Escape act like buttons 10 and 11: Backspace deletes the last
            // character and Escape clears the entry.
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                cp_buttons[10].sprite = codepanel_buttons[22];
                if (codeText.text.Length > 0)
                {
                    codeText.text = codeText.text.Substring(0, codeText.text.Length - 1);
                }
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                cp_buttons[11].sprite = codepanel_buttons[23];
                codeText.text = "";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }

            // Releasing these keys restores the normal sprites of buttons 10 and 11.
            if (Input.GetKeyUp(KeyCode.Backspace))
            {
                cp_buttons[10].sprite = codepanel_buttons[10];
            }
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                cp_buttons[11].sprite = codepanel_buttons[11];
            }

            //after 4 symbols check code

            if (codeText.text.Length>=4)
            {
                // Exact string match against door_code. For example, with door_code "0427", the
                // entry "0427" succeeds, while "427" is not checked yet because it has only three
                // characters.
                if (codeText.text == door_code)
                {
                    // Success plays the granted sound, opens the named door and stops further
                    // input.
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("codeGrantedSound");
                    GameObject.Find(door_name).GetComponent<DoorScript>().openDoor();
                    isShow = false;
                    // Logs the panel under the CodePanels category for rewind and removes the
                    // panel's message; both look the panel up by code_panel_name.
                    GameObject.Find("BobHero").GetComponent<BobScript>().writeEventForRewind(code_panel_name, "CodePanels");
                    GameObject.Find(code_panel_name).GetComponent<PanelScript>().removeMessage();
                    // The NoteHint object is destroyed only if it is present.
                    GameObject np = GameObject.Find("NoteHint");
                    if (np)
                    {
                        Destroy(np);
                    }
                    codeRight = true;
                    // On Level0 the tutorial pointers stop following the hero, a tutorial
                    // completion design event goes to GameAnalytics, and the two code popups
                    // close.
                    if(Application.loadedLevelName == "Level0")
                    {

                        TutorialPopupManager.Instance.PointersFollowBob(false);

                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:CompletedDoorcodeGame");

                        TutorialPopupManager.Instance.ClosePopup("EnterCode");
                        TutorialPopupManager.Instance.ClosePopup("ReadCode");

                    }


                }
                else
                {
                    // A wrong entry plays the error sound and shows err. Input stops with isShow
                    // false, so the three-character err is never checked.
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("codeErrorSound");
                    codeText.text = "err";
                    isShow = false;
                }
            }
        }

        // Teardown runs every frame once isShow is false, whichever path cleared it.
        if (isShow == false)
        {
            panelTimer -= Time.deltaTime;
            if (panelTimer <= 0.0f)
            {
                // After a correct code the hero is released with true, otherwise with false; at
                // game over neither call is made.
                if (codeRight && !GlobalGameSettings.SharedInstance.gameover)
                {
                    GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);
                }
                else if (!GlobalGameSettings.SharedInstance.gameover)
                {
                    GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
                }
                // Destroying the object ends this script, so teardown completes only once.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Reads the expected code from the door's DoorScript at call time and keeps both names for
    /// later lookups. Until this runs, door_code keeps whatever value the field already held.
    /// </summary>
    public void addDoorCode(string doorName,string cpName)
    {
        door_name = doorName;
        door_code = GameObject.Find(doorName).GetComponent<DoorScript>().getDoorCode();
        code_panel_name = cpName;
    }

    /// <summary>
    /// HasInput and InputReleased report the left mouse button going down or up in this frame;
    /// GetInputPosition returns the mouse position in screen pixels.
    /// </summary>
    bool HasInput()
    {
        return Input.GetMouseButtonDown(0);
    }
    bool InputReleased()
    {
        return Input.GetMouseButtonUp(0);
    }
    Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }

}
