/*
 * Shows a simulated computer file list. Start picks a random or level-set number of entries from a
 * fixed pool of names; one of them is the reminder, whose picture shows the door code as four
 * digit sprites. Up and down input, from the arrow keys or from on-screen buttons under mobile
 * control, moves a selector that wraps around. Each move calls sortElements, which highlights the
 * chosen label, swaps the monitor picture and shows or hides the digits. addDoorCode replaces the
 * default code with the door's own code, and sortElements reads that code each time the reminder
 * is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ComputerScript : MonoBehaviour {

    private RaycastHit2D hit;
    private Vector3 inputPos, mousePos;
    private Camera guiCamera;
    public LayerMask layerMask;

    /// <summary>
    /// The pool of file names, with the monitor picture for each name at the same index. Drawn
    /// entries are removed from both lists together, so the two stay aligned.
    /// </summary>
    List<string> textElements = new List<string>();
    /// <summary>
    /// The drawn entries in display order. The temp picture list is indexed by currentElement minus
    /// one, and picture index 3 marks the reminder.
    /// </summary>
    List<string> tempTextElements = new List<string>();
    List<int> pictureIndexs = new List<int>();
    List<int> tempPictureIndexs = new List<int>();

    /// <summary>
    /// Number of entries shown, which is also the wrap limit for the selector.
    /// </summary>
    int qElements;

    public List<Sprite> monitorPictures = new List<Sprite>();
    /// <summary>
    /// Indices 0 to 9 are used as digit sprites; index 10 is placed on all four code slots for any
    /// entry other than the reminder.
    /// </summary>
    public List<Sprite> spriteNumbers = new List<Sprite>();

    public string codeText = "4578";
    /// <summary>
    /// One-based position of the selected entry, from 1 to qElements.
    /// </summary>
    public int currentElement;

    Transform selector;
    SpriteRenderer monitor_picture, code1, code2, code3, code4;
    GameObject ComputerCanvas;
    ScreensInput scPause;

    public AudioClip fileSetSound;

    // Use this for initialization
    void Start () {
        // Without mobile control the on-screen up, down and close buttons are removed, so only
        // keyboard navigation remains.
        if (!GlobalGameSettings.SharedInstance.mobileControl)
        {
            Destroy(GameObject.Find("mobileUp"));
            Destroy(GameObject.Find("mobileDown"));
            Destroy(GameObject.Find("closeComputer"));
        }
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        scPause = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
        selector = GameObject.Find("MonitorSelector").transform;
        monitor_picture = GameObject.Find("MonitorPicture").GetComponent<SpriteRenderer>();
        code1 = GameObject.Find("code1").GetComponent<SpriteRenderer>();
        code2 = GameObject.Find("code2").GetComponent<SpriteRenderer>();
        code3 = GameObject.Find("code3").GetComponent<SpriteRenderer>();
        code4 = GameObject.Find("code4").GetComponent<SpriteRenderer>();
        // Nine names in the pool; generateMenu draws without repeats, so at most nine entries can
        // be shown.
        textElements.Add("house.txt");
        textElements.Add("system.bat");
        textElements.Add("autoexec.bat");
        textElements.Add("commmand.com");
        textElements.Add("config.sys");
        textElements.Add("asciibob.txt");
        textElements.Add("superspy.txt");
        textElements.Add("blackcat.txt");
        textElements.Add("boot.dat");

        pictureIndexs.Add(4);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(1);
        pictureIndexs.Add(5);
        pictureIndexs.Add(2);
        pictureIndexs.Add(0);
        
        // Default count is 4 or 5 with roughly equal chance; it is then replaced by a per-level
        // value where the level name matches.
        if(Random.Range(0.1f,0.9f)>0.5f)
        {
            qElements = 4;
        }
        else
        {
            qElements = 5;
        }

        if (Application.loadedLevelName == "France7")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5f)
            {
                qElements = 5;
            }
            else
            {
                qElements = 6;
            }
        }
        if (Application.loadedLevelName == "France8")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5f)
            {
                qElements = 6;
            }
            else
            {
                qElements = 7;
            }
        }
        if (Application.loadedLevelName == "France11")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5f)
            {
                qElements = 7;
            }
            else
            {
                qElements = 8;
            }
        }
        if (Application.loadedLevelName == "France12")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5f)
            {
                qElements = 8;
            }
            else
            {
                qElements = 9;
            }
        }
        if (Application.loadedLevelName == "France13")
        {
            qElements = 3;
        }
        if (Application.loadedLevelName == "Russia10")
        {
            qElements = 8;
        }

        if (Application.loadedLevelName == "Japan3")
        {
            qElements = 6;
        }
        if (Application.loadedLevelName == "Japan6")
        {
            qElements = 7;
        }
        if (Application.loadedLevelName == "Japan7")
        {
            qElements = 3;
        }
        if (Application.loadedLevelName == "Japan8")
        {
            qElements = 6;
        }
        if (Application.loadedLevelName == "Japan10")
        {
            qElements = 7;
        }
        if (Application.loadedLevelName == "Japan12")
        {
            qElements = 6;
        }
        if (Application.loadedLevelName == "Japan13")
        {
            qElements = 8;
        }
        // A trophy in the current season lowers the count: france by one with no floor, russia by
        // two down to at least 3, japan by three down to at least 1. For example, Japan7 sets 3,
        // the japan trophy brings it to 0, and the clamp raises it to 1.
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(7))
        {
            qElements -=1;
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(5))
        {
            qElements -= 2;
            if (qElements < 3)
                qElements = 3;
        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan" && GlobalGameSettings.SharedInstance.checkTrophyInSlots(13))
        {
            qElements -= 3;
            if (qElements < 1)
                qElements = 1;
        }
        // Counts of three or more go through generateMenu; counts of 1 or 2 are built here, with
        // the reminder fixed in the last slot.
        currentElement = 1;
        if (qElements >= 3)
        {
            generateMenu(qElements);
        }
        else
        {
            if (qElements == 1)
            {
                // Draws one random name, then relabels it reminder.txt and sets its picture to 3,
                // so a single entry always shows the code.
                int n = Random.Range(0, textElements.Count);
                tempTextElements.Add(textElements[n]);
                tempPictureIndexs.Add(pictureIndexs[n]);
                GameObject.Find("elementText1").GetComponent<Text>().text = textElements[n];
                textElements.RemoveAt(n);
                pictureIndexs.RemoveAt(n);
                n = 0;
                GameObject.Find("elementText1").GetComponent<Text>().text = "reminder.txt";
                tempPictureIndexs[n] = 3;
                sortElements();
            }
            if (qElements == 2)
            {
                // Draws two distinct names; the second one is relabeled reminder.txt and given
                // picture 3.
                int n = Random.Range(0, textElements.Count);
                tempTextElements.Add(textElements[n]);
                tempPictureIndexs.Add(pictureIndexs[n]);
                GameObject.Find("elementText1").GetComponent<Text>().text = textElements[n];
                textElements.RemoveAt(n);
                pictureIndexs.RemoveAt(n);

                n = Random.Range(0, textElements.Count);
                tempTextElements.Add(textElements[n]);
                tempPictureIndexs.Add(pictureIndexs[n]);
                GameObject.Find("elementText2").GetComponent<Text>().text = textElements[n];
                textElements.RemoveAt(n);
                pictureIndexs.RemoveAt(n);
                n = 1;
                GameObject.Find("elementText2").GetComponent<Text>().text = "reminder.txt";
                tempPictureIndexs[n] = 3;
                sortElements();
            }
        }
        // Update uses this canvas to hide the computer while the game is paused.
        ComputerCanvas = GameObject.Find("ComputerCanvas");
	}
	
	// Update is called once per frame
	void Update () {
        // At game over the computer object is destroyed straight away.
        if (GlobalGameSettings.SharedInstance.gameover)
        {
            Destroy(this.gameObject);
        }

        if (scPause.gamePaused)
        {
            ComputerCanvas.SetActive(false);
        }
        else
        {
            ComputerCanvas.SetActive(true);
        }

        // Converts the mouse position to world space and casts a ray with zero direction as a
        // point test on layerMask.
        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        hit = Physics2D.Raycast(inputPos, new Vector2(0.0f, 0.0f), 1.5f, layerMask.value);
        if (HasInput())
        {
            if (hit.collider != null)
            {

                if (hit.collider.name == "closeComputer")
                {
                    // The close button hands removal of the screens to the hero's script.
                    GameObject.Find("BobHero").GetComponent<BobScript>().autoRemoveScreens();
                }

                if (hit.collider.name == "mobileUp")
                {
                    // Moving up shifts the selector 0.28 units per entry. Going above the first
                    // entry wraps to the last, at local y 1.4 - (qElements - 1) * 0.28; for five
                    // entries that is 0.28.
                    currentElement--;
                    selector.position = new Vector2(selector.position.x, selector.position.y + 0.28f);
                    if (currentElement < 1)
                    {
                        currentElement = qElements;
                        selector.localPosition = new Vector2(selector.localPosition.x, 1.4f-(qElements-1)* 0.28f);
                    }
                    sortElements();
                }
                if (hit.collider.name == "mobileDown")
                {
                    // Moving down past the last entry wraps back to the first, at local y 1.4.
                    currentElement++;
                    selector.position = new Vector2(selector.position.x, selector.position.y - 0.28f);
                    if (currentElement > qElements)
                    {
                        currentElement = 1;
                        selector.localPosition = new Vector2(selector.localPosition.x, 1.4f);
                    }
                    sortElements();
                }
            }
        }

        // The arrow keys repeat the same moves as the mobile buttons.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            currentElement--;
            selector.position = new Vector2(selector.position.x, selector.position.y + 0.28f);
            if (currentElement < 1)
            {
                currentElement = qElements;
                selector.localPosition = new Vector2(selector.localPosition.x, 1.4f-(qElements-1)* 0.28f);
            }
            sortElements();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            currentElement++;
            selector.position = new Vector2(selector.position.x, selector.position.y - 0.28f);
            if (currentElement > qElements)
            {
                currentElement = 1;
                selector.localPosition = new Vector2(selector.localPosition.x, 1.4f);
            }
            sortElements();
        }
    }

    /// <summary>
    /// Draws qElem distinct names into labels elementText1 onward. It then picks n with
    /// Random.Range(2, qElem), which excludes qElem, and makes label n + 1 the reminder. With five
    /// entries the reminder lands on the third, fourth or fifth label, never the first two; with
    /// three it is always the third.
    /// </summary>
    void generateMenu(int qElem)
    {
        int n=0;
        int i = 1;
        for (int k = qElem; k > 0; k--)
        {
            n = Random.Range(0, textElements.Count);
            tempTextElements.Add(textElements[n]);
            tempPictureIndexs.Add(pictureIndexs[n]);
            GameObject.Find("elementText" + i).GetComponent<Text>().text = textElements[n];
            i++;
            textElements.RemoveAt(n);
            pictureIndexs.RemoveAt(n);
        }
        n = Random.Range(2, qElem);
        if (n > 8)
        {
            n = 8;
        }
        GameObject.Find("elementText" + (n + 1)).GetComponent<Text>().text = "reminder.txt";
        tempPictureIndexs[n] = 3;
        sortElements();

    }
    /// <summary>
    /// Plays the file sound on every call, including the first call from Start. It resets labels 1
    /// to qElements to black, colors the selected label and shows the selected entry's picture.
    /// </summary>
    void sortElements()
    {
        GetComponent<AudioSource>().PlayOneShot(fileSetSound);
        for (int i = 1; i < qElements+1; i++)
        {
            GameObject.Find("elementText" + i).GetComponent<Text>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }
        GameObject.Find("elementText" + currentElement).GetComponent<Text>().color = new Color(255.0f, 255.0f, 255.0f, 1.0f);
        monitor_picture.sprite = monitorPictures[tempPictureIndexs[currentElement - 1]];
        // The reminder splits codeText into four digits, one per slot; codeText must parse as an
        // integer of at most four digits to keep each index within 0 to 9. int.Parse drops a
        // leading zero, so "0123" becomes 123, which still splits into 0, 1, 2 and 3.
        if (tempPictureIndexs[currentElement - 1] == 3)
        {
            // Example: 4578 gives thousands 4, hundreds 5, tens 7, units 8, each used as an index
            // into spriteNumbers.
            int n = int.Parse(codeText);
            int thousands = n / 1000;
            int hundreds = (n - thousands * 1000) / 100;
            int tens = (n - (thousands * 1000 + hundreds * 100)) / 10;
            int units = n - (thousands * 1000 + hundreds * 100 + tens * 10);
            code1.sprite = spriteNumbers[thousands];
            code2.sprite = spriteNumbers[hundreds];
            code3.sprite = spriteNumbers[tens];
            code4.sprite = spriteNumbers[units];
        }
        else
        {
            code1.sprite = spriteNumbers[10];
            code2.sprite = spriteNumbers[10];
            code3.sprite = spriteNumbers[10];
            code4.sprite = spriteNumbers[10];
        }
    }
    /// <summary>
    /// Replaces the shown code with the door's code; withoutTip, true by default, also destroys the
    /// computerTip object.
    /// </summary>
    public void addDoorCode(string doorName , bool withoutTip = true)
    {
        if (withoutTip)
        {
            Destroy(GameObject.Find("computerTip"));
        }
        codeText = GameObject.Find(doorName).GetComponent<DoorScript>().getDoorCode();
    }

    /// <summary>
    /// HasInput reports the left mouse button going down this frame, and GetInputPosition returns
    /// the mouse screen position; both feed the click handling in Update.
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
