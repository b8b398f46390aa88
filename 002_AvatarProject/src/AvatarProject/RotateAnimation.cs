/*
 * Turns each direct child of this object about its local Y axis every frame, child i at 3·i
 * degrees per second, so child 0 stays still. Children are captured once in Start, so later ones
 * are not turned.
 */
using UnityEngine;

namespace AvatarProject
{
    public class RotateAnimation: MonoBehaviour
    {
        Transform[] chils;
        void Start()
        {
            chils = new Transform[transform.childCount];
            for (int i = 0; i < chils.Length; i++)
            {
                chils[i] = transform.GetChild(i);
            }
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 rotate = Vector3.up;
            for (int i = 0; i < chils.Length; i++)
            {
                rotate.y= Time.deltaTime * i * 3;
                chils[i].localEulerAngles += rotate;
            }
        }
    }
}
