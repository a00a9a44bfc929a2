/*
 * Draws a level's earned stars on the map and plays the results-screen star reveal. On the
 * LevelMap, LevelMapRussia or LevelMapJapan scenes, Start fills in that level's map stars. On the
 * results screen, startShow finds the three Spine star animations, and Update then reveals one
 * star every starShowSpeed seconds, up to currentLevelStars. The status string holds the reveal
 * state: "wait" is idle, and "star1" to "star3" mark the next star to reveal. startShow must run
 * before status leaves "wait", because the animation fields are only assigned there.
 */
using UnityEngine;

public class GetStars : MonoBehaviour
{
	private string status = "wait";

	private float starShowSpeed = 0.3f;

	public Sprite starFull;

	public AudioClip star1;

	public AudioClip star2;

	public AudioClip star3;

	private float timer;

	public int levelNumber;

	private Spine.Unity.SkeletonAnimation star1Anim;

	private Spine.Unity.SkeletonAnimation star2Anim;

	private Spine.Unity.SkeletonAnimation star3Anim;

	private void Start()
	{
		// The timer starts at the full delay, so the first star appears 0.3 seconds after
		// startShow.
		this.timer = this.starShowSpeed;
		if (Application.loadedLevelName == "LevelMap" || Application.loadedLevelName == "LevelMapRussia" || Application.loadedLevelName == "LevelMapJapan")
		{
			// levelNumber is 1-based, so its entries sit at index levelNumber - 1, and stars are
			// drawn only when the levels entry is at least 1.
			if (GlobalGameSettings.SharedInstance.levels[this.levelNumber - 1] >= 1)
			{
				if (GlobalGameSettings.SharedInstance.levelsStars[this.levelNumber - 1] > 0)
				{
					// Each object name joins the star index and the level number, so for level 5
					// this is "mapStar15". A star count of 2 fills only the first two stars.
					GameObject.Find("mapStar1" + this.levelNumber).GetComponent<SpriteRenderer>().sprite = this.starFull;
				}
				if (GlobalGameSettings.SharedInstance.levelsStars[this.levelNumber - 1] > 1)
				{
					GameObject.Find("mapStar2" + this.levelNumber).GetComponent<SpriteRenderer>().sprite = this.starFull;
				}
				if (GlobalGameSettings.SharedInstance.levelsStars[this.levelNumber - 1] > 2)
				{
					GameObject.Find("mapStar3" + this.levelNumber).GetComponent<SpriteRenderer>().sprite = this.starFull;
				}
			}
		}
	}

	private void Update()
	{
		if (this.status == "star1")
		{
			this.timer -= Time.deltaTime;
			if (this.timer <= 0f)
			{
				this.timer = this.starShowSpeed;
				// With currentLevelStars = 2, the reveal goes star1, then star2, then "wait".
				if (GlobalGameSettings.SharedInstance.currentLevelStars > 1)
				{
					this.status = "star2";
				}
				else
				{
					this.status = "wait";
				}
				this.star1Anim.AnimationName = "action";
				base.GetComponent<AudioSource>().PlayOneShot(this.star1);
			}
		}
		// These checks are separate ifs, not else-ifs, so in the frame a star fires, the next
		// block already takes deltaTime off the freshly reset timer.
		if (this.status == "star2")
		{
			this.timer -= Time.deltaTime;
			if (this.timer <= 0f)
			{
				this.timer = this.starShowSpeed;
				if (GlobalGameSettings.SharedInstance.currentLevelStars > 2)
				{
					this.status = "star3";
				}
				else
				{
					this.status = "wait";
				}
				this.star2Anim.AnimationName = "action";
				base.GetComponent<AudioSource>().PlayOneShot(this.star2);
			}
		}
		if (this.status == "star3")
		{
			this.timer -= Time.deltaTime;
			if (this.timer <= 0f)
			{
				this.timer = this.starShowSpeed;
				this.status = "wait";
				this.star3Anim.AnimationName = "action";
				base.GetComponent<AudioSource>().PlayOneShot(this.star3);
			}
		}
	}

	public void startShow()
	{
		this.star1Anim = GameObject.Find("tvStar1").GetComponent<Spine.Unity.SkeletonAnimation>();
		this.star2Anim = GameObject.Find("tvStar2").GetComponent<Spine.Unity.SkeletonAnimation>();
		this.star3Anim = GameObject.Find("tvStar3").GetComponent<Spine.Unity.SkeletonAnimation>();
		// With zero stars, status stays "wait" and nothing plays.
		if (GlobalGameSettings.SharedInstance.currentLevelStars > 0)
		{
			this.status = "star1";
		}
	}
}
