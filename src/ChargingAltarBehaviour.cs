/*
 * Runs an altar mini-game: while the player is inside the trigger and life is below lifeSpan, the
 * tagged slider shows a value bouncing between minRange and maxRange. PlayerBehaviour raises life
 * with each charge it takes, until the altar turns red and stops opening the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargingAltarBehaviour : MonoBehaviour {

    private Slider miniGameSlider;
	public float maxRange;
	public float minRange;

	public float actualValue;

	public float incrementValue;

	public float timer;

	public float timeToMove;

	public bool reachedUpperLimit;

	public bool reachedLowerLimit;

    public int lifeSpan;
    public int life;

    void Awake () {

        GameObject sliderObject = GameObject.FindGameObjectWithTag("MiniGameSlider");

        if (sliderObject != null) {
            miniGameSlider = sliderObject.GetComponent<Slider>();

        }
        else {
            Debug.Log("Cannot find gameobject with tag 'MiniGameSlider'");
        }

	}

	/// <summary>
	/// Starting at the lower limit makes the value climb first.
	/// </summary>
	void Start () {
		reachedLowerLimit = true;
		reachedUpperLimit = false;
	}
	
	void Update () {
        
        if(life < lifeSpan){
            
            // The value only advances while the slider object is active.
            if(miniGameSlider.gameObject.activeSelf) {

                miniGameSlider.value = actualValue;

                GameOn();

            }
            
        } else {

            this.transform.GetComponent<Light>().color = Color.red;

        }

	}

	public void GameOn() {

		timer += Time.deltaTime;

		if (timer > timeToMove) {

			// Direction flips only once the value is at or past a limit; e.g. min 0, max 1, step
			// 0.4 starting at 0 gives 0.4, 0.8, 1.2, then 0.8.
			if (actualValue >= maxRange) {
				reachedUpperLimit = true;
				reachedLowerLimit = false;
			}

			if (actualValue <= minRange) {

				reachedLowerLimit = true;
				reachedUpperLimit = false;

			}

			if(reachedUpperLimit) {
				actualValue = actualValue - incrementValue; 
			}

			if (reachedLowerLimit) {
				actualValue = actualValue + incrementValue;
			}

			timer = 0;

		}

	}

    public void OnTriggerEnter(Collider other) {

        if(other.tag == "Player" && IsAlive()) {

            Debug.Log("ECCOMI");

            miniGameSlider.gameObject.SetActive(true);

        }

    }

    public void OnTriggerExit(Collider other) {

        if(other.tag == "Player") {

           miniGameSlider.gameObject.SetActive(false);

        }

    }

    public bool IsAlive() {

        if (life < lifeSpan) {
            return true;
        }

        return false;

    }

}
