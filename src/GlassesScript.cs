/*
 * Each frame, the glasses sprite is shown and its animator runs only while BobHero's bobInShadow
 * is true. Otherwise the sprite is fully transparent and the animation is paused.
 */
using UnityEngine;

public class GlassesScript : MonoBehaviour
{
  private BobScript bob;
  private SpriteRenderer sprite;
  private Animator anim;

  // Use this for initialization
  void Start()
  {
    bob = GameObject.Find("BobHero").GetComponent<BobScript>();
    sprite = GetComponent<SpriteRenderer>();
    anim = GetComponent<Animator>();
  }

  // Update is called once per frame
  void Update()
  {
    if (bob.bobInShadow)
    {
      sprite.color = new Color(1, 1, 1, 1);
      anim.enabled = true;
    }
    else
    {
      sprite.color = new Color(1, 1, 1, 0);
      anim.enabled = false;
    }
  }
}
