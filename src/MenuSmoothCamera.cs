/*
 * Keeps this transform facing target after other updates each frame. It turns either by a damped
 * slerp or by an instant LookAt.
 */
using UnityEngine;

public class MenuSmoothCamera : MonoBehaviour {
	public float time;
	public bool smooth;
	public float damping;
	public Transform target;

	private bool gotANewPos;
	private Vector3 newCamPos;
	private Vector3 newTargetPos;

	void LateUpdate () {
		if (smooth) {
			Quaternion lookRot = Quaternion.LookRotation(target.position - transform.position);
			// With Time.deltaTime * damping as the factor, a larger damping turns faster. A factor
			// of 1 or more snaps to the target.
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * damping);
		}
		else {
			transform.LookAt(target);
		}
	}

	public void SetNewPosition (Vector3 newCamPos, Vector3 newTargetPos) {
		this.newCamPos = newCamPos;
		this.newTargetPos = newTargetPos;
		gotANewPos = true;
	}

	void Start () {

	}

	Vector3 Bezier2(Vector3 Start, Vector3 Control, Vector3 End, float t){
		// Quadratic Bezier: at t=0 it returns Start, at t=1 End, with Control pulling the curve
		// between.
		return (((1 - t) * (1 - t))) * Start + 2 * t * (1 - t) * Control + (t * t) * End;
	}
	
	Vector3 Bezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t) {
		// Cubic Bezier in nested (Horner) form, giving s at t=0 and e at t=1 with st and et as
		// control points.
		return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
	}
}
