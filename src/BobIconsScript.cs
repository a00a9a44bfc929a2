using UnityEngine;
using System.Collections.Generic;

public class BobIconsScript : MonoBehaviour {

	public List<Sprite> icons = new List<Sprite>();
	
	SpriteRenderer iconSprite;
	
	// Use this for initialization
	void Start () {
		iconSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// iconNumber must be a valid index into icons.
	/// </summary>
	public void showIcon(int iconNumber){
		iconSprite.sprite = icons[iconNumber];
	}
	
		/// <summary>
		/// Slot 0 serves as the hidden state, so icons must not be empty.
		/// </summary>
		public void hideIcon(){
			
			iconSprite.sprite = icons[0];
		
	}
	
	
}
