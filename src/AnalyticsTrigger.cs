/*
 * Sends a tutorial design event named after this object when BobHero enters its trigger, then
 * deactivates the object so the event fires once.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class AnalyticsTrigger : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "BobHero")
        {
            GameAnalytics.NewDesignEvent("Tutorial:" + gameObject.name);
            gameObject.SetActive(false);
        }
    }
}
