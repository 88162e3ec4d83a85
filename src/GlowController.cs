/*
 * Makes a sprite's outline pulse by writing a "_Thickness" value to its material every frame while
 * enabled. Enabling sets the value to 1, and disabling sets it to 0.
 */
using UnityEngine;

public class GlowController : MonoBehaviour
{
    private SpriteRenderer m_spriteRender;
    [Range(0f, 6f)] public float m_maxGlowThickness;
    public float m_glowSpeed = 4.0f;

    private void Awake()
    {
        m_spriteRender = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // PingPong swings between 0 and the max thickness.
        float thickness = Mathf.PingPong(Time.time * m_glowSpeed, m_maxGlowThickness);
        // With the lower bound raised to 2, the outline never drops to zero while it pulses. For
        // example, with speed 4 and max 6, at time 0.25 PingPong gives 1, which is clamped up to
        // 2. At time 1 it gives 4, which passes through unchanged.
        thickness = Mathf.Clamp(thickness, 2f, m_maxGlowThickness);
        m_spriteRender.material.SetFloat("_Thickness", thickness);
    }

    private void OnEnable()
    {
        m_spriteRender.material.SetFloat("_Thickness", 1f);
    }

    private void OnDisable()
    {
        m_spriteRender.material.SetFloat("_Thickness", 0f);
    }
}
