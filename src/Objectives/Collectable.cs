/*
 * Reports itself to ObjectiveManager when any collider under the truck's transform enters its
 * trigger.
 */
using UnityEngine;

namespace Objectives
{
public class Collectable : MonoBehaviour, ISingularObjective
{
	public int singularID;
	public bool isActive;

	public int SingularID
	{get{return singularID;}}

	void OnTriggerEnter(Collider other)
	{
		if(other.transform.IsChildOf(TruckMainSlave.Instance.transform))
		{
			ObjectiveManager.OnCollectable(this);
		}
	}
}
}
