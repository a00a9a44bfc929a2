/*
 * Slides a start or exit door sideways and pulses four arrow sprites around the exit. A start door
 * begins opening in Start, tells the hero startDoorOut once fully open, then closes 1.2 seconds
 * later. An exit door opens only when fOpenDoor is called, calls goToExit when open, and loads the
 * "LevelMap" scene when it finishes closing. doorStatus moves closed, opening, opened, closing,
 * closed; fOpenDoor acts only from "closed" and fCloseDoor only from "opened", so repeated calls
 * mid-motion are ignored. The arrows stay invisible until showArrows sets their alpha to 1.
 */
using UnityEngine;
using System.Collections;

public class ExitDoorScript : MonoBehaviour 
{
	Transform doorToSlide;
	public string doorType;
	bool openDoor = false;
	bool closeDoor = false;
	/// <summary>
	/// Total travel per open or close; at 0.02 per rendered frame that is about 35 frames, so door
	/// speed follows frame rate.
	/// </summary>
	float doorDelta = 0.7f;
	float doorSpeed = 0.02f;
	public string whereToSlide;
	string doorStatus = "closed";
	BobScript bob;
	float closeTimer;
	float closeStopTime = 1.2f;
	float arrowsStopTime = 0.3f;
	int arrowDir = 1;
	Transform arrow1,arrow2,arrow3,arrow4;
	float arrowsTimer;

	// Use this for initialization
	void Start () 
	{
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		if(doorType == "start")
		{
			doorToSlide = GameObject.Find("startDoor").transform; 
			fOpenDoor();
		}
		else
		{
			doorToSlide = GameObject.Find("endDoor").transform; 
		}
		closeTimer = closeStopTime;

		arrow1 = GameObject.Find("exitTarget1").transform;
		arrow2 = GameObject.Find("exitTarget2").transform;
		arrow3 = GameObject.Find("exitTarget3").transform;
		arrow4 = GameObject.Find("exitTarget4").transform;
		// First pulse moves the arrows outward diagonally; flipping arrowDir makes the next pulse
		// in Update reverse it, so each arrow swings between two points.
		StartCoroutine(MoveMapElementBy(arrow1, -0.1f, 0.1f, arrowsStopTime, 0));
		StartCoroutine(MoveMapElementBy(arrow2, -0.1f, -0.1f, arrowsStopTime, 0));
		StartCoroutine(MoveMapElementBy(arrow3, 0.1f, -0.1f, arrowsStopTime, 0));
		StartCoroutine(MoveMapElementBy(arrow4, 0.1f, 0.1f, arrowsStopTime, 0));
		arrowsTimer = arrowsStopTime;
		arrowDir *= -1;

		// Arrows start transparent; only showArrows reveals them.
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

	}

	void Update () 
	{
		//move arrows baby

		arrowsTimer -= Time.deltaTime;
		if(arrowsTimer <= 0)
		{
			arrowsTimer = arrowsStopTime;
			if(arrowDir > 0)
			{
				StartCoroutine(MoveMapElementBy(arrow1, -0.1f, 0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow2, -0.1f, -0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow3, 0.1f, -0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow4, 0.1f, 0.1f, arrowsStopTime, 0));
			}
			else
			{
				StartCoroutine(MoveMapElementBy(arrow1, 0.1f, -0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow2, 0.1f, 0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow3, -0.1f, 0.1f, arrowsStopTime, 0));
				StartCoroutine(MoveMapElementBy(arrow4, -0.1f, -0.1f, arrowsStopTime, 0));
			}
			arrowDir *= -1;
		}
	
		//Specific for start door
		if(doorStatus == "opened" && doorType == "start")
		{
			// Only the start door closes itself, 1.2 seconds after it is fully open.
			closeTimer -= Time.deltaTime;
			if(closeTimer <= 0)
			{
				closeTimer = closeStopTime;
				fCloseDoor();
			}
		}

		//Open door
		if(openDoor)
		{
			if(whereToSlide == "left")
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x - doorSpeed, doorToSlide.position.y);
			}
			else
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x + doorSpeed, doorToSlide.position.y);
			}
			doorDelta -= doorSpeed;
			if(doorDelta <= 0)
			{
				// Reset so the next close or open travels the full 0.7 again.
				doorDelta = 0.7f;
				openDoor = false;
				doorStatus = "opened";
				if(doorType == "start")
				{
					bob.startDoorOut();
				}
				if(doorType == "exit")
				{
					bob.goToExit();
				}
			}
		}
		if(closeDoor)
		{
			if(whereToSlide == "left")
			{
				// Closing moves opposite to opening, returning the door to its start.
				doorToSlide.position = new Vector2(doorToSlide.position.x + doorSpeed, doorToSlide.position.y);
			}
			else
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x - doorSpeed, doorToSlide.position.y);
			}
			doorDelta -= doorSpeed;
			if(doorDelta <= 0)
			{
				doorDelta = 0.7f;
				closeDoor = false;
				doorStatus = "closed";
				if(doorType == "exit")
				{
					// Only an exit door leaves the level, after its close finishes.
					Application.LoadLevel("LevelMap");
				}
			}
		}
	}

	public void fOpenDoor()
	{
		if(doorStatus == "closed")
		{
			doorStatus = "opening";
			// Clearing the other flag keeps open and close from moving the door in the same frame.
			closeDoor = false;
			openDoor = true;
			if(doorType == "exit")
			{
				//hide arrows
				arrow1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				arrow2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				arrow3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				arrow4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}
	public void fCloseDoor()
	{
		if(doorStatus == "opened")
		{
			doorStatus = "closing";
			openDoor = false;
			closeDoor = true;
		}
	}
	public void showArrows(){
		// Retags the object "endLevel" along with revealing the arrows.
		this.tag = "endLevel";
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
	}
	public void hideArrows(){
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
	}


	/// <summary>
	/// Waits delay seconds, then moves the element's local position by the offset over time
	/// seconds: rate 1/time, so for 0.3 it is about 3.33 and i reaches 1 after roughly 0.3 s;
	/// Vector3.Lerp clamps i, so the element lands exactly on endPos.
	/// </summary>
	private IEnumerator MoveMapElementBy(Transform element, float moveX, float moveY, float time, float delay)
	{
			yield return new WaitForSeconds(delay);
			float i = 0.0f;
			float rate = 1.0f / time;
			Vector3 startPos = element.localPosition;
			Vector3 endPos = startPos;
			endPos.x += moveX;
			endPos.y += moveY;
			while (i < 1.0)
			{
				i += Time.deltaTime * rate;
				element.localPosition = Vector3.Lerp(startPos, endPos, i);
				yield return 0;
			}
	}
}
