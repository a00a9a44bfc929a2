/*
 * Animates a card sprite on fixed physics steps: it grows and rises for about ten steps, grows in
 * place for about ten more, then slides in a straight line to the fixed point (1.58, 3.57) and
 * snaps there at scale 1. status moves "up", "delay", "none", "installed"; deltaColor is only a
 * step counter falling by 0.1 from 1.
 */
using UnityEngine;

public class FlyCardScript : MonoBehaviour 
{
	SpriteRenderer moneyColor;
	float deltaColor = 1f;
	float showSpeed = 0.02f;
	float deltaX = 0.2f, deltaY = 0.2f;
	string status = "up";
	Vector3 endPoint;
	float distanceX,distanceY;
	// Use this for initialization
	void Start () 
	{
		moneyColor = GetComponent<SpriteRenderer>();
		endPoint = new Vector3(1.58f, 3.57f, 0);
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(status == "up")
		{
			this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + showSpeed, this.gameObject.transform.localScale.y + showSpeed, 1);
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.05f, this.transform.position.z);
			deltaColor -= 0.1f;
			// Direction is worked out from the position reached after rising, not the spawn point.
			if(deltaColor < 0)
			{
				deltaColor = 1;
				status = "delay";
				distanceX = Mathf.Abs(endPoint.x - this.transform.position.x);
				distanceY = Mathf.Abs(endPoint.y - this.transform.position.y);
				// Each step covers 1/40 of the distance, so the slide takes about 40 steps: a gap
				// of 2 gives 0.05 per step.
				deltaX = distanceX * 0.025f;
				deltaY = distanceY * 0.025f;
				if(endPoint.x < this.transform.position.x)
				{
					deltaX *= -1;
				}
				if(endPoint.y < this.transform.position.y)
				{
					deltaY *= -1;
				}
			}
		}
		else if(status == "delay")
		{
			this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + showSpeed, this.gameObject.transform.localScale.y + showSpeed, 1);
			deltaColor -=0.1f;
			if(deltaColor < 0)
			{
				deltaColor = 1;
				status = "none";
			}
		}
		else if(status != "installed")
		{
			this.transform.position = new Vector3(this.transform.position.x + deltaX, this.transform.position.y + deltaY, this.transform.position.z);
			// Within 0.01 on both axes the card snaps to the end point and stops moving.
			if( Mathf.Abs(this.transform.position.x - endPoint.x) < 0.01f && 
				Mathf.Abs(this.transform.position.y - endPoint.y) < 0.01f)
			{
				this.gameObject.transform.localScale = new Vector3(1,1,1);
				this.transform.position = endPoint;
				status = "installed";
			}
		}
	}
}
