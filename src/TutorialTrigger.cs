/*
 * Trigger zone that reacts only to the object named "BobHero", opening or closing the tutorial
 * popup whose name contains this object's name prefix and showing, hiding or attaching the shared
 * pointer through TutorialPopupManager. Exit triggers close the popup and, unless keepActive is
 * set, disable themselves and linkedTrigger.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{

    public bool isExitTrigger = false; // when bobHero exits this trigger close the attached popup

    [Header("Pointer stuff")]
    public bool showHidePointer = false;
    public bool pointerFollowsBob = false;
    public Vector2 position;
    public GameObject linkedTrigger;
    public bool keepActive = false;

    public TutorialPopupManager popUpManager;
    private string popupName;
    void Start()
    {
        // The text before the first underscore is the popup key, so an object named "jump_exit"
        // looks up "jump".
        popupName = name.Split('_')[0];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "BobHero")
        {
            if (isExitTrigger == true && showHidePointer == true)
            {
                popUpManager.HidePointer();
            }
            else if (showHidePointer == true)
            {
                popUpManager.ShowPointer();
                popUpManager.SetPointerPosition(position);
            }

            if (pointerFollowsBob == true && isExitTrigger == false)
            {
                popUpManager.PointersFollowBob(true);
            }

            if (isExitTrigger == true)
            {
                popUpManager.ClosePopup(popupName);
                popUpManager.PointersFollowBob(false);
                if (!keepActive)
                {
                    this.gameObject.SetActive(false);
                    linkedTrigger.SetActive(false);
                }
            }

            else
            {
                popUpManager.OpenPopup(popupName);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a following trigger stops the pointer tracking Bob and fades it out.
        if (collision.gameObject.name == "BobHero" && pointerFollowsBob == true)
        {
            popUpManager.PointersFollowBob(false);
        }
    }

}
