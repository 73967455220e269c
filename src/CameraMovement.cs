using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public GameObject player;

    private float pivot_y_Rotation;
    private float pivot_x_Rotation;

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

		pivot_x_Rotation += (_h * horizontalSpeed);
		pivot_y_Rotation += (_p * verticalSpeed);
		// Only pitch is clamped; yaw accumulates without bound.
		pivot_y_Rotation = Mathf.Clamp (pivot_y_Rotation, -limitY, limitY);

		Quaternion _rotation = Quaternion.Euler (pivot_y_Rotation, pivot_x_Rotation, 0);
		// Smoothing by deltaTime eases toward the target rotation; a higher rotation_smooth snaps
		// faster.
		transform.rotation = Quaternion.Lerp (transform.rotation, _rotation, Time.deltaTime * rotation_smooth);

		transform.position = Vector3.Lerp (transform.position, player.transform.position + offset, Time.deltaTime * 12);

	}

}
