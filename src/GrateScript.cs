using UnityEngine;

/// <summary>
/// A grate over a passage, one on each child of "Grates". closeGrate lowers it by grateHeight and openGrate
/// raises it back to where it started, both at moveSpeed units per second.
/// </summary>
public class GrateScript : MonoBehaviour {

	public float grateHeight = 0.7f;
	public float moveSpeed = 1.4f;
	Vector3 openPos;
	string grateStatus = "open";

	void Start () {
		openPos = transform.localPosition;
	}

	void Update () {
		if (grateStatus == "closing") {
			float posY = transform.localPosition.y - moveSpeed*Time.deltaTime;
			if (posY <= openPos.y - grateHeight) {
				posY = openPos.y - grateHeight;
				grateStatus = "closed";
			}
			transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
		}

		if (grateStatus == "opening") {
			float posY = transform.localPosition.y + moveSpeed*Time.deltaTime;
			if (posY >= openPos.y) {
				posY = openPos.y;
				grateStatus = "open";
			}
			transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
		}
	}

	public void closeGrate() {
		grateStatus = "closing";
	}

	public void openGrate() {
		grateStatus = "opening";
	}
}
