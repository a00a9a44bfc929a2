/*
 * Drives the costume room. Start reads unlock state from GlobalGameSettings.SharedInstance, swaps
 * placeholder sprites into costumes for bonus costumes not yet opened, and shows the worn costume.
 * About 0.1 s later Update calls ShowNewCostumeWindow. That method raises the new-costume window
 * for each milestone not yet announced and marks it in the shared arrays. It then sorts the
 * costumes and redraws the slots through RefreshCostumesList.
 */
using System.Collections.Generic;
using UnityEngine;
using Beebyte.Obfuscator;

public class CostumeManagerScriptJapan : MonoBehaviour
{
    /// <summary>
    /// Sprite list indexed by costume slot; Start may overwrite slots 11 to 21, so it needs at
    /// least 22 entries.
    /// </summary>
    public List<Sprite> costumes = new List<Sprite>();
    public List<Sprite> costumesNoBonusFrance = new List<Sprite>();
    /// <summary>
    /// Copied from index 0 into the tail of costumes when the second bonus is closed: 7 entries if
    /// the first is also closed, else 6.
    /// </summary>
    public List<Sprite> costumesNoBonusRussia = new List<Sprite>();

    /// <summary>
    /// Seconds before Update calls ShowNewCostumeWindow; it is never reset, so the call happens
    /// once.
    /// </summary>
    private float timer = 0.1f;

    //Показывать ли при запуске окно нового костюма?
    private bool checkForNewCostumes;
    /// <summary>
    /// Sprite for empty slots, taken from the trophy shop's first trophy sprite.
    /// </summary>
    private Sprite noneSprite;

    /// <summary>
    /// Count of opened bonuses among bonusCostumes[0] and [1], from 0 to 2. It is added to every
    /// index ShowNewCostumeWindow reads, so with both open the beard costume comes from
    /// costumes[17].
    /// </summary>
    private int openBonusCount;

    // Use this for initialization
    void Start()
    {
        noneSprite = GameObject.Find("trophiesBack").GetComponent<TrophyShopScript>().trophiesSprites[0];

        // With levels[1] at zero, the window pass runs at once, then the window is parked at y -20
        // and the buttons are reset. This runs before the swaps below, with openBonusCount still
        // 0.
        if (GlobalGameSettings.SharedInstance.levels[1] == 0)
        {
            checkForNewCostumes = false;
            ShowNewCostumeWindow();
            GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0, -20f, 0f);
            GameObject.Find("MainButtons").transform.position = new Vector3(0,0,0);
        }

        if (GlobalGameSettings.SharedInstance.CheckAllLevelsThreeStars() && GlobalGameSettings.SharedInstance.bonusCostumes[2] == 0)
        {
            GlobalGameSettings.SharedInstance.OpenBonusCostume(2);
        }

        GlobalGameSettings.SharedInstance.SetRightCostumesArray();

        // If the first bonus is closed, slots 11 to 21 take the 11 no-bonus sprites in order;
        // otherwise openBonusCount grows.
        if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0)
        {
            for (int x = 11; x < 22; x++)
              costumes[x] = costumesNoBonusFrance[x - 11];
        }
        else
            openBonusCount++;

        if (GlobalGameSettings.SharedInstance.bonusCostumes[1] == 0)
        {
            // The second swap starts at slot 15, or at 16 when the first bonus is open. For
            // example, first open and second closed fills slots 16 to 21 from entries 0 to 5.
            int y = 15;
            if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0)
                y = 15;
            else
                y = 16;

            for (int x = y; x < 22; x++)
                costumes[x] = costumesNoBonusRussia[x - y];
        }
        else
            openBonusCount++;

        GetComponent<SpriteRenderer>().sprite = costumes[GlobalGameSettings.SharedInstance.getCostumeNumber()];

        // Arms the delayed call in Update, also after the early call above.
        checkForNewCostumes = true;
    }

    private void Update()
    {
        if (checkForNewCostumes)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                checkForNewCostumes = false;
                ShowNewCostumeWindow();
            }
        }
    }

    /// <summary>
    /// Takes a 1-based number: hangCostume(1) stores index 0 as worn, sets franceCostumes[0] to 1
    /// and shows costumes[0].
    /// </summary>
    public void hangCostume(int costumeNumber)
    {
        GlobalGameSettings.SharedInstance.setupBobCostume(costumeNumber - 1);
        GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] = 1;
        GetComponent<SpriteRenderer>().sprite = costumes[costumeNumber-1];
    }

    [SkipRename]
    private void ShowNewCostumeWindow()
    {

        //костюм бороды
        if (GlobalGameSettings.SharedInstance.levels[1] >= 1)
        {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[17] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[17] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                // Milestone sprites sit at 15 to 18 plus openBonusCount, so 17 to 20 with both
                // bonuses open.
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[15+openBonusCount];
            }
        }
        
        //Костюм 2
        if (GlobalGameSettings.SharedInstance.levels[5] >= 1) {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[18] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[18] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[16+openBonusCount];
            }
        }
        
        //Костюм 3
        if (GlobalGameSettings.SharedInstance.levels[8] >= 1) {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[19] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[19] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[17+openBonusCount];
            }
        }
        
        //Костюм 4
        if (GlobalGameSettings.SharedInstance.levels[11] >= 1) {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[20] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[20] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[18+openBonusCount];
            }
        }
        
        //Костюм бонусный
        if ((GlobalGameSettings.SharedInstance.bonusCostumes[2] > 0) && (GlobalGameSettings.SharedInstance.bonusCostumes[2] == 1))
        {
            Debug.Log("Bonus new!");
            GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

            GlobalGameSettings.SharedInstance.bonusCostumes[2] = 2;
            GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
            GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[19+openBonusCount];
        }

        // Sorting and redraw run on every call, whether or not a window was shown.
        GlobalGameSettings.SharedInstance.SortCostumes();
        RefreshCostumesList();
    }

    private void RefreshCostumesList()
    {
        GlobalGameSettings.SharedInstance.SetTotalCostumes();

        int costumeNumber = GlobalGameSettings.SharedInstance.totalCostumes;
        // Fills objects costume0 to costume21. The first totalCostumes slots show costumes[j] and
        // the rest show noneSprite, so with 5 only costume0 to costume4 are filled.
        for (int j = 0; j < 22; j++)
        {
            if (costumeNumber > 0)
            {
                GameObject.Find("costume" + j).GetComponent<SpriteRenderer>().sprite = costumes[j];
            }
            else
            {
                GameObject.Find("costume" + j).GetComponent<SpriteRenderer>().sprite = noneSprite;
            }
            costumeNumber--;
        }

        GameObject.Find("Menuelements").GetComponent<BobRoomInputManagerScript>().refreshCostumeLine();
    }
}
