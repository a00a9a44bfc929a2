/*
 * Animates a collected-money sprite in three phases, switched by a string status in FixedUpdate.
 * "up" grows and raises it, and "delay" keeps growing it. The last phase moves it toward the
 * FlyMoneyGUI object while it fades. When that phase ends, it adds money to the level total and
 * the MoneyCounter, then destroys itself. setMoney fixes the amount, with season, trophy and skin
 * bonuses, and must run before the flight ends.
 */
using UnityEngine;

public class FlyMoneyScript : MonoBehaviour
{

	private SpriteRenderer moneyColor;
	private float deltaColor = 1.0f;
	private float showSpeed = 0.02f;

	private Vector3 endPoint;
	private float deltaX = 0.2f;
	private float deltaY = 0.2f;
	private float distanceX, distanceY;
	private string status = "up";
	private int money;
	private MoneyCounterScript moneyText;

	// Use this for initialization
	void Start ()
	{
		moneyColor = GetComponent<SpriteRenderer> ();
		endPoint = GameObject.Find ("FlyMoneyGUI").transform.position;
		moneyText = GameObject.Find ("MoneyCounter").GetComponent<MoneyCounterScript> ();
	}

	void FixedUpdate ()
	{
		if (status == "up") {
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);
			transform.position = new Vector3 (transform.position.x, transform.position.y + 0.05f, transform.position.z);
			// deltaColor serves as a phase countdown: it starts at 1.0 and loses 0.1 per step, so
			// "up" and "delay" each last about ten to eleven fixed steps.
			deltaColor -= 0.1f;
			if (deltaColor < 0) {
				deltaColor = 1f;
				status = "delay";

				// The flight step is computed once, here, because the sprite does not move during
				// "delay". The final phase runs about 40 steps (1.0 / 0.025), so a per-step move
				// of 2.5% of the distance covers it; for example, a distance of 4 gives 0.1 per
				// step.
				distanceX = Mathf.Abs (endPoint.x - transform.position.x);
				distanceY = Mathf.Abs (endPoint.y - transform.position.y);

				deltaX = distanceX * 0.025f;
				deltaY = distanceY * 0.025f;

				// The distances are absolute, so the direction comes from the sign flips.
				if (endPoint.x < transform.position.x) {
					deltaX *= -1;
				}
				if (endPoint.y < transform.position.y) {
					deltaY *= -1;
				}
			}
		} else 	if (status == "delay") {
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);
			deltaColor -= 0.1f;
			if (deltaColor < 0) {
				deltaColor = 1f;
				status = "none";
			}
		} else {
			// RGB is forced to white, and alpha falls only 0.001 per step, about 0.04 over the
			// whole flight.
			moneyColor.color = new Color (1, 1, 1, moneyColor.color.a - 0.001f);
			deltaColor -= 0.025f;

			transform.position = new Vector3 (transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);

			if (deltaColor < 0) {
                // The reward is applied exactly once, at the end of the flight, just before the
                // object is destroyed.
                GlobalGameSettings.SharedInstance.levelMoney += money;
				moneyText.setScore (money);
				Destroy (gameObject);
			}
		}
	}

    public void setMoney(int amount, bool hide_shadowed)
    {
        // Every bonus is a fraction of the base amount and is not compounded. For example, amount
        // 10 in "japan" with trophies 4 and 10 and hide_shadowed gives 10 + 2 + 20 = 32.
        money = amount;
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france" &&
            GlobalGameSettings.SharedInstance.checkTrophyInSlots(12))
            money += Mathf.RoundToInt(amount * GlobalGameSettings.SharedInstance.goldBarCoef);
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia" &&
            GlobalGameSettings.SharedInstance.checkTrophyInSlots(11))
            money += Mathf.RoundToInt(amount * GlobalGameSettings.SharedInstance.moneyBagCoef);
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(4))
                money += Mathf.RoundToInt(amount * 0.2f);
            // hide_shadowed gates only the two "japan" shadow bonuses.
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(10) && hide_shadowed)
                money += Mathf.RoundToInt(amount * 2.0f);
            if (GlobalGameSettings.SharedInstance.skin15Ninja && hide_shadowed)
                money += Mathf.RoundToInt(amount * 3.0f);
        }
            
        if (GlobalGameSettings.SharedInstance.skin9LupenMoreMoney)
            money += Mathf.RoundToInt(amount * GlobalGameSettings.SharedInstance.moreMoneyCoef);
        
    }


	/// <summary>
	/// Builds the digits of levelMoney one place at a time. 1205 gives "1205", and 42 gives "0042".
	/// Values of 10000 or more put every leading digit into the thousands slot, so 12345 gives
	/// "12345".
	/// </summary>
	string ConvertMoneyToString ()
	{
        int levelMoney = GlobalGameSettings.SharedInstance.levelMoney;
		string res = "";
		int thousands, hundreds, tens, units;
		thousands = levelMoney / 1000;
		hundreds = (levelMoney - thousands * 1000) / 100;
		tens = (levelMoney - (thousands * 1000 + hundreds * 100)) / 10;
		units = (levelMoney - (thousands * 1000 + hundreds * 100 + tens * 10));
		if (thousands > 0) {
			res += thousands;
		} else {
			res += "0";
		}

		if (hundreds > 0) {
			res += hundreds;
		} else {
			res += "0";
		}
		if (tens > 0) {
			res += tens;
		} else {
			res += "0";
		}
		if (units > 0) {
			res += units;
		} else {
			res += "0";
		}
		return res; 
	}

}
