/*
 * Sprite block whose sprite is chosen by index from block_sprites; an instance named markerAlpha
 * also fades out each frame and then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackerBlock : MonoBehaviour {

	private SpriteRenderer alpha;
	public List<Sprite> block_sprites = new List<Sprite>();
	private float deltaAlpha;
    
	void Start()
	{
		alpha = gameObject.GetComponent<SpriteRenderer>();
		deltaAlpha = 1f;
	}

	void Update()
	{
		if (this.name == "markerAlpha")
		{
			// From 1, at 0.03 per frame, alpha reaches zero after about 34 frames.
			deltaAlpha -= 0.03f;
			alpha.color = new Color(1,1,1,deltaAlpha);
			if (deltaAlpha <= 0)
			{
				Object.Destroy(gameObject);
			}
		}
	}


	public void setBlock(int i)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = block_sprites[i]; 
	}

}
