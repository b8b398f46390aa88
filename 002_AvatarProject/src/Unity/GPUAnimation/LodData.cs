using UnityEngine;

namespace Unity.GPUAnimation
{
    /// <summary>
    /// The meshes of up to three detail levels and the camera distances from which each is used.
    /// </summary>
    public struct LodData
    {
        public Mesh Lod1Mesh;
        public Mesh Lod2Mesh;
        public Mesh Lod3Mesh;

        public float Lod1Distance;
        public float Lod2Distance;
        public float Lod3Distance;

        /// <summary>The mesh for a camera distance: the farthest level whose distance is reached.</summary>
        public Mesh MeshAt(float distance)
        {
            if (Lod3Mesh != null && distance >= Lod3Distance)
            {
                return Lod3Mesh;
            }
            if (Lod2Mesh != null && distance >= Lod2Distance)
            {
                return Lod2Mesh;
            }
            return Lod1Mesh;
        }
    }
}
