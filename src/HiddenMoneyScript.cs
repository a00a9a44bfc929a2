using UnityEngine;

/// <summary>
/// Data only: money amount and a shadowed flag for a hidden pickup.
/// </summary>
public class HiddenMoneyScript : MonoBehaviour {

public int moneyAmount;
public bool shadowed;
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
