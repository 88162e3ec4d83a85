/*
 * Value type that carries one Transform, stored in hitTransform.
 */
using UnityEngine;

namespace BRAVARO
{
    public struct EventParam
    {
        public Transform hitTransform;
    }
}
