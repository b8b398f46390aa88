/*
 * Component exposing an origin transform data set and a handle point set.
 */
using UnityEngine;

namespace AvatarProject
{
    public class PFConfigContainer : MonoBehaviour
    {
        public OriginTransDataSet OriginDataSet;
        public HandlePointSet HandlePointeSet;
    }
}
