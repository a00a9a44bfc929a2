/*
 * Shows the three in-game gadget slots and their tip markers from GlobalGameSettings.gadgetSlots.
 * gadgetsSprites is indexed by gadget number, and index 0 is the blank image. Start looks up the
 * renderers and blanks the tips. For the france and russia seasons it then forces tutorial gadgets
 * into or out of the slots based on level progress. After that it redraws the slots and destroys
 * the slot 2 or slot 3 object when that slot's value is negative. showTips and hideTips swap the
 * tip image on whichever slots hold a given gadget number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngameGadgetTopScript : MonoBehaviour
{
	private SpriteRenderer gadgetSlot1;

	private SpriteRenderer gadgetSlot2;

	private SpriteRenderer gadgetSlot3;

	private SpriteRenderer tip1;

	private SpriteRenderer tip2;

	private SpriteRenderer tip3;

	public List<Sprite> gadgetsSprites = new List<Sprite>();

	public Sprite tipSprite;

	private void Start()
	{
		this.gadgetSlot1 = GameObject.Find("gadgetSlot1").GetComponent<SpriteRenderer>();
		this.gadgetSlot2 = GameObject.Find("gadgetSlot2").GetComponent<SpriteRenderer>();
		this.gadgetSlot3 = GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer>();
		this.tip1 = GameObject.Find("tip1").GetComponent<SpriteRenderer>();
		this.tip2 = GameObject.Find("tip2").GetComponent<SpriteRenderer>();
		this.tip3 = GameObject.Find("tip3").GetComponent<SpriteRenderer>();
		// Index 0 is the blank image, so gadgetsSprites needs that entry plus one for every gadget
		// number that can appear in a slot.
		this.tip1.sprite = this.gadgetsSprites[0];
		this.tip2.sprite = this.gadgetsSprites[0];
		this.tip3.sprite = this.gadgetsSprites[0];
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
		{
			this.insertGadgetFrance();
		}
		if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
		{
			this.insertGadgetRussia();
		}
		// The redraw runs after the season insert, so a gadget forced in there shows at once.
		this.refreshGadgetsSlots();
		// A negative slot value falls into refresh's blank branch first, and then the slot's
		// object is removed.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] < 0)
		{
			UnityEngine.Object.Destroy(GameObject.Find("gameGadgetSlot2"));
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] < 0)
		{
			UnityEngine.Object.Destroy(GameObject.Find("gameGadgetSlot3"));
		}
	}

	private void Update()
	{
	}

	public void refreshGadgetsSlots()
	{
		// The gadget number is used directly as the sprite index, so a slot value of 3 shows
		// gadgetsSprites[3].
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
		{
			this.gadgetSlot1.sprite = this.gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[0]];
		}
		else
		{
			// An empty slot also blanks its tip, while a filled slot keeps its current tip image.
			this.gadgetSlot1.sprite = this.gadgetsSprites[0];
			this.tip1.sprite = this.gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] > 0)
		{
			this.gadgetSlot2.sprite = this.gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[1]];
		}
		else
		{
			this.gadgetSlot2.sprite = this.gadgetsSprites[0];
			this.tip2.sprite = this.gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] > 0)
		{
			this.gadgetSlot3.sprite = this.gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[2]];
		}
		else
		{
			this.gadgetSlot3.sprite = this.gadgetsSprites[0];
			this.tip3.sprite = this.gadgetsSprites[0];
		}
	}

	public void showTips(int gadgetNumber)
	{
		// Each slot is checked on its own, so every slot holding gadgetNumber gets the tip.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == gadgetNumber)
		{
			this.tip1.sprite = this.tipSprite;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == gadgetNumber)
		{
			this.tip2.sprite = this.tipSprite;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == gadgetNumber)
		{
			this.tip3.sprite = this.tipSprite;
		}
	}

	public void hideTips(int gadgetNumber)
	{
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == gadgetNumber)
		{
			this.tip1.sprite = this.gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == gadgetNumber)
		{
			this.tip2.sprite = this.gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == gadgetNumber)
		{
			this.tip3.sprite = this.gadgetsSprites[0];
		}
	}

	private void setSlot(int gadgetNumber)
	{
		// Only slot 0 is written here. A gadget it replaces gets 1 in gadgets, and the new one
		// gets 0. Example: with slot 0 = 2, setSlot(4) sets gadgets[1] = 1, slot 0 = 4 and
		// gadgets[3] = 0. A negative slot 0 is left untouched.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 0)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets[gadgetNumber - 1] = 0;
		}
		else if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
		{
			int replacedGadget = GlobalGameSettings.SharedInstance.gadgetSlots[0];
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = 0;
			GlobalGameSettings.SharedInstance.gadgets[replacedGadget - 1] = 1;
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets[gadgetNumber - 1] = 0;
		}
	}

	private void removeSlot(int gadgetNumber)
	{
		// Only the first matching slot is cleared, checked in the order 0, 1, 2.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = 0;
		}
		else if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[1] = 0;
		}
		else if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[2] = 0;
		}
	}

	private void insertGadgetFrance()
	{
		// levels[3] belongs to level 4. While that value is below 2, gadget 2 is taken out of the
		// slots and its gadgets entry is set to 1. If the current level is 4, it is also put into
		// slot 0. Gadget 3 follows the same rule for level 7, and gadget 4 for level 11.
		if (GlobalGameSettings.SharedInstance.levels[3] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 4)
		{
			this.removeSlot(2);
			GlobalGameSettings.SharedInstance.gadgets[1] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] != 2)
			{
				GlobalGameSettings.SharedInstance.gadgets[1] = 1;
				this.setSlot(2);
			}
		}
		else if (GlobalGameSettings.SharedInstance.levels[3] < 2)
		{
			this.removeSlot(2);
			GlobalGameSettings.SharedInstance.gadgets[1] = 1;
		}
		if (GlobalGameSettings.SharedInstance.levels[6] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 7)
		{
			this.removeSlot(3);
			GlobalGameSettings.SharedInstance.gadgets[2] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] != 3)
			{
				GlobalGameSettings.SharedInstance.gadgets[2] = 1;
				this.setSlot(3);
			}
		}
		else if (GlobalGameSettings.SharedInstance.levels[6] < 2)
		{
			this.removeSlot(3);
			GlobalGameSettings.SharedInstance.gadgets[2] = 1;
		}
		if (GlobalGameSettings.SharedInstance.levels[10] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 11)
		{
			this.removeSlot(4);
			GlobalGameSettings.SharedInstance.gadgets[3] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] != 4)
			{
				GlobalGameSettings.SharedInstance.gadgets[3] = 1;
				this.setSlot(4);
			}
		}
		else if (GlobalGameSettings.SharedInstance.levels[10] < 2)
		{
			this.removeSlot(4);
			GlobalGameSettings.SharedInstance.gadgets[3] = 1;
		}
	}

	private void insertGadgetRussia()
	{
		// Same pattern for Russia: gadget 5 is tied to level 4 and gadget 6 to level 10.
		if (GlobalGameSettings.SharedInstance.levels[3] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 4)
		{
			this.removeSlot(5);
			GlobalGameSettings.SharedInstance.gadgets[4] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] != 5)
			{
				GlobalGameSettings.SharedInstance.gadgets[4] = 1;
				this.setSlot(5);
			}
		}
		else if (GlobalGameSettings.SharedInstance.levels[3] < 2)
		{
			this.removeSlot(5);
			GlobalGameSettings.SharedInstance.gadgets[4] = 1;
		}
		if (GlobalGameSettings.SharedInstance.levels[9] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 10)
		{
			this.removeSlot(6);
			GlobalGameSettings.SharedInstance.gadgets[5] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] != 6)
			{
				GlobalGameSettings.SharedInstance.gadgets[5] = 1;
				this.setSlot(6);
			}
		}
		else if (GlobalGameSettings.SharedInstance.levels[9] < 2)
		{
			this.removeSlot(6);
			GlobalGameSettings.SharedInstance.gadgets[5] = 1;
		}
	}
}
