/*
 * Four grid directions, used to record which way a player moves.
 */
using UnityEngine;

namespace BRAVARO
{
    public enum Direction
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
