/*
 * Moves the player's rigidbody relative to the camera in FixedUpdate, with a jump and a respawn at
 * origin, which checkpoint triggers update. PlayerBehaviour's multiplierIsActive scales the speed,
 * and movementIsActive, which BlockingElement clears, suspends input.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    private Vector3 camForward;
    public Transform camTransform;
    private Vector3 move;

    private Rigidbody rb;

	public float rotationSpeed; 

	public float moveSpeed;

	public float jumpPower;

    public float moveSpeedMultiplier;

    public PlayerBehaviour playerBehaviour;

    public bool movementIsActive;

    public Vector3 origin;

    void Awake() {
        playerBehaviour = transform.GetComponent<PlayerBehaviour>();
    }

    void Start () {

        movementIsActive = true;

        rb = transform.GetComponent<Rigidbody>();

	}

    void FixedUpdate() {

        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        // Falling below y = -4 returns the player to the last checkpoint origin, even while
        // movement is disabled.
        if(transform.position.y < -4) {
            transform.position = origin;
        }

        if (movementIsActive) {

            Move(h, v);

            Jump();

        }

    }

	public void Move(float h, float v) {

	
		// Flattening the camera's forward onto the XZ plane stops looking up or down from slowing
		// or lifting the movement.
		camForward = Vector3.Scale (camTransform.forward, new Vector3 (1, 0, 1)).normalized;

		move = v * camForward + h * camTransform.right;


		if (move != Vector3.zero) {

			Quaternion targetRotation = Quaternion.LookRotation(move);
			rb.MoveRotation (Quaternion.Lerp (transform.rotation, targetRotation, Time.deltaTime * rotationSpeed));

		}

        if(playerBehaviour.multiplierIsActive) {

            // E.g. moveSpeed 0.1 with multiplier 2 moves 0.2 units per physics step at full input.
            rb.MovePosition(transform.position + move * (moveSpeed * moveSpeedMultiplier));

        } else {

            rb.MovePosition(transform.position + move * moveSpeed);

        }

		transform.rotation = camTransform.rotation;

	}

    public void Jump() {
        if (Input.GetButtonDown("Jump")) {

            rb.velocity = new Vector3(rb.velocity.x, jumpPower, rb.velocity.z);

        }
    }

    public void OnTriggerEnter(Collider other) {

        if(other.tag == "CheckPoint") {
            origin = other.transform.position + new Vector3(2f, 1f, 2f);

        }

    }

}
