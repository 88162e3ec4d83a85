using UnityEngine;

/// <summary>
/// Grid node; each direction links to a neighbour node, and null means no move that way.
/// </summary>
public class NodeConnection : MonoBehaviour
{
    public Transform Up;
    public Transform Down;
    public Transform Left;
    public Transform Right;
    public bool IsOccupied;
    // Start is called before the first frame update
    void Start()
    {
        // Every node starts unoccupied whatever the scene set.
        IsOccupied = false;
    }
}
