/*
 * Adds a BreakablePiece to each direct child that has a ConfigurableJoint; deeper descendants are
 * not visited.
 */
using UnityEngine;

public class BreakablePieces : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		foreach(Transform piece in transform)
		{
			if(piece.gameObject.GetComponent<ConfigurableJoint>() != null)
				piece.gameObject.AddComponent<BreakablePiece>();
		}
	}
	

}
