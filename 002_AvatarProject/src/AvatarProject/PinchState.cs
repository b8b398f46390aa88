/*
 * Holds a transform with a source and a destination position.
 */
using UnityEngine;

namespace AvatarProject
{
    public class PinchState
    {
        public Transform trans;
        public Vector3 src_pos;
        public Vector3 dst_pos;
    }
}
