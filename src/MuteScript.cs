/*
 * Keeps a mute flag, loaded from the muteAudio PlayerPrefs key and saved back on each toggle.
 * CheckMute applies it to the global listener volume and the button sprite, and runs again after
 * each scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteScript : MonoBehaviour {
	public Sprite soundOn;
	public Sprite soundOff;
	public Image mutebutton;
	bool mute;
	void Awake ()
	{
		if (PlayerPrefs.GetInt ("muteAudio", 0) == 0)
			mute = false;
		else
			mute = true;
		
		CheckMute ();
	}

	void OnLevelWasLoaded(int level) {

		CheckMute ();
	}
	
	void CheckMute ()
	{
		if (mute)
			AudioListener.volume = 0;
		else
			AudioListener.volume = 1;
		
		if (mute)
			mutebutton.sprite = soundOff;
		else
			mutebutton.sprite = soundOn;
	}
	
	public void MuteAudio ()
	{
		
		mute = !mute;
		if (mute) {
			PlayerPrefs.SetInt ("muteAudio", 1);

		} else {
			PlayerPrefs.SetInt ("muteAudio", 0);

		}
		
		CheckMute ();
	}
	
}
