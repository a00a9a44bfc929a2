/*
 * Pop-in scale animation started by startWellDone. The object grows past scale 2, shrinks below
 * 0.7, then grows past 1 and snaps to exactly 1 before stopping.
 */
using UnityEngine;

public class WellDoneScript : MonoBehaviour {

	/// <summary>
	/// While the status is wait, no branch in Update matches, so the scale stays untouched.
	/// </summary>
	private string currentStatus = "wait";
	private float showSpeed = 0.1f;
	private float deltaColor = 1f;


	// Use this for initialization
	void Start () {
		if (GlobalGameSettings.SharedInstance.hiResScreen)
		{
			// The doubled speed applies only to the first growth, because reaching scale 2 sets a
			// fixed speed of 0.05.
			showSpeed *= 2;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// The checks run one after another, so a phase change takes effect within the same frame.
		if (currentStatus == "up")
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);

			if (gameObject.transform.localScale.x > 2)
			{
				showSpeed = 0.05f;
				currentStatus = "down";
			}
		}

		if (currentStatus == "down")
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y - showSpeed, 1);

			if (gameObject.transform.localScale.x < 0.7f)
			{
				currentStatus = "upBack";
			}
		}

		if (currentStatus == "upBack")
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);

			if (gameObject.transform.localScale.x > 1)
			{
				currentStatus = "stop";
				gameObject.transform.localScale = new Vector3(1, 1, 1);
			}
		}

	}

	public void startWellDone () {
		currentStatus = "up";
	}
}
