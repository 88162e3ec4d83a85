/*
 * Logs "MouseEnter" when the pointer enters this object's collider.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    private void OnMouseEnter()
    {
        print("MouseEnter");
    }
}
