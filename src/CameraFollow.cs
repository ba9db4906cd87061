/*
 * Chase camera stepped in FixedUpdate. A look direction is built from the target's forward plus a
 * scaled velocity, then smoothed into velocity. The camera eases toward a spot distance behind
 * along that direction and cameraHeight up the target's up axis. When a layerMask ray from the
 * target toward that spot hits something, the camera goes near the hit instead. It always ends
 * looking at a point cameraLookTargetHeight above the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour, ICamera
{
	public LayerMask layerMask;
	public Transform targetTransform;
	Rigidbody targetRigidbody;
	public float cameraLookTargetHeight = 1.5f;
	public float cameraHeight = 2f;
	public float distance = 4f;
	public float minDistance = 3.5f;
	public Vector3 rotation;
	Vector3 velocity;
	bool isGoingBackwards;
	float delay;
	Transform thisTransform;
	public float rotationDampening = 5f;
	public float distanceDampening = 5f;
	Vector3 curAc = Vector3.zero;
	// Use this for initialization
	void Awake()
	{
		thisTransform = transform;
	}
	
	void Start()
	{
		if (targetTransform != null)
			SetCameraTarget(targetTransform);
	}
	
	public void SetCameraTarget(Transform trans)
	{
		targetTransform = trans;
		targetRigidbody = trans.rigidbody;
		thisTransform.position = targetTransform.position + Vector3.up * 2f;
	}
	void FixedUpdate()
	{
		if (targetTransform == null)
		{
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		Vector3 temp;
		// The rear-facing direction needs gear 0, a velocity component along the target's rear
		// above 0.5 and a squared speed above 20, about 4.47. Otherwise the camera stays behind
		// the target's front.
		if (Drivetrain.Instance.gear == 0)
		{
			//If velocity for vehicle is backwards we are going backwards
			if (Vector3.Dot(-targetTransform.forward, targetRigidbody.velocity) > 0.5f & targetRigidbody.velocity.sqrMagnitude > 20)
			{
				// Scaling velocity by 0.02 bends the direction toward travel: at speed 10 it adds
				// a vector of length 0.2 before normalising.
				temp = (-targetTransform.forward + targetRigidbody.velocity * 0.02f).normalized;
			}
			else
			{
				temp = (targetTransform.forward + targetRigidbody.velocity * 0.02f).normalized;
			}
		}
		else	
		{
			temp = (targetTransform.forward + targetRigidbody.velocity * 0.02f).normalized;
		}
		
		temp += rotation;
		// velocity holds a smoothed direction, not a speed. With a 0.02 step and rotationDampening
		// 5, each step closes 0.1 of the gap.
		velocity = Vector3.Lerp(velocity, temp, Time.fixedDeltaTime * rotationDampening);
		
		//Move camera in a position behind the vehicle plus adjusting height 
		Vector3 CamPos = targetTransform.position - velocity * distance + targetTransform.up * cameraHeight;
		Vector3 translation = CamPos - targetTransform.position;
		float intendedDistToCollision = translation.magnitude;
		RaycastHit hit;
		Vector3 dir = CamPos - targetTransform.position;
		Ray ray = new Ray(targetTransform.position, dir);

		Debug.DrawRay(targetTransform.position,dir, Color.cyan);
		if (Physics.Raycast(ray, out hit, intendedDistToCollision, layerMask))
		{
			//Returning the distance to the object hit
			float newDist = (hit.point - targetTransform.position).magnitude;
			// newDist never exceeds intendedDistToCollision, so tempDist is 0 or negative. For
			// example, 5 intended and a hit at 4 gives 1 - 1.25 = -0.25, which places CamPos 0.25
			// off the surface along its normal and 0.25 up the target's axis.
			float tempDist = 1 - intendedDistToCollision / newDist;
			CamPos = hit.point - hit.normal * tempDist - targetTransform.up * tempDist;
			thisTransform.position = Vector3.Lerp(thisTransform.position,CamPos, Time.fixedDeltaTime * distanceDampening * 0.5f);
			Debug.DrawLine(hit.point - Vector3.up * 0.1f, hit.point + Vector3.up * 0.1f);
			Debug.DrawLine(targetTransform.position, thisTransform.position, Color.red);
		}
		else
		{
			// Both branches ease at half of distanceDampening, so a hit changes only the goal, not
			// the speed of approach.
			thisTransform.position = Vector3.Lerp(thisTransform.position,CamPos, Time.fixedDeltaTime * distanceDampening * 0.5f);
		}
		 

		
		thisTransform.LookAt(targetTransform.position + new Vector3 (0, cameraLookTargetHeight, 0));
	}
	
}
