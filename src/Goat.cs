/*
 * Secret goat flag, set by SecretCollectable once the truck reaches it.
 */
using UnityEngine;

public class Goat : MonoBehaviour
{
	public bool isCollected;
}
