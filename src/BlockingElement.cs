/*
 * Knocks anything entering the trigger away with an impulse; when the player exits, its movement
 * is paused for timeBeforeStopFloating seconds, then restored with velocity zeroed.
 */
using UnityEngine;
using System.Collections;

public class BlockingElement : MonoBehaviour {

    public float timeBeforeStopFloating;
    public float explosionForce = 4;
    public float multiplier = 4;

    public void OnTriggerEnter(Collider other) {

        Rigidbody rb = other.GetComponent<Rigidbody>();

        // With the default values, force is 4*4=16, radius 10*4=40 and the upward modifier is 4.
        rb.AddExplosionForce(this.explosionForce * this.multiplier, this.transform.position, 10 * this.multiplier, 1 * this.multiplier, ForceMode.Impulse);

    }

    public void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            StartCoroutine(StopFloating(other));
        }
        
    }

    IEnumerator StopFloating(Collider other) {

        other.GetComponent<PlayerMovement>().movementIsActive = false;

        yield return new WaitForSeconds(timeBeforeStopFloating);

        other.GetComponent<PlayerMovement>().movementIsActive = true;

        other.GetComponent<Rigidbody>().velocity = Vector3.zero;

    }

}
