/*
 * Drifts this object around the MenuCameras root, bouncing vertically between minHeight and
 * maxHeight above it. Whenever it strays farther than maxDistance, it picks a new horizontal
 * heading toward a random point within 10 units of the root on X and Z.
 */
using UnityEngine;

public class MenuHomeCamera : MonoBehaviour {
	public float minHeight;
	public float verticalSpeed = 0.05f;
	public float horizontalSpeed = 0.05f;
	public float maxHeight = 10f;
	public float maxDistance = 35f;

	private Transform trans;
	private Transform cameraToolParent;
	public Vector3 currentDirection;
	private bool inTransition;
	private float tempVerticalSpeed;

	void Start () {
		trans = transform;
		cameraToolParent = MenuCameras.Instance.transform;
		tempVerticalSpeed = verticalSpeed;
	}
	
	void Update () {
		if (trans.position.y >= cameraToolParent.position.y + maxHeight) {
			if (!inTransition) {
				// It is pushed 0.05 back inside the band so the next frame lands in the else
				// branch and clears inTransition. The reversal then fires once per crossing.
				trans.position = new Vector3(trans.position.x, cameraToolParent.position.y + maxHeight - 0.05f, trans.position.z);
				tempVerticalSpeed = verticalSpeed * -1f;
				inTransition = true;
			}
		}
		else if (trans.position.y <= cameraToolParent.position.y + minHeight) {
			if (!inTransition) {
				trans.position = new Vector3(trans.position.x, cameraToolParent.position.y + minHeight + 0.05f, trans.position.z);
				tempVerticalSpeed = verticalSpeed;
				inTransition = true;
			}
		}
		else {
			inTransition = false;
		}

		// Distance is measured in 3D, so height also counts toward maxDistance.
		if (Vector3.Distance(trans.position, cameraToolParent.position) > maxDistance) {
			Vector3 randomPos = new Vector3(cameraToolParent.position.x + Random.Range(-10f, 10f), 0f, cameraToolParent.position.z + Random.Range(-10f, 10f));
			// The direction is not normalised, so speed scales with its length. A heading about 35
			// units long moves at 35 × 0.05 = 1.75 units per second.
			currentDirection = randomPos - new Vector3(trans.position.x, 0f, trans.position.z);
		}

		trans.position += currentDirection * horizontalSpeed * Time.deltaTime;
		trans.position += Vector3.up * tempVerticalSpeed * Time.deltaTime;
	}
}
