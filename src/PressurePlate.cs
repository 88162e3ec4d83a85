/*
 * Connects or cuts the graph links across a linked water tile, depending on whether a player or
 * enemy stands on the plate. While the plate is pressed, each neighbour of the water is linked
 * straight to the neighbour on the opposite side, and the water is turned off. While it is
 * released, those links are cleared and the water is turned on. The trigger callbacks only flip
 * m_isOn and play a sound. Update reapplies the links and calls ToggleWater every frame. Because
 * m_isOn starts false, the water is on from the first frame.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    public WaterConnection m_water;
    private bool m_isOn;
    public AudioClip m_waterOnClip;
    public AudioClip m_waterOffClip;

    private void Update()
    {
        if (m_isOn)
        {
            if (m_water.Up)
            {
                // The node above the water now points down to the node below it. If there is no
                // node below, the link becomes null.
                m_water.Up.transform.GetComponent<NodeConnection>().Down = m_water.Down;
            }

            if (m_water.Down)
            {
                m_water.Down.transform.GetComponent<NodeConnection>().Up = m_water.Up;
            }

            if (m_water.Left)
            {
                m_water.Left.transform.GetComponent<NodeConnection>().Right = m_water.Right;
            }

            if (m_water.Right)
            {
                m_water.Right.transform.GetComponent<NodeConnection>().Left = m_water.Left;
            }

            m_water.ToggleWater(false);
        }
        else
        {
            // Clearing each neighbour's link toward the water leaves no path across the water
            // tile.
            if (m_water.Up)
            {
                m_water.Up.transform.GetComponent<NodeConnection>().Down = null;
            }

            if (m_water.Down)
            {
                m_water.Down.transform.GetComponent<NodeConnection>().Up = null;
            }

            if (m_water.Left)
            {
                m_water.Left.transform.GetComponent<NodeConnection>().Right = null;
            }

            if (m_water.Right)
            {
                m_water.Right.transform.GetComponent<NodeConnection>().Left = null;
            }

            m_water.ToggleWater(true);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" || collision.tag == "Enemy")
        {
            GetComponent<AudioSource>().PlayOneShot(m_waterOffClip);
            // Pressing the plate plays the water-off clip, and releasing it plays the water-on
            // clip.
            m_isOn = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" || collision.tag == "Enemy")
        {
            GetComponent<AudioSource>().PlayOneShot(m_waterOnClip);
            m_isOn = false;
        }
    }
}
