/*
 * Roadside camera placed on the Ground layer 4 units behind the target's heading, at a height and
 * aim set by camType. In Follow mode, FixedUpdate fills a 30-entry position queue, then aims at
 * the oldest entry while pushing a lead point each step, so the aim lags the target. In any mode,
 * a target farther than turnOffDistance makes Init place the camera again, and the AudioListener
 * on CameraHolder is muted for one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraStationary : MonoBehaviour, ICamera
{
	public Transform targetTransform;
	Rigidbody targetRigidbody;
	public StationaryCameraType camType = StationaryCameraType.Follow;
	Transform thisTransform;
	public enum StationaryCameraType
	{
		Follow, NoFollowHigh,NoFollowLow, Roller
	}
	public float speed = 8f;
	public Queue<Vector3> positions = new Queue<Vector3>();
	public float turnOffDistance = 200f;
	public float followHeight = 2f;
	public float noFollowLowHeight = 0.5f;
	Quaternion shakeRot;
	
	void Awake()
	{
		CameraManager.AddCamera(this);
		thisTransform = transform;
	}
	
	void OnEnable()
	{
		Init();
	}
	
	void Init()
	{
		if (targetTransform == null && TruckMainSlave.Instance != null)
		{
			targetTransform = TruckMainSlave.Instance.transform;
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		if (targetTransform != null)
		{
			SetCameraTarget(targetTransform);
			RaycastHit hit;
			// The 4-unit offset uses yaw only. The ray drops from 10 above that spot for up to 100
			// units on Ground, and if nothing is hit the camera stays where it was.
			Vector3 dirOffset = Quaternion.Euler(0, targetTransform.rotation.eulerAngles.y,0) * Vector3.forward * 4;
			Ray ray = new Ray(targetTransform.position - dirOffset + Vector3.up * 10f, Vector3.down);
			LayerMask tmpMask = 1 << LayerMask.NameToLayer("Ground");
			if (Physics.Raycast(ray, out hit, 100f, tmpMask))
			{
				if (camType == StationaryCameraType.Follow)
				{
					thisTransform.position = hit.point + Vector3.up * followHeight;
					thisTransform.LookAt(targetTransform);
				}
				else if (camType == StationaryCameraType.NoFollowHigh)
				{
					thisTransform.position = hit.point + Vector3.up * followHeight;
					thisTransform.LookAt(targetTransform.position + Vector3.up * followHeight);
				}
				else if (camType == StationaryCameraType.NoFollowLow)
				{
					thisTransform.position = hit.point + Vector3.up * noFollowLowHeight;
					thisTransform.LookAt(targetTransform.position + Vector3.up);
				}
				else
				{
					thisTransform.position = hit.point + Vector3.up * followHeight;
					thisTransform.forward = targetTransform.forward;
					thisTransform.LookAt(targetTransform);
				}
			}
			
		}
		
	}
	
	public void SetCameraTarget(Transform trans)
	{
		targetTransform = trans;
		targetRigidbody = targetTransform.rigidbody;
	}
	
	void FixedUpdate()
	{
		if (targetTransform == null && TruckMainSlave.Instance != null)
		{
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		
		if (targetTransform != null)
		{
			//MOVE
			if (camType == StationaryCameraType.Follow)
			{
				// For the first 30 steps the camera just looks at the target while the queue
				// fills.
				if(positions.Count < 30)  // Delay before 
				{
					thisTransform.LookAt(targetTransform);
					positions.Enqueue(targetTransform.position);
				}
				else
				{
					
					// One dequeue and one enqueue per step hold the queue at 30 entries, so the
					// aim point is about 30 steps old.
					Vector3 currPos = positions.Dequeue();
					Vector3 initPos;
					initPos = currPos - thisTransform.position;
					
					// The lead distance is squared speed over the distance from camera to aim
					// point. For example, speed 10 (squared 100) at 50 away puts the point 2
					// ahead, and y is kept at the target's height.
					Vector3 tmpAdjustedPosition = targetTransform.position + targetTransform.forward * targetRigidbody.velocity.sqrMagnitude / Vector3.Distance(currPos,thisTransform.position);
					positions.Enqueue(new Vector3(tmpAdjustedPosition.x, targetTransform.position.y, tmpAdjustedPosition.z));
					
					Quaternion targetRot =Quaternion.LookRotation(initPos); 
					// Clamp01 caps the slerp fraction at 1, so a large speed times step snaps to
					// the aim instead of overshooting.
					thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation,targetRot, Mathf.Clamp01(speed * Time.deltaTime));
				}
				
				
			}
			
			
			
			if (Vector3.Distance(targetTransform.position, thisTransform.position) > turnOffDistance)
			{
				// The listener is muted while the camera jumps and turned back on by the coroutine
				// one frame later.
				CameraManager.CameraHolder.GetComponent<AudioListener>().enabled = false;
				StartCoroutine(TurnAudioListenerOn());
				Init();
			}
			
		}
	}
	
	IEnumerator TurnAudioListenerOn()
	{
		yield return 0;
		CameraManager.CameraHolder.GetComponent<AudioListener>().enabled = true;
	}
	
}
