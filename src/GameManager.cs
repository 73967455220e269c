/*
 * Counts down from timeLimit and shows the remaining seconds; while time remains, entered teleport
 * points reveal their keys and drive the animator and the ship, and at zero game over is flagged
 * and shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public TeleportPoint firstCheckPoint;
    public TeleportPoint secondCheckPoint;
    public TeleportPoint thirdCheckPoint;

    public GameObject key1;
    public GameObject key2;
    public GameObject key3;

    public Animator anim;

    public float timer;
    public float timeLimit;


    public Text time;

    public Text gameOver;

    public bool isGameOver;

    public GameObject ship;

    void Start () {
		isGameOver = false;
		timer = timeLimit;
	}
	
	void Update () {

		timer -= Time.deltaTime;

		if (timer > 0) {

			time.text = "" + timer;

			if (firstCheckPoint.firstTime) {
				key1.SetActive(true);
			}

			if (secondCheckPoint.firstTime) {
				key2.SetActive(true);
				anim.SetBool("Open", true);

			}

			if (thirdCheckPoint.firstTime) {
                
				key3.SetActive(true);

				anim.enabled = false;

                // A fixed 0.5 moves the ship halfway to the -93.2° tilt every frame, regardless of
                // frame time.
                ship.transform.rotation = Quaternion.Lerp(ship.transform.rotation, Quaternion.Euler(-93.2f, 0f, 0f), 0.5f);

            }
        }
        else {

            isGameOver = true;

            gameOver.gameObject.SetActive(true);

        } 

	}

}
