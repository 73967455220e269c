/*
 * Deactivates its own GameObject once time seconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class ShutDownAfterSeconds : MonoBehaviour {

    public float time;

    private float timer;

	void Start () {
        StartCoroutine(DeactiveAfterSeconds(time));
    }
	
    IEnumerator DeactiveAfterSeconds(float time) {

        yield return new WaitForSeconds(time);

        gameObject.SetActive(false);

    }
}
