/*
 * Drives a sprite button each frame. It first restyles shop and costume buttons from the money,
 * prices and ownership arrays in GlobalGameSettings. It then ray casts the mouse position through
 * the MainCamera to detect a press on the collider named like buttonName. A press plays the click
 * and shows the down sprite, and any release restores the up sprite. changeSprites selects the
 * put-on pair in place of the normal pair, and pressedOnButton stops restyling from replacing a
 * held button's down sprite.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

	private RaycastHit2D hit;
    private Vector3 inputPos;
	private Vector3 mousePos;

    private Camera guiCamera;

	public LayerMask layerMask;
	
	 public Sprite buttonLack;
	
	public Sprite buttonUpSprite;
	public Sprite buttonDownSprite;
	
	public GameObject buttonName;
	private SpriteRenderer buttonSprite;
	
	public Sprite buttonPutonUpSprite;
	public Sprite buttonPutonDownSprite;
	
	public Sprite buttonTakeoffUpSprite;
	public Sprite buttonTakeoffDownSprite;
	
	public bool changeSprites = false;
	public bool costumeButton = false;
	public int costumeNumber = 0;
	
	private Sprite tempButtonUp;
	private Sprite tempButtonDown;
	
	/// <summary>
	/// Colour multiplier for the grayed first-costume button: 0.5 halves each RGB channel and keeps
	/// alpha at 1.
	/// </summary>
	private float grayCoef = 0.5f;
	
	public bool notClickable = false;
	
	/// <summary>
	/// Set on a press over this button and cleared on any release. While it is true,
	/// changeCostumeButton and the unpressed path of changeSpritesManual leave the shown sprite
	/// alone.
	/// </summary>
	private bool pressedOnButton = false;
	
	// Use this for initialization
	void Start () 
	{
		buttonSprite = GetComponent<SpriteRenderer>();
        // Needs an active object named MainCamera with a Camera at Start, since GameObject.Find
        // only finds active objects.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		// Keeps the inspector's up and down pair so that changeCostumeButton can restore it after
		// swapping in buttonLack.
		tempButtonUp = buttonUpSprite;
		tempButtonDown = buttonDownSprite;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		
		// Shop buttons are recognized by object name and restyled every frame. If money minus
		// price is at least 0, the normal pair shows; otherwise changeSprites is set and the
		// put-on pair shows. For example, money 100 and price 120 give -20, so
		// changeSpritesManual(true) is called.
		if(name == "buySlot")
		{
			// With slot 1 empty the price is gadgetsPrice[0]; otherwise, with slot 2 empty, it is
			// gadgetSlotPrice. With both filled, the button keeps its last style.
			if(GlobalGameSettings.SharedInstance.gadgetSlots[1]==-1)
			{
				if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[0] >= 0)
				{
					changeSpritesManual(false);
				}else
				{
					changeSpritesManual(true);
				}
			}else if(GlobalGameSettings.SharedInstance.gadgetSlots[2]==-1)
			{
				if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetSlotPrice >= 0)
				{
					changeSpritesManual(false);
				}else
				{
					changeSpritesManual(true);
				}
			}
		}
		
		if(name == "buyGadget1")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[1] >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		if(name == "buyGadget2")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[2] >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		if(name == "buyGadget3")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[3] >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		if(name == "buyGadget4")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[4] >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		
		
		if(name == "buyTrophySlot2")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice2 >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		
		if(name == "buyTrophySlot3")
		{
			if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice3 >= 0)
			{
				changeSpritesManual(false);
			}else
			{
				changeSpritesManual(true);
			}
		}
		
		
		
		
		
		// costumeNumber is one-based here, so a costume button needs it to be at least 1 to index
		// franceCostumes and franceSeasonCostumePrice.
		if(costumeButton)
		{
			// A value of 0 in franceCostumes means the costume is not owned: the button shows the
			// buy pair, or buttonLack when the price exceeds totalMoney.
			if(GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber-1] == 0)
			{	
				buttonSprite.color = new Color(1f,1f,1f,1f);
				if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[costumeNumber-1] >= 0)
				{
					changeCostumeButton(false);//can buy
					
				}else
				{
					changeCostumeButton(true);//cant buy
				}
			}else
			{
				// For an owned costume, the button shows the take-off pair when it is the costume
				// getCostumeNumber reports as worn, and the put-on pair otherwise.
				changeSprites = false;
				if(costumeNumber-1 == GlobalGameSettings.SharedInstance.getCostumeNumber())
				{
					buttonUpSprite = buttonTakeoffUpSprite;
					buttonDownSprite = buttonTakeoffDownSprite;
				}else
				{
					buttonUpSprite = buttonPutonUpSprite;
					buttonDownSprite = buttonPutonDownSprite;
				}
				
				// Costume 1, when owned and worn, is drawn grayed, and its down sprite is set to
				// the take-off up sprite, so pressing shows no change.
				if(costumeNumber == 1 && GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber-1]==1 && GlobalGameSettings.SharedInstance.getCostumeNumber() == 0)
				{
					buttonSprite.color = new Color(grayCoef,grayCoef,grayCoef,1f);
					buttonDownSprite = buttonTakeoffUpSprite;
				}else
				{
					buttonSprite.color = new Color(1f,1f,1f,1f);
				}
			}
		}
		
        // The mouse position is turned into a world point at z 0. A zero-direction ray of length
        // 1.5 against layerMask then returns the collider under that point, if there is one.
        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, layerMask);

		if(!notClickable)
		{
			// Only the frame the left button goes down counts as a press, and only when the hit
			// collider's name equals buttonName's name.
			if ((HasInput()) && (hit.collider != null) && (hit.collider.name == buttonName.name))
			{	
				playClick();
				pressedOnButton = true;
				if(changeSprites)
				{
					buttonSprite.sprite = buttonPutonDownSprite;
				}else
				{
					buttonSprite.sprite = buttonDownSprite;
				}
			}
			
			// Release is checked wherever the pointer is, so letting go off the button still
			// restores the up sprite.
			if(InputReleased())
			{
				pressedOnButton = false;
				if(changeSprites)
				{
					buttonSprite.sprite = buttonPutonUpSprite;
				}else
				{
					buttonSprite.sprite = buttonUpSprite;
				}
			}	
		}	
	}
	
	public void playClick()
	{
		// Requires an AudioSource on this object and plays its assigned clip as a one-shot that
		// can overlap a sound already playing.
		GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
	}
	
	void changeCostumeButton(bool cb)
	{
		
		// A cb of true means the costume can't be bought, so both up and down show buttonLack.
		if(cb)
		{
			buttonUpSprite = buttonLack;
			buttonDownSprite = buttonLack;
		}else
		{
			buttonUpSprite = tempButtonUp;
			buttonDownSprite = tempButtonDown;
		}
		// A button held down keeps its down sprite until the release.
		if(!pressedOnButton)
		{
			buttonSprite.sprite = buttonUpSprite;
		}
	}
	
	/// <summary>
	/// cs is stored as changeSprites and picks the put-on pair over the normal pair. A pressed
	/// value of true shows that pair's down sprite instead of its up sprite.
	/// </summary>
	public void changeSpritesManual(bool cs, bool pressed = false)
	{
		changeSprites = cs;
		// A button held down keeps its down sprite until the release.
		if(!pressed && pressedOnButton)
		{
			return;
		}
		if(!pressed)
		{
			if(changeSprites)
			{
				buttonSprite.sprite = buttonPutonUpSprite;
			}else
			{
				buttonSprite.sprite = buttonUpSprite;
			}	
		}else
		{
			if(changeSprites)
			{
				buttonSprite.sprite = buttonPutonDownSprite;
			}else
			{
				buttonSprite.sprite = buttonDownSprite;
			}
		}
	}
	
	private bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}
	
	private bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}
	
	private Vector3 GetInputPosition()
    {
		return Input.mousePosition;
    }
}
