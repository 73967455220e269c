/*
 * Manages the player's energy. Holding LeftShift drains energy in steps every timeToDecrement
 * seconds, shows a fire trail and sets multiplierIsActive, which PlayerMovement reads to speed up.
 * Releasing LeftShift on a live charging altar adds energy scaled by the altar's slider value and
 * uses up one unit of its life. The slider mirrors actualEnergy every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerBehaviour : MonoBehaviour {

    public Slider energySlider;
    public Transform fireTrail;


    public float actualEnergy;
    public float minEnergy;
	public float maxEnergy;

	public float consumingEnergyAmount;

	public bool isUsingEnergy;

	public float timer;

	public float timeToDecrement;

    public bool multiplierIsActive;

    public bool onAltar;

    public bool tappingForEnergy;

    public bool checkTimer;

    public Transform ritual;

	void Start () {
        ritual = this.transform.Find("Ritual");

        fireTrail = this.transform.Find("WildFire");

		actualEnergy = maxEnergy;

		energySlider.minValue = minEnergy;
		energySlider.maxValue = maxEnergy;

        energySlider.value = actualEnergy;

        checkTimer = true;

        ritual.gameObject.SetActive(false);
    }
	
	void Update () {

        energySlider.value = actualEnergy;

        // On an altar, shift is used for charging, so draining runs only on the frame shift is
        // released, which clears isUsingEnergy and hides the trail.
        if (!onAltar || Input.GetKeyUp(KeyCode.LeftShift)) {
            UseEnergyForRunning();
        }

    }

    public void UseEnergyForRunning() {

		if (Input.GetKeyDown (KeyCode.LeftShift)) {
			isUsingEnergy = true;
		}

		if (Input.GetKeyUp (KeyCode.LeftShift)) {

			isUsingEnergy = false;

            fireTrail.gameObject.SetActive(false);
        }

		if (isUsingEnergy && actualEnergy > 0) {

			timer += Time.deltaTime;

			if (timer > timeToDecrement) {

				// Drains in steps, not per frame; e.g. timeToDecrement 0.1 and an amount of 2
				// drain about 20 per second while shift is held.
				actualEnergy = actualEnergy - consumingEnergyAmount;

				// The step that empties the energy also ends the speed boost.
				if (actualEnergy > 0) {

					multiplierIsActive = true;

                    fireTrail.gameObject.SetActive(true);

                }  else {

					multiplierIsActive = false;

					fireTrail.gameObject.SetActive(false);

				}

				timer = 0;
			}

		} else {
			multiplierIsActive = false;
		}

	}

    public void ChargingEnergy() {
    }

    public void OnTriggerStay(Collider other) {

        if (other.tag == "ChargingAltar") {

            ritual.gameObject.SetActive(true);

            if (other.GetComponent<ChargingAltarBehaviour>().IsAlive()) {

                onAltar = true;

                tappingForEnergy = false;

                // OnTriggerStay can run several times in one frame while GetKeyUp stays true for
                // that frame, so checkTimer stops one release from charging again for 0.01 s.
                if (Input.GetKeyUp(KeyCode.LeftShift)) {

                    if (checkTimer) {

                        StartCoroutine(CheckTime());

                        tappingForEnergy = true;

                    }

                }

                if (tappingForEnergy && actualEnergy < maxEnergy) {
                    
                    other.GetComponent<ChargingAltarBehaviour>().life++;

                    // Energy gained is the altar's slider value times 20, e.g. 0.5 gives 10, and
                    // the total is then capped at maxEnergy.
                    float moreEnergy = other.GetComponent<ChargingAltarBehaviour>().actualValue * 20;

                    actualEnergy = actualEnergy + moreEnergy;

                    Debug.Log(moreEnergy);

                    if (actualEnergy > maxEnergy) {
                        actualEnergy = maxEnergy;
                    }

                }

            }

        }

    }

    public void OnTriggerExit(Collider other) {

        if (other.tag == "ChargingAltar") {

            onAltar = false;

            tappingForEnergy = false;

            ritual.gameObject.SetActive(false);

        }

    }

    public IEnumerator CheckTime() {
        checkTimer = false;

        yield return new WaitForSeconds(0.01f);

        checkTimer = true;
    }

}
