/*
 * Mouse-driven orbit camera: each frame the mouse adds to yaw and to a clamped pitch, the rotation
 * eases toward them, and the position eases toward the player plus a fixed world offset.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public GameObject player;

    private float pitch;
    private float yaw;

    public bool invertedY;
    public float limitY;

    public float horizontalSpeed;
    public float verticalSpeed;

    public Vector3 offset;

    public float rotation_smooth = 4;

    void Update() {
		Move ();
	}

	public void Move() {

		float _h = Input.GetAxis ("Mouse X");
		float _p = Input.GetAxis ("Mouse Y");

		if (invertedY) {
			_p = -_p;
		}

		yaw += (_h * horizontalSpeed);
		pitch += (_p * verticalSpeed);
		// Keeps pitch within ±limitY degrees so the view cannot flip over.
		pitch = Mathf.Clamp (pitch, -limitY, limitY);

		Quaternion _rotation = Quaternion.Euler (pitch, yaw, 0);
		// Smoothing by deltaTime eases toward the target rotation; a higher rotation_smooth snaps
		// faster.
		transform.rotation = Quaternion.Lerp (transform.rotation, _rotation, Time.deltaTime * rotation_smooth);

		// Follow speed is fixed at 12, independent of rotation_smooth.
		transform.position = Vector3.Lerp (transform.position, player.transform.position + offset, Time.deltaTime * 12);

	}

}
