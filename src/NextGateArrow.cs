using UnityEngine;
using Objectives;

/// <summary>
/// The arrow that flies from gate to gate. It hands itself to ObjectiveManager and hides until a
/// race starts. While it flies it is kept above the ground.
/// </summary>
public class NextGateArrow : MonoBehaviour
{
	public float heightAboveGround = 5f;
	public LayerMask layerMask;
	bool isRayCasting;

	void Awake()
	{
		ObjectiveManager.nextGateArrow = transform;
		gameObject.SetActive(false);
	}

	public void StartRayCast()
	{
		isRayCasting = true;
	}

	public void StopRayCast()
	{
		isRayCasting = false;
	}

	void LateUpdate()
	{
		RaycastHit hit;
		if (isRayCasting && Physics.Raycast(transform.position + Vector3.up * 2000, -Vector3.up, out hit, 4000f, layerMask) && transform.position.y < hit.point.y + heightAboveGround)
		{
			transform.position = new Vector3(transform.position.x, hit.point.y + heightAboveGround, transform.position.z);
		}
	}
}
