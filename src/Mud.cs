/*
 * While a rigidbody that entered this trigger moves faster than 1 unit per second, scrolls the
 * main texture of this renderer's shared material along that rigidbody's velocity in x and z.
 * Leaving the trigger stops it, and since the material is shared, every renderer using it scrolls
 * too.
 */
using UnityEngine;

public class Mud : MonoBehaviour
{
    private Material material;
    private bool startMovement;
    private float offsetX;
    private float offsetY;
    private Vector3 direction;
    private Rigidbody car;

    // Use this for initialization
    void Start()
    {
        material = gameObject.GetComponent<Renderer>().sharedMaterial;
    }

    // Update is called once per frame
    void Update()
    {
        if (startMovement)
        {
            if (car.velocity.magnitude > 1)
            {
                direction = car.velocity;
                // Lerp from offset toward offset plus velocity at t = deltaTime * 0.1 adds
                // velocity * deltaTime * 0.1, e.g. 10 units/s over 0.02 s shifts by 0.02.
                offsetX = Mathf.Lerp(offsetX, offsetX + direction.x, Time.deltaTime * .1f);
                offsetY = Mathf.Lerp(offsetY, offsetY + direction.z, Time.deltaTime * .1f);
                material.mainTextureOffset = new Vector2(offsetX, offsetY);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.rigidbody != null)
        {
            car = col.rigidbody;
            direction = col.transform.forward.normalized;
            startMovement = true;
            offsetX = material.mainTextureOffset.x;
            offsetY = material.mainTextureOffset.y;
        }
    }

    /// <summary>
    /// Any collider leaving the trigger stops the scroll, not only the tracked one.
    /// </summary>
    void OnTriggerExit()
    {
        startMovement = false;
    }
}
