using UnityEngine;

namespace Objectives
{
/// <summary>
/// A secret goat. Once collected it is hidden and its Goat marked, as a saved one is at level
/// start.
/// </summary>
public class SecretCollectable : MonoBehaviour, ISingularObjective
{
	public int singularID;

	public int SingularID
	{get{return singularID;}}

	void OnTriggerEnter(Collider other)
	{
		if(other.transform.IsChildOf(TruckMainSlave.Instance.transform))
		{
			ObjectiveManager.OnSecret(this);
			GetComponent<Goat>().isCollected=true;
			gameObject.SetActive(false);
		}
	}
}
}
