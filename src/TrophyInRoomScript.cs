/*
 * Rebuilds the trophy room from trophiesInStorage: it hides all thirteen "franceTropyNFull"
 * objects, reveals those whose number appears in the first twelve storage entries, fills the four
 * storage_slot sprites and lowers the shelf once more than two slots hold a trophy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TrophyInRoomScript : MonoBehaviour
{
    public List<Sprite> trophiesSprites = new List<Sprite> ();

    int trophyNum;
    int trophyCount;

    void Start()
    {
        trophyCount = 0;
        refreshTrophiesInStorage();
    }

    void Update()
    {
        
    }

    public void refreshTrophiesInStorage()
    {
		trophyCount = 0;

		for (int i = 1; i <= 13; i++)
		{
			GameObject.Find("franceTropy" + i + "Full").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0f);
		}

		for(int j = 1; j <= 13; j++)
        {
			for (int i = 0; i < 12; i++)
			{
				if (GlobalGameSettings.SharedInstance.trophiesInStorage[i] == j)
                {
					GameObject.Find("franceTropy" + j + "Full").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
				}
			}
		}

		for (int i = 0; i < 4; i++)
		{
			trophyNum = GlobalGameSettings.SharedInstance.trophiesInStorage[i];
			// The stored number indexes trophiesSprites directly; a value of 0 still sets sprite 0
			// but is not counted as a trophy.
			GameObject.Find ("storage_slot" + i).GetComponent<SpriteRenderer> ().sprite = trophiesSprites [trophyNum];

			if(trophyNum > 0)
			{
				trophyCount++;
			}
		}

		if(trophyCount > 2)
		{
			GameObject.Find ("shelf").transform.position = new Vector3 (0f, -0.56f, 0f);
		}
    }

}
