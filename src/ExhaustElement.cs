using UnityEngine;

/// <summary>
/// An exhaust part of the truck. CombineMeshes registers it each time it gathers the truck's parts.
/// </summary>
public class ExhaustElement : MonoBehaviour
{
	public void RegisterExhaust()
	{
		if (ExhaustManager.Instance != null)
		{
			ExhaustManager.Instance.exhaustParts.Add(this);
		}
	}
}
