/*
 * Places a single tip sprite at a fixed position for each tip index and fades it in the first time
 * that index is shown. ShowTip makes the sprite transparent, moves it and swaps its image, and
 * Update raises the alpha each frame while a fade is pending. Repeat showings of an index stay
 * transparent. On level 0, each call also reports the tip index as a tutorial event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TipsMachineScript : MonoBehaviour
{
	bool startVisible;

	Vector2[] tipsCoordinates = new Vector2[23];

	/// <summary>
	/// Nonzero marks an index that has already faded in.
	/// </summary>
	int[] tipsShowed = new int[23];

	public List<Sprite> spritesTips = new List<Sprite>();

	SpriteRenderer tipSprite;

	/// <summary>
	/// This amount is added to alpha each frame, so a fade takes 12 frames: 11 steps reach 0.99,
	/// and the 12th reaches 1.08 and ends the fade.
	/// </summary>
	float alphaSpeed = 0.09f;

	int lastTipNumber;

	void Start()
	{
		tipSprite = GetComponent<SpriteRenderer>();

		tipsCoordinates[0] = new Vector2(-2f, -1.46f);
		tipsCoordinates[1] = new Vector2(0.13f, -0.7f);
		tipsCoordinates[2] = new Vector2(4.55f, -1.22f);
		tipsCoordinates[3] = new Vector2(-1.03f, 0.28f);
		tipsCoordinates[4] = new Vector2(2.92f, -2.89f);
		tipsCoordinates[5] = new Vector2(-0.23f, -0.06f);
		tipsCoordinates[6] = new Vector2(-3.78f, -0.06f);
		tipsCoordinates[7] = new Vector2(-2.34f, 1.34f);
		tipsCoordinates[8] = new Vector2(0.27f, 1.17f);
		tipsCoordinates[9] = new Vector2(0.3f, -1.7f);
		tipsCoordinates[10] = new Vector2(1.29f, 2.3f);
		tipsCoordinates[11] = new Vector2(-0.6f, -0.24f);
		tipsCoordinates[12] = new Vector2(1.7f, 1.2f);
		tipsCoordinates[13] = new Vector2(2.4f, -1.6f);
		tipsCoordinates[14] = new Vector2(0, -0.26f);
		tipsCoordinates[15] = new Vector2(0.77f, -1.67f);
		tipsCoordinates[16] = new Vector2(2.47f, -0.3f);
		tipsCoordinates[17] = new Vector2(-2.7f, 1.2f);
		tipsCoordinates[18] = new Vector2(-2.7f, -3.05f);
		tipsCoordinates[19] = new Vector2(-0.87f, 1.16f);
		tipsCoordinates[20] = new Vector2(2.46f, -0.24f);
		tipsCoordinates[21] = new Vector2(-2.3f, -3.05f);
		tipsCoordinates[22] = new Vector2(1.9f, 2.6f);

		// Starting transparent keeps the tip hidden until ShowTip runs.
		tipSprite.color = new Color(1, 1, 1, 0);
	}

	void Update()
	{
		if (startVisible == true)
		{
			tipSprite.color = new Color(1, 1, 1, tipSprite.color.a + alphaSpeed);
			if (tipSprite.color.a >= 1)
			{
				startVisible = false;
			}
		}
	}
	
	public void ShowTip (int tipNumber)
	{
		tipSprite.color = new Color(1, 1, 1, 0);

		transform.position = tipsCoordinates[tipNumber];
		tipSprite.sprite = spritesTips[tipNumber];

		lastTipNumber = tipNumber;

		// Only the first showing of an index starts a fade; a repeat keeps the alpha of 0 set
		// above.
		if (tipsShowed[tipNumber] == 0)
		{
			tipsShowed[tipNumber] = 1;
			startVisible = true;
		}

		// Analytics dispatch

		if (GlobalGameSettings.SharedInstance.currentLevelNumber == 0)
		{
			// The event goes both to Unity Analytics and to a page-side JavaScript function, on
			// every call, repeats included.
			Analytics.CustomEvent("tutorial_phase_complete", new Dictionary<string, object>
			{ { "tutorial_phase", tipNumber } });

			Application.ExternalCall("gaCustomEvent", "tutorial_phase_complete", "tutorial_phase", "", tipNumber);
		}
	}

	public void HideTip ()
	{
		tipSprite.color = new Color(1, 1, 1, 0);
	}
}
