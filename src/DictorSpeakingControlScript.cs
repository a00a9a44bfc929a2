/*
 * Animates a presenter by switching between a "stop" pause and a "speak" span, each lasting a
 * random time. Separately, an overall countdown spawns the TVScore resource and destroys the
 * object named TVBack.
 */
using UnityEngine;

public class DictorSpeakingControlScript : MonoBehaviour
{

    private Animator anim;

    private string currentStatus = "stop";

    private float speakTimer = 2.5f;
    private float delayTimer = 0.5f;

    /// <summary>
    /// Overall countdown of 7.5 seconds before the score screen appears.
    /// </summary>
    private float commonTimer = 7.5f;

    private GameObject tvBack;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        tvBack = GameObject.Find("TVBack");
    }

    // Update is called once per frame
    void Update()
    {
        commonTimer -= Time.deltaTime;
        if (commonTimer <= 0){
            // Spawned at a fixed world position, using this object's rotation.
            Instantiate(Resources.Load("TVScore"), new Vector3(-0.3f, 1.3f, 0), transform.rotation);
            Destroy(tvBack);
        }
        
        if (currentStatus == "stop")
        {
            delayTimer-=Time.deltaTime;
            if (delayTimer <= 0)
            {
                // Later pauses last a random 0.6–1.2 s, while the first one lasts 0.5 s.
                delayTimer = Random.Range(0.6f, 1.2f);
                anim.SetBool("startSpeak", true);
                anim.SetBool("speak", true);
                currentStatus = "speak";
            }
        }



        // This is a separate if rather than an else, so the frame that switches to "speak" also
        // starts draining speakTimer.
        if (currentStatus == "speak")
        {
            speakTimer-=Time.deltaTime;
            if (speakTimer <= 0)
            {
                // The next speaking span is a random 1.5–3 s, while the first one lasts 2.5 s.
                speakTimer = Random.Range(1.5f, 3f);
                anim.SetBool("speak", false);
                currentStatus = "stop";
            }
        }

    }

    /// <summary>
    /// Clears the startSpeak flag that Update sets, so it acts as a one-time start signal.
    /// </summary>
    private void startSpeak()
    {
        anim.SetBool("startSpeak", false);
    }
}
