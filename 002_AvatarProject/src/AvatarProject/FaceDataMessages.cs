using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Vector conversions of the face file's JsonVec3 message (generated from Proto/FaceData.proto).
    /// Unity serializes it too, in the bone data of the face-part assets: through x, y and z.
    /// </summary>
    [System.Serializable]
    public sealed partial class JsonVec3 : ISerializationCallbackReceiver
    {
        [SerializeField] private float x, y, z;

        public void OnBeforeSerialize()
        {
            x = X;
            y = Y;
            z = Z;
        }

        public void OnAfterDeserialize()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3 ToVec3()
        {
            return new Vector3(X, Y, Z);
        }

        public void CopyFrom(Vector3 v)
        {
            X = v.x;
            Y = v.y;
            Z = v.z;
        }

        public static implicit operator JsonVec3(Vector3 v)
        {
            var result = new JsonVec3();
            result.CopyFrom(v);
            return result;
        }
    }

    /// <summary>
    /// A new bone entry starts with its three vectors present, so they can be filled in place.
    /// </summary>
    public sealed partial class SenseTimeBoneData
    {
        partial void OnConstruction()
        {
            PositionValue = new JsonVec3();
            RotationValue = new JsonVec3();
            ScaleValue = new JsonVec3();
        }
    }
}
