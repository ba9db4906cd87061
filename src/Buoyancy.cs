using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pushes every rigidbody inside this trigger up toward the water surface, found by a downward ray
/// against this object's own collider.
/// </summary>
public class Buoyancy : MonoBehaviour
{
	List<Rigidbody> floaters = new List<Rigidbody>();
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void FixedUpdate()
	{
		for(var i = 0; i < floaters.Count;i++)
		{
			Rigidbody floater = floaters[i];
			if (floaters.IndexOf(floater) < i) continue;
			RaycastHit[] hits;
			//Cast ray to floatect on the water to get its collison point and adjust the y position for buoyancy 
			hits = Physics.RaycastAll(new Vector3(floater.transform.position.x,floater.transform.position.y + 1000,floater.transform.position.z),Vector3.down);
			
			// Stays at zero when the ray misses the water, which makes the surface height read as
			// zero.
			Vector3 collisionPoint = Vector3.zero;
			for(var j =0; j<hits.Length; j++)
			{
				//The floater must be able to hit the water
				if (hits[j].collider == collider)
				{
					collisionPoint = hits[j].point;
				}
			}
			//Adjutst the force based on velocity and drag to make the floater behave in a better way
			float dragForceAmt = floater.velocity.sqrMagnitude * floater.drag * floater.mass;
			// Drag grows with speed squared and always points against the velocity.
			Vector3 dragForce =dragForceAmt * -floater.velocity.normalized;
			
			float density = 1000 * floater.mass / (floater.collider.bounds.size.x * floater.collider.bounds.size.y * floater.collider.bounds.size.z); 
			
			//Adjusting the y position of a floater when sinking into water based on collision point and its height.
			float submergedHeight = 1 + (collisionPoint.y - floater.position.y);
			
			// At the surface the submerged height is 1, and each metre deeper adds 1 to the upward
			// force.
			Vector3 buoyancyForce = Vector3.up * submergedHeight/ density * floater.mass;
			
			floaters[i].AddForce(dragForce + buoyancyForce);
		}
	}
	void OnTriggerEnter(Collider col)
	{
		if (col.rigidbody != null)
		{
			// A body with several colliders is added once per collider; FixedUpdate pushes only its
			// first entry, so it receives the force once.
			floaters.Add(col.rigidbody);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.rigidbody != null)
		{
			// List.Remove takes out one entry only, matching one collider leaving, so the body is
			// pushed until its last collider leaves.
			floaters.Remove(col.rigidbody);
		}
	}
	
}
