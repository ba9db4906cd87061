using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One suspension type of the truck: its width and lift options in inches, its joints (one joint is a
/// solid axle, "Left" and "Right" joints are independent) and the rest poses it is set from.
/// </summary>
public class SuspensionModel : MonoBehaviour
{
	public SuspensionOptions suspensionOptions = new SuspensionOptions();
	public List<SuspensionJoint> suspensionJoints = new List<SuspensionJoint>();
	public GameObject model;

	public Transform axle;
	public float widthRatio = 1f;
	public float axleMultiplier = 1f;

	public Vector3 originalPos;

	public Transform suspensionBaseModelBone;
	public Vector3 originalsuspensionBaseModelBonePos;
	public float suspensionBaseModelAdsjustment = 1f;
	public float suspensionBaseModelAddition;

	[System.Serializable]
	public class SuspensionOptions
	{
		public List<float> widths = new List<float>();
		public List<float> lifts = new List<float>();
	}

	[System.Serializable]
	public class SuspensionJoint
	{
		public ConfigurableJoint configurableJoint;
		public Vector3 pos;
		public Quaternion rot = Quaternion.identity;
		public IFS ifs;

		public Transform transform
		{
			get { return configurableJoint.transform; }
		}
	}
}
