/*
 * Lets a jointed piece come loose in two hard hits, meaning a relative collision speed above 10.
 * The first hit frees its X rotation, and the second drops the joint's break force and torque from
 * infinity to 20.
 */
using UnityEngine;

public class BreakablePiece : MonoBehaviour
{
	ConfigurableJoint joint;
	bool isLoose;
	// Use this for initialization
	void Start ()
	{
		joint = gameObject.GetComponent<ConfigurableJoint>();
		joint.breakForce = joint.breakTorque = Mathf.Infinity;
		joint.angularXMotion = ConfigurableJointMotion.Locked;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once Unity removes the broken joint, the reference compares equal to null. The piece is
		// then unparented, moved to layer 0 and this script removed.
		if (joint == null)
		{
			transform.parent = null;
			gameObject.layer = 0;
			Destroy(this);
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		Vector3 rv = col.relativeVelocity;
		if(rv.magnitude > 10 && joint)
		{
			if(!isLoose)
			{
				joint.angularXMotion = ConfigurableJointMotion.Free;
				isLoose = true;
			}
			else
			{
				joint.breakForce = joint.breakTorque = 20;
			}
		}
	}
	
}
