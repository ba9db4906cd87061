using UnityEngine;

namespace Objectives
{
/// <summary>
/// A gate of a race. The gates of one race are siblings under one parent; GateID numbers them
/// from 1, the start gate, and GroupID numbers the race from 1 among the races of its type.
/// </summary>
public class GateObjective : MonoBehaviour
{
	public bool isStart;
	public bool isFinish;
	public int gateID;
	public int GroupID;
	public ObjectiveType gateType;
	public GameObject startIcon;
	public UILabel objectiveNumberLabel;

	public int GateID
	{get{return gateID;}}

	void OnTriggerEnter(Collider other)
	{
		if(other.transform.IsChildOf(TruckMainSlave.Instance.transform))
		{
			ObjectiveManager.OnGateHit(this);
		}
	}
}
}
