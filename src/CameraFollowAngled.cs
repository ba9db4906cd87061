/*
 * Camera that takes the target's yaw and eases toward a spot set by cameraPositionAdjustment in
 * those yaw-only axes. It then sits one unit above any layerMask surface found under it, and looks
 * at a point offset by cameraLookTargetAdjustment in the target's own axes.
 */
using UnityEngine;

public class CameraFollowAngled : MonoBehaviour, ICamera
{
	public LayerMask layerMask;
	public Transform targetTransform;
	Rigidbody targetRigidbody;
	public Vector3 cameraLookTargetAdjustment;
	public Vector3 cameraPositionAdjustment;
	public Vector3 rotation;
	Vector3 velocity;
	bool isGoingBackwards;
	float delay;
	Transform thisTransform;
	public float cameraHeight = 2f;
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
		// Rotation is set first so that forward, right and up on the next line are yaw-only axes.
		// Because the components are subtracted, a positive z places the camera behind.
		thisTransform.rotation = Quaternion.Euler(0f, targetTransform.rotation.eulerAngles.y, 0f);
		
		Vector3 CamPos = targetTransform.position - thisTransform.forward * cameraPositionAdjustment.z - thisTransform.right * cameraPositionAdjustment.x - thisTransform.up * cameraPositionAdjustment.y;
		thisTransform.position = Vector3.Lerp(thisTransform.position,CamPos, Time.fixedDeltaTime * distanceDampening);
		RaycastHit hit;
		Ray ray = new Ray(thisTransform.position + Vector3.up * 10f, Vector3.down);
		// The ray starts 10 above the camera, so range 10.25 reaches 0.25 below it. Any surface
		// hit there overrides this step's lerp with a position one unit above the hit.
		if (Physics.Raycast(ray, out hit, 10.25f, layerMask))
		{
			thisTransform.position = hit.point + Vector3.up;
		}
		
		thisTransform.LookAt(targetTransform.position - targetTransform.forward * cameraLookTargetAdjustment.z - targetTransform.right * cameraLookTargetAdjustment.x - targetTransform.up * cameraLookTargetAdjustment.y);
	}
	
}
