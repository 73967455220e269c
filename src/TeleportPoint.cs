/*
 * Moves an entering player to one unit above destination and sets firstTime, which GameManager
 * polls.
 */
using UnityEngine;

public class TeleportPoint : MonoBehaviour {

    public Transform destination;
    public bool firstTime;

    void Start () {
        firstTime = false;
	}
	
    void OnTriggerEnter(Collider other) {

        if(other.tag == "Player") {

            firstTime = true;

            other.transform.position = destination.position + Vector3.up;


        }
         

    }

}
