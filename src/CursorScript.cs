using UnityEngine;

public class CursorScript : MonoBehaviour
{

    public string objectNearCursor;

    // Start is called before the first frame update
    void Start()
    {
        objectNearCursor = "none";
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Holds the name of whichever overlapping collider last reported a stay, so with several
    /// overlaps the value can switch between them.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        objectNearCursor = coll.gameObject.name;
    }

    /// <summary>
    /// Any exit resets to "none", even if another collider still overlaps until its next stay
    /// event.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll)
    {
        objectNearCursor = "none";
    }
}
