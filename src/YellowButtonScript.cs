/*
 * Untags this object and calls kickOff on the JRobotScript of its linked robot.
 */
using UnityEngine;

public class YellowButtonScript : MonoBehaviour
{
    public GameObject linked_robot;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void DeactivateRobot()
    {
        tag = "Untagged";
        linked_robot.GetComponent<JRobotScript>().kickOff();
    }
}
