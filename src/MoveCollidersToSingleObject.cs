/*
 * Editor helper: setting start copies the sphere collider of every object tagged ToBeBaked onto
 * this object, offsetting its center by that object's local position, scaling its radius by its
 * local x scale and assigning mat. start resets after one run, and each tagged object needs a
 * SphereCollider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveCollidersToSingleObject : MonoBehaviour {
	public PhysicMaterial mat;
	public bool start;

	// Update is called once per frame
	void Update () {
		if (start) {
			start = false;

			GameObject[] sphereObject = GameObject.FindGameObjectsWithTag ("ToBeBaked");

			foreach(GameObject testObject in sphereObject) {
				SphereCollider newSphereCollider = gameObject.AddComponent<SphereCollider> ();
				SphereCollider oldSphereCollider = testObject.GetComponent<SphereCollider> ();

				newSphereCollider.center = oldSphereCollider.center + testObject.transform.localPosition;
				newSphereCollider.radius = oldSphereCollider.radius * testObject.transform.localScale.x;
				newSphereCollider.sharedMaterial = mat;
			}
		}
	}
}
