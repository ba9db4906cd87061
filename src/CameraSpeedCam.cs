using UnityEngine;

/// <summary>
/// Chase camera whose field of view widens with speed and that is kept at least 1 unit above any
/// collider under it.
/// </summary>
public class CameraSpeedCam : MonoBehaviour, ICamera
{
	public Transform targetTransform;
	Rigidbody targetRigidbody;
	public float cameraLookTargetHeight = 1.5f;
	public float cameraHeight = 2f;
	public float distance = 4f;
	public Vector3 rotation;
	Vector3 velocity;
	bool isGoingBackwards;
	float delay;
	Transform thisTransform;
	public float rotationDampening = 5f;
	public float distanceDampening = 5f;
	Vector3 curAc = Vector3.zero;
	Camera thisCamera;
	float fov;
	public float fovAdjustmentAmount;
	
	// Use this for initialization
	void Awake()
	{
		CameraManager.AddCamera(this);
	}
	
	void Start()
	{
		thisCamera = gameObject.GetComponent<Camera>();
		fov = thisCamera.fieldOfView;
		thisTransform = transform;
		
		if (targetTransform == null)
		{
			if(TruckMainSlave.Instance != null)
				SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		else
			SetCameraTarget(targetTransform);
		
	}
	
	public void SetCameraTarget(Transform trans)
	{
		targetTransform = trans;
		targetRigidbody = trans.rigidbody;
	}
	
	void FixedUpdate()
	{
		Vector3 temp;
		// In gear 0 the view points from the front, without the speed test the chase camera uses.
		if (Drivetrain.Instance.gear == 0)
		{
			temp = (-targetTransform.forward + targetRigidbody.velocity * 0.1f).normalized;
		}
		else	
		{
			temp = (targetTransform.forward + targetRigidbody.velocity * 0.1f).normalized;
		}
		
		//Changer the field of view with respect to the velocity of the vehicle
		thisCamera.fieldOfView = fov + targetRigidbody.velocity.sqrMagnitude / fovAdjustmentAmount;
		 temp += rotation;
		velocity = Vector3.Lerp(velocity, temp, Time.fixedDeltaTime * rotationDampening);
		
		
		//Return the position that will move the ray from player to camera with respect to speed and its position on the velocity vector  
		Vector3 CamPos = targetTransform.position - velocity.normalized * distance + Vector3.up * cameraHeight;
		
		//Move camera in a position behind the vehicle plus adjusting height 
		thisTransform.position = Vector3.Lerp(thisTransform.position, CamPos, Time.fixedDeltaTime * distanceDampening);
		RaycastHit hit;
		Ray ray = new Ray(thisTransform.position + Vector3.up * 10f, Vector3.down);
		// 11 from 10 above reaches 1 below the camera, so anything within 1 unit below lifts it to
		// 1 unit above the hit.
		if (Physics.Raycast(ray, out hit, 11))
		{
			thisTransform.position = hit.point + Vector3.up;
		}
		
		thisTransform.LookAt(targetTransform.position + new Vector3 (0, cameraLookTargetHeight, 0));
	}
	
}
