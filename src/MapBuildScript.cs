/*
 * Reveals the map building for levelNumber once the level before it has progress, driven by a
 * string state machine in buildStatus. Start reads GlobalGameSettings: with no progress the
 * building stays "close"; on the first visit after progress it records firstOpenLevel, plays a
 * sound and enters "startRemoveFences3" or "startRemoveFences2"; on later visits it deletes the
 * fences and shows the level number at once. Each Update step starts a coroutine for the front and
 * one for the back fence. Each coroutine, on finishing, lowers fencesKol and writes the next
 * "startRemoveFences" state, which a later Update picks up until "open".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MapBuildScript : MonoBehaviour
{

    public string buildStatus = "close";

    float openSpeed = 0.5f;

    /// <summary>
    /// Number of fence pairs (a third pair is looked up only above 2); during the reveal it is
    /// reused as the countdown that names the next state, so qFences keeps the original count.
    /// </summary>
    public int fencesKol = 0;

    /// <summary>
    /// Must be at least 1, since levels[levelNumber - 1] and firstOpenLevel[levelNumber - 1] are
    /// read.
    /// </summary>
    public int levelNumber = 0;

    Transform frontFence1;
    Transform frontFence2;
    Transform frontFence3;

    Transform backFence1;
    Transform backFence2;
    Transform backFence3;

    int qFences = 0;

    public AudioClip house_unhide;

    // Use this for initialization
    void Start()
    {

        if (levelNumber == 1) {
            // Pulses the building when level 1 is untouched but level 0 has progress: it grows to
            // 1.1 over 0.5 s, then loops between 1 and 1.1 each second forever.
            if (GlobalGameSettings.SharedInstance.levels[1] == 0 && GlobalGameSettings.SharedInstance.levels[0] > 0) {
                transform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {

                    transform.DOScale(1f, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

                });
            }
        }

        qFences = fencesKol;

        frontFence1 = GameObject.Find("level" + levelNumber + "FenceFront1").transform;
        frontFence2 = GameObject.Find("level" + levelNumber + "FenceFront2").transform;
        backFence1 = GameObject.Find("level" + levelNumber + "FenceBack1").transform;
        backFence2 = GameObject.Find("level" + levelNumber + "FenceBack2").transform;

        if (fencesKol > 2) {
            frontFence3 = GameObject.Find("level" + levelNumber + "FenceFront3").transform;
            backFence3 = GameObject.Find("level" + levelNumber + "FenceBack3").transform;
        }

        // The level number is lowered 20 units until the building opens, when it returns to the
        // origin.
        GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0, -20f, 0);
        if (GlobalGameSettings.SharedInstance.levels[levelNumber - 1] > 0) {
            
            // The flag is set and saved before the animation, so the reveal plays only on the
            // first visit; a season other than the three named ones is not saved.
            if (GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1] == 0) {
                GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1] = 1;

                if (GlobalGameSettings.SharedInstance.currentGameSeason == "france") {
                    GlobalGameSettings.SharedInstance.saveParam("bob4_firstOpenLevel" + levelNumber, GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1]);
                }

                if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia") {
                    GlobalGameSettings.SharedInstance.saveParam("bob4_ru_firstOpenLevel" + levelNumber, GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1]);
                }

                if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan") {
                    GlobalGameSettings.SharedInstance.saveParam("bob4_jp_firstOpenLevel" + levelNumber, GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1]);
                }
            
                if (fencesKol == 3) {
                    buildStatus = "startRemoveFences3";
                    GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(house_unhide);
                } else {
                    buildStatus = "startRemoveFences2";
                    GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(house_unhide);
                }
                
            } else {
                buildStatus = "open";
                Destroy(frontFence1.gameObject);
                Destroy(frontFence2.gameObject);
                Destroy(backFence1.gameObject);
                Destroy(backFence2.gameObject);

                if (qFences > 2) {
                    Destroy(frontFence3.gameObject);
                    Destroy(backFence3.gameObject); 
                }

                GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0, 0, 0);
            }
            
        } else {
            buildStatus = "close";
        }


    }

    // Update is called once per frame
    void Update()
    {

        if (buildStatus == "startRemoveFences3") {
            // Trace with 3 pairs: the state becomes "removeFence3" and fencesKol 4; the two
            // coroutines each subtract one, ending at 2 with "startRemoveFences2". That step sets
            // 3 and ends at 1; the last step ends at -1, which opens the building. With 2 pairs
            // fencesKol goes 3, 1, -1.
            buildStatus = "removeFence" + fencesKol;
            fencesKol = 4;
            StartCoroutine(MoveElementByY(frontFence3, 0.44f, openSpeed, 0f));
            StartCoroutine(MoveElementByY(backFence3, 0.44f, openSpeed, 0f));
        }

        if (buildStatus == "startRemoveFences2") {
            buildStatus = "removeFence" + fencesKol;

            if (qFences > 2) {
                Destroy(frontFence3.gameObject);
                Destroy(backFence3.gameObject); 
            }

            // Set one above the next target because both coroutines of this pair subtract one.
            fencesKol = 3;

            StartCoroutine(MoveElementByY(frontFence2, 0.44f, openSpeed, 0f));
            StartCoroutine(MoveElementByY(backFence2, 0.44f, openSpeed, 0f));
        }

        if (buildStatus == "startRemoveFences1") {
            buildStatus = "removeLastFence";
            Destroy(frontFence2.gameObject);
            Destroy(backFence2.gameObject);
            StartCoroutine(RemoveLastFence(frontFence1, 0.44f, openSpeed, 0f));
            StartCoroutine(RemoveLastFence(backFence1, 0.44f, openSpeed, 0f));
        }

        if (buildStatus == "startRemoveFences-1") {
            buildStatus = "open";
            Destroy(frontFence1.gameObject);
            Destroy(backFence1.gameObject); 
            GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0, 0, 0);
        }

        


    }

    IEnumerator MoveElementByY(Transform element, float moveAmmount, float time, float delay) {

        yield return new WaitForSeconds(delay); 


        float i = 0;

        // With time 0.5 the rate is 2, so i reaches 1 after 0.5 s, about 30 frames at 60 fps; Lerp
        // clamps any overshoot of i past 1.
        float rate = 1.0f / time;

        Vector3 startPos = element.localPosition;
        Vector3 endPos = startPos;

        // Index 1 is y, so the element slides down by moveAmmount.
        endPos[1] -= moveAmmount;

        while (i < 1.0) {
            i += Time.deltaTime * rate;

            element.localPosition = Vector3.Lerp(startPos, endPos, i);
            // Alpha drops 0.015 per frame, not per second; about 30 frames lower it by about 0.45.
            element.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<SpriteRenderer>().color.a - 0.015f);

            yield return 0;
        }

        // Runs once per coroutine, so a front-and-back pair lowers fencesKol by two in total.
        fencesKol -= 1;

        buildStatus = "startRemoveFences" + fencesKol;
    }

    IEnumerator RemoveLastFence(Transform element, float moveAmmount, float time, float delay) {

        yield return new WaitForSeconds(delay); 


        float i = 0;

        float rate = 1.0f / time;
        Vector3 startPos = element.localPosition;
        Vector3 endPos = startPos;

        endPos[1] -= moveAmmount;

        while (i < 1.0) {
            i += Time.deltaTime * rate;

            // This last pair only fades, at 0.025 per frame or about 0.75 over 30 frames, and
            // stays in place until Update destroys it in the "startRemoveFences-1" step.
            element.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<SpriteRenderer>().color.a - 0.025f);

            yield return 0;
        }


        fencesKol -= 1;

        buildStatus = "startRemoveFences" + fencesKol;
    }
}
