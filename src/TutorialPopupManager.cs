/*
 * Singleton that opens and closes tutorial popups by name and drives a pointer graphic whose alpha
 * is faded by DOTween tweens with the ids "PointerAlphaFadeIn" and "PointerAlphaFadeOut". Checking
 * and killing those ids before each fade keeps repeated show and hide calls from stacking. While
 * follow mode is on and the icon above Bob has a sprite, Update moves the pointer onto that icon
 * every frame.
 */
using UnityEngine;
using DG.Tweening;
using Spine;

public class TutorialPopupManager : MonoBehaviour
{
    public static TutorialPopupManager Instance;

    public Transform worldCanvas;
    public GameObject[] popups;
    public Transform pointerTransform;
    public Spine.Unity.SkeletonGraphic pointer;
    public SpriteRenderer bobIconAboveHead;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy is deferred to the end of the frame, so the design event below still fires
            // for a duplicate instance.
            Destroy(this.gameObject);
        }

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:StartTutorial");
    }

    internal void ClosePopup(string popupName)
    {
        GameObject popup = GetPopup(popupName);
        if (popup == null)
            return;

        popup.gameObject.SetActive(false);

    }

    internal void OpenPopup(string popupName)
    {
        GameObject popup = GetPopup(popupName);
        Debug.Log("Popup found  | " + popup);
        if (popup == null)
            return;

        popup.gameObject.SetActive(true);
    }

    private GameObject GetPopup(string popupName)
    {
        for (int i = 0; i < popups.Length; i++)
        {
            // Case-insensitive substring match in array order: "intro" matches both "IntroPopup"
            // and "IntroPopup2", and whichever is listed first wins.
            if (popups[i].name.ToLower().Contains(popupName.ToLower()))
            {
                return popups[i];
            }
        }
        return null;
    }

    float pointerAlpha;

    internal void ShowPointer()
    {

        // Returns while a fade-in is pending or the pointer is fully opaque, which lets Update
        // call this every frame without restarting the fade.
        if (DOTween.IsTweening("PointerAlphaFadeIn") == true || pointer.color.a == 1f)
            return;

        DOTween.Kill("PointerAlphaFadeOut");
        DOTween.Kill("PointerAlphaFadeIn");
        pointer.color = new Color(1, 1, 1, 0);
        if (pointer.color.a == 1f)
            return;

        pointerAlpha = 0f;
        // Fades alpha from 0 to 1 over 0.2 seconds after a 3-second delay, writing the pointer
        // colour on each tween update.
        DOTween.To(() => pointerAlpha, f => pointerAlpha = f, 1f, 0.2f).SetId<Tweener>("PointerAlphaFadeIn").OnUpdate(() =>
        {
            pointer.color = new Color(1, 1, 1, pointerAlpha);
        }).SetDelay(3f);
    }




    internal void SetPointerPosition(Vector2 position)
    {
        pointerTransform.position = position;
    }

    internal void PointersFollowBob(bool follow)
    {
        followIcon = follow;

        DOTween.Kill("PointerAlphaFadeOut");
        DOTween.Kill("PointerAlphaFadeIn");
        if (followIcon == true && bobIconAboveHead.sprite != null)
            ShowPointer();
        else
            HidePointer();
    }

    internal void HidePointer(bool instant = false)
    {
        DOTween.Kill("PointerAlphaFadeIn");

        // Returns if already fading out or fully transparent; otherwise fades from the current
        // alpha to 0 over 0.2 seconds, or 0 seconds when instant.
        if (DOTween.IsTweening("PointerAlphaFadeOut") == true || pointer.color.a == 0f)
            return;
        DOTween.Kill("PointerAlphaFadeOut");

        pointerAlpha = pointer.color.a;
        float timer = 0.2f;
        if (instant)
            timer = 0f;
        DOTween.To(() => pointerAlpha, f => pointerAlpha = f, 0f, timer).SetId<Tweener>("PointerAlphaFadeOut").OnUpdate(() =>
        {
            pointer.color = new Color(1, 1, 1, pointerAlpha);
        });
    }

    bool followIcon = false;
    private void Update()
    {
        if (followIcon == true && bobIconAboveHead.sprite != null)
        {
            SetPointerPosition(bobIconAboveHead.transform.position);
            ShowPointer();

            pointerTransform.position = bobIconAboveHead.transform.position;
        }

    }
}
