/*
 * Drives the costume room for this season. Start reads unlock state from
 * GlobalGameSettings.SharedInstance, may replace the first 17 costume sprites with no-bonus
 * versions, and shows the worn costume. About 0.1 s later Update calls ShowNewCostumeWindow once.
 * That method announces each reached milestone or opened bonus a single time through flags in the
 * shared arrays. It then sorts the costumes and redraws 17 slots; hangCostume switches the worn
 * costume by 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;
using Beebyte.Obfuscator;

public class CostumeManagerScriptRussia : MonoBehaviour
{
    /// <summary>
    /// Sprite list indexed by slot; Start may overwrite slots 0 to 16, so it needs at least 17
    /// entries.
    /// </summary>
    public List<Sprite> costumes = new List<Sprite>();
    /// <summary>
    /// Replacement sprites for slots 0 to 16, used when the first bonus is closed in the russia
    /// season.
    /// </summary>
    public List<Sprite> costumesNoBonusFrance = new List<Sprite>();

    /// <summary>
    /// Delay in seconds before the single ShowNewCostumeWindow call from Update; it is never reset.
    /// </summary>
    private float timer = 0.1f;

    //Показывать ли при запуске окно нового костюма?
    private bool checkForNewCostumes;
    /// <summary>
    /// Sprite for empty slots, taken from the trophy shop's first trophy sprite.
    /// </summary>
    private Sprite noneSprite;

    /// <summary>
    /// Either 0 or 1, and added to every sprite index in ShowNewCostumeWindow, so the beard costume
    /// comes from costumes[11] or costumes[12].
    /// </summary>
    private int openBonusCount;

    // Use this for initialization
    void Start()
    {
        noneSprite = GameObject.Find("trophiesBack").GetComponent<TrophyShopScript>().trophiesSprites[0];

        // With levels[1] at zero, the window pass runs before the swap below, with openBonusCount
        // still 0. The window is then parked at y -20 and the buttons reset.
        if (GlobalGameSettings.SharedInstance.levels[1] == 0)
        {
            checkForNewCostumes = false;
            ShowNewCostumeWindow();
            GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0, -20f, 0f);
            GameObject.Find("MainButtons").transform.position = new Vector3(0, 0, 0);
        }

        // Here the three-star bonus is bonusCostumes[1]; opening it lets ShowNewCostumeWindow
        // announce it.
        if (GlobalGameSettings.SharedInstance.CheckAllLevelsThreeStars() && GlobalGameSettings.SharedInstance.bonusCostumes[1] == 0)
        {
            GlobalGameSettings.SharedInstance.OpenBonusCostume(1);
        }

        GlobalGameSettings.SharedInstance.SetRightCostumesArray();

        //Костюмы рашки
        if (GlobalGameSettings.SharedInstance.bonusCostumes[0] == 0 && GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
        {
            for (int x = 0; x < 17; x++)
                costumes[x] = costumesNoBonusFrance[x];
        }
        else
            openBonusCount = 1;

        // getCostumeNumber must give an index below the list length.
        GetComponent<SpriteRenderer>().sprite = costumes[GlobalGameSettings.SharedInstance.getCostumeNumber()];

        // Arms the delayed call in Update, also after the early call above.
        checkForNewCostumes = true;
    }

    private void Update()
    {
        if (checkForNewCostumes)
        {
            // The flag is cleared before the call, so it fires once.
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                checkForNewCostumes = false;
                ShowNewCostumeWindow();
            }
        }
    }

    /// <summary>
    /// Takes a 1-based number: hangCostume(3) stores index 2, sets franceCostumes[2] to 1 and shows
    /// costumes[2].
    /// </summary>
    public void hangCostume(int costumeNumber)
    {
        GlobalGameSettings.SharedInstance.setupBobCostume(costumeNumber - 1);
        GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] = 1;
        GetComponent<SpriteRenderer>().sprite = costumes[costumeNumber - 1];
    }

    [SkipRename]
    private void ShowNewCostumeWindow()
    {

        //костюм бороды
        if (GlobalGameSettings.SharedInstance.levels[1] >= 1)
        {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[12] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[12] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[11+openBonusCount];
            }
        }

        //Костюм 2
        if (GlobalGameSettings.SharedInstance.levels[5] >= 1)
        {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[13] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[13] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[12+openBonusCount];
            }
        }

        //Костюм 3
        if (GlobalGameSettings.SharedInstance.levels[8] >= 1)
        {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[14] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[14] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[13+openBonusCount];
            }
        }

        //Костюм 4
        if (GlobalGameSettings.SharedInstance.levels[11] >= 1)
        {
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[15] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

                GlobalGameSettings.SharedInstance.franceFirstCostumes[15] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[14+openBonusCount];
            }
        }

        //Костюм бонусный
        if ((GlobalGameSettings.SharedInstance.bonusCostumes[1] > 0) && (GlobalGameSettings.SharedInstance.bonusCostumes[1] == 1))
        {
            GameObject.Find("MainButtons").transform.position = new Vector3(0, -20f, 0f);

            GlobalGameSettings.SharedInstance.bonusCostumes[1] = 2;
            GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0f, 0f);
            GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[15+openBonusCount];
        }

        // Sorting and redraw run on every call, shown window or not.
        GlobalGameSettings.SharedInstance.SortCostumes();
        RefreshCostumesList();
    }

    private void RefreshCostumesList()
    {
        GlobalGameSettings.SharedInstance.SetTotalCostumes();

        // Slots costume0 to costume16 show costumes[j] while the count stays positive, then
        // noneSprite. With totalCostumes 3, only costume0 to costume2 are filled.
        int costumeNumber = GlobalGameSettings.SharedInstance.totalCostumes;
        for (int j = 0; j < 17; j++)  //франция 11 + (4/0) + россия 2 + (4/0)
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

        // Lets the input manager rebuild its costume line after the slots change.
        GameObject.Find("Menuelements").GetComponent<BobRoomInputManagerScript>().refreshCostumeLine();
    }
}
