/*
 * Once setAnim(true) is called, replays a Spine action animation at a random interval of 4 to 7
 * seconds and moves the object to a random local offset each time.
 */
using UnityEngine;
using Spine.Unity;

public class BlinkScript : MonoBehaviour {

	SkeletonAnimation anim;
	private float animTimer;
    private bool showAnim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<SkeletonAnimation>();
		animTimer = UnityEngine.Random.Range(4f,7f);
	}
	
	// Update is called once per frame
	void Update () {
		if(showAnim)
		{
			animTimer -= Time.deltaTime;
			if(animTimer <= 0)
			{	
				animTimer = UnityEngine.Random.Range(4f,7f);
				transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.4f,0.4f),UnityEngine.Random.Range(0.6f,1.2f),0);
				// Switching to idle first makes the assignment of action a change of name, so
				// action becomes the current animation again.
				anim.AnimationName = "idle";
				anim.AnimationName = "action";
			}	
		}
	}
	
	public void setAnim(bool animset)
    {
		showAnim = animset;
	}
}
