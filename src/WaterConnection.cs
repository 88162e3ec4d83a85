/*
 * Holds the four neighbour nodes around a water tile. Switches the water on or off by enabling its
 * box collider and playing its particle system, or by disabling and stopping them.
 */
using UnityEngine;

public class WaterConnection : MonoBehaviour
{
    public Transform Up;
    public Transform Down;
    public Transform Left;
    public Transform Right;

    public void ToggleWater(bool active)
    {
        if (active)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
            gameObject.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.GetComponent<ParticleSystem>().Stop();
        }
    }
}
