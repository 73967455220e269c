/*
 * Sends any player entering this trigger back to its last checkpoint origin.
 */
using UnityEngine;

public class GoToCheckPoint : MonoBehaviour {

    void OnTriggerEnter(Collider other) {

        if(other.tag == "Player") {

            other.transform.position = other.GetComponent<PlayerMovement>().origin;

        }

    }

}
