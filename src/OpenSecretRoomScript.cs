/*
 * Opens the secret-room building on the map once level progress allows it, animating its fences
 * away the first time and opening it at once after that. buildStatus is a small string state
 * machine: Update starts coroutines for one state, and each coroutine, when it ends, decrements
 * fencesKol and writes the next state for Update to pick up. The first opening is saved through
 * GlobalGameSettings, so later loads skip the animation.
 */
using UnityEngine;
using System.Collections;

public class OpenSecretRoomScript : MonoBehaviour {

    public string buildStatus="close";
    float openSpeed=0.5f;
    public int fencesKol;
    Transform frontFence1, frontFence2, backFence1, backFence2;
    int qFences;

    void Start() {
        qFences = fencesKol;
        frontFence1 = GameObject.Find("secretRoomFenceFront1").transform;
        frontFence2 = GameObject.Find("secretRoomFenceFront2").transform;
        backFence1 = GameObject.Find("secretRoomFenceBack1").transform;
        backFence2 = GameObject.Find("secretRoomFenceBack2").transform;
        // The room entry starts hidden at y -20 and is shown at y 0.6 only once the room is open.
        GameObject.Find("levelsSecretRoom").transform.localPosition = new Vector3(0f, -20f, 0f);
        // Progress on levels[1] unlocks the room; the flag is set and saved before the animation
        // starts, so it plays only once.
        if(GlobalGameSettings.SharedInstance.levels[1]>0) {
            if(GlobalGameSettings.SharedInstance.firstOpenSecretRoom==0) {
                GlobalGameSettings.SharedInstance.firstOpenSecretRoom=1;
                GlobalGameSettings.SharedInstance.saveParam("bob4_firstOpenSecretRoom", 1);
                buildStatus="startRemoveFences2";

            } else {
                buildStatus="open";
                Destroy(frontFence1.gameObject);
                Destroy(frontFence2.gameObject);
                Destroy(backFence1.gameObject);
                Destroy(backFence2.gameObject);
                GameObject.Find("levelsSecretRoom").transform.localPosition=new Vector3(0f, 0.6f, 0f);
            }
        } else {
            buildStatus="close";
        }
    }

	void Update () {
        if(buildStatus=="startRemoveFences2") {
            // The state name is built from fencesKol before it is set to 3, and 3 makes each
            // pair's two decrements land on known states. Both coroutines of a pair start together
            // with the same duration, so they end in the same frame and the later write wins: 3
            // becomes 2 and then 1, giving startRemoveFences1.
            buildStatus="removeFence"+fencesKol;
            fencesKol=3;
            StartCoroutine(MoveElementByY(frontFence2, 0.44f, openSpeed, 0f));
            StartCoroutine(MoveElementByY(backFence2, 0.44f, openSpeed, 0f));
        }
        if(buildStatus=="startRemoveFences1") {
            buildStatus="removeLastFence";
            Destroy(frontFence2.gameObject);
            Destroy(backFence2.gameObject);
            // The last pair runs RemoveLastFence and takes fencesKol from 1 through 0 to -1, so
            // Update next sees startRemoveFences-1 and finishes opening.
            StartCoroutine(RemoveLastFence(frontFence1, 0.44f, openSpeed, 0f));
            StartCoroutine(RemoveLastFence(backFence1, 0.44f, openSpeed, 0f));
        }
        if(buildStatus=="startRemoveFences-1") {
            buildStatus="open";
            Destroy(frontFence1.gameObject);
            Destroy(backFence1.gameObject);
            GameObject.Find("levelsSecretRoom").transform.localPosition=new Vector3(0f, 0.6f, 0f);
        }
	}

    /// <summary>
    /// Slides element down by moveAmmount over time seconds after delay, with i going from 0 to 1
    /// as the Lerp factor. Alpha falls by a fixed 0.015 per frame, so how faded the fence ends up
    /// depends on the frame count, not on the duration.
    /// </summary>
    private IEnumerator MoveElementByY(Transform element, float moveAmmount, float time, float delay) {
        yield return new WaitForSeconds(delay);
        float i = 0.0f;
        float rate = 1.0f/time;
        Vector3 startPos = element.localPosition;
        Vector3 endPos = startPos;
        endPos.y -= moveAmmount;
        while(i < 1.0f) {
            i += Time.deltaTime * rate;
            element.localPosition = Vector3.Lerp(startPos, endPos, i);
            element.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<SpriteRenderer>().color.a - 0.015f);
            yield return 0;
        }
        fencesKol--;
        buildStatus="startRemoveFences"+fencesKol;
    }

    /// <summary>
    /// Same timing as MoveElementByY, but it only fades, by 0.025 per frame, and leaves the
    /// position unchanged.
    /// </summary>
    private IEnumerator RemoveLastFence(Transform element, float moveAmmount, float time, float delay) {
        yield return new WaitForSeconds(delay);
        float i = 0.0f;
        float rate = 1.0f/time;
        Vector3 startPos = element.localPosition;
        Vector3 endPos = startPos;
        endPos.y -= moveAmmount;
        while(i < 1.0f) {
            i += Time.deltaTime * rate;
            element.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<SpriteRenderer>().color.a - 0.025f);
            yield return 0;
        }
        fencesKol--;
        buildStatus="startRemoveFences"+fencesKol;
    }
}
