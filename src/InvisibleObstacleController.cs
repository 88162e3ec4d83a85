using UnityEngine;

/// <summary>
/// Hides its sprite at load so the obstacle's collider still acts but nothing is drawn.
/// </summary>
public class InvisibleObstacleController : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
