/*
 * Shows one wire tile: setupBlock sets type num, picks sprite num - 1 and counts steps, while
 * resetBlock returns to type 9 with sprite 8 and zero steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class WireBlock : MonoBehaviour
{
	public List<Sprite> wires_sprites = new List<Sprite>();
	public int wireType = 9;
	public int stepCount;
	void Start ()
    {
		stepCount = 0;
        wireType = 9;
        
	}

	// Update is called once per frame
	void Update ()
    {
	
	}

	public void resetBlock ()
	{
		stepCount = 0;
        wireType = 9;
		GetComponent <SpriteRenderer> ().sprite = wires_sprites [8];
	}

	public void setupBlock (int num)
	{
        
        gameObject.GetComponent<SpriteRenderer>().sprite = wires_sprites[num - 1];
        wireType = num;
		stepCount++;
	}
}
