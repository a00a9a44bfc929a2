/*
 * Sets this object's SpriteRenderer to the trophy sprite for the current level, taken from the
 * list that matches the current season string, once at Start; seasons other than "france",
 * "russia" and "japan" leave the sprite unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class StolenTrophyTV : MonoBehaviour
{
    public List<Sprite> fr_trophiesSprites = new List<Sprite> ();
    public List<Sprite> ru_trophiesSprites = new List<Sprite> ();
    public List<Sprite> jp_trophiesSprites = new List<Sprite> ();

    void Start()
    {
        if(GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
            // Level numbers start at 1, so level 3 reads index 2; each list must hold an entry at
            // currentLevelNumber minus one.
            GetComponent<SpriteRenderer>().sprite = fr_trophiesSprites [(GlobalGameSettings.SharedInstance.currentLevelNumber-1)];
        }
        if(GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
            GetComponent<SpriteRenderer>().sprite = ru_trophiesSprites [(GlobalGameSettings.SharedInstance.currentLevelNumber-1)];
        }
        if(GlobalGameSettings.SharedInstance.currentGameSeason == "japan") {
            GetComponent<SpriteRenderer>().sprite = jp_trophiesSprites [(GlobalGameSettings.SharedInstance.currentLevelNumber-1)];
        }
    }

    void Update()
    {
        
    }
}
