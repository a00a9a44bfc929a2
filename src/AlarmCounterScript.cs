using UnityEngine;

/// <summary>
/// The alarm countdown display. It sits on "alarmTimerBack" for the detective and on the wires timer, and shows
/// what its caller counts down as "7:45" in the TextMesh on this object or a child: the whole seconds from
/// showSeconds and the caller's hundredths from showMSeconds. For the detective it also drives "alarmBar", the
/// line under the counter, through its x scale: ShowAlarmBar gives it its full length, setScaleSpeedDigits makes
/// it shrink to nothing over that many seconds, resetAlarmBar stops it at full length again and HideAlarmBar
/// takes it away at once. The wires never call the bar methods.
/// </summary>
public class AlarmCounterScript : MonoBehaviour {

	TextMesh timerText;
	string secondsText = "0";
	string mSecondsText = "00";

	Transform alarmBar;
	float barLength;
	float scaleSpeed;
	bool isScaling = false;

	void Start () {
		timerText = GetComponentInChildren<TextMesh>();
	}

	void Update () {
		if (isScaling) {
			float scaleX = alarmBar.localScale.x - scaleSpeed*Time.deltaTime;
			if (scaleX <= 0f) {
				scaleX = 0f;
				isScaling = false;
			}
			setBarScale(scaleX);
		}
	}

	public void showSeconds(int sec) {
		secondsText = "" + sec;
		timerText.text = secondsText + ":" + mSecondsText;
	}

	// Only the hundredths are shown from here; the seconds come from showSeconds (the wires pass 99 as sec).
	public void showMSeconds(int mlSec, int sec) {
		// The callers' hundredths fall below 0 late in each second; they show as 00 until the next second
		// starts again at 99.
		if (mlSec < 0) {
			mlSec = 0;
		}
		if (mlSec < 10) {
			mSecondsText = "0" + mlSec;
		} else {
			mSecondsText = "" + mlSec;
		}
		timerText.text = secondsText + ":" + mSecondsText;
	}

	public void ShowAlarmBar() {
		findAlarmBar();
		isScaling = false;
		setBarScale(barLength);
	}

	public void setScaleSpeedDigits(float seconds) {
		findAlarmBar();
		scaleSpeed = barLength/seconds;
		isScaling = true;
	}

	public void resetAlarmBar() {
		findAlarmBar();
		isScaling = false;
		setBarScale(barLength);
	}

	public void HideAlarmBar() {
		findAlarmBar();
		isScaling = false;
		setBarScale(0f);
		timerText.text = "";
	}

	// The bar is looked up on first use, so the wires timer, which has none, never needs one. Its scale in the
	// scene at that moment is its full length.
	void findAlarmBar() {
		if (alarmBar == null) {
			alarmBar = GameObject.Find("alarmBar").transform;
			barLength = alarmBar.localScale.x;
		}
	}

	void setBarScale(float scaleX) {
		alarmBar.localScale = new Vector3(scaleX, alarmBar.localScale.y, alarmBar.localScale.z);
	}
}
