/*
 * Displays the application's version string in the attached Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]public class GameVersion : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        GetComponent<Text>().text = Application.version;
    }

}
