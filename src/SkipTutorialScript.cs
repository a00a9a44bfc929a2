/*
 * Handles the skip-tutorial button once: repeat clicks return early; otherwise OnTutorialSkipped
 * listeners run, an analytics event is logged and bob skips.
 */
using UnityEngine;

public class SkipTutorialScript : MonoBehaviour {
    public static System.Action OnTutorialSkipped;
    [SerializeField]
    private BobScript bob;
    private bool isPressed;
    public void OnButtonClicked()
    {
        if (isPressed)
        {
            return;
        }
        isPressed = true;

        OnTutorialSkipped();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:SkippedTutorial");

        bob.SkipTutorial();
    }
}
