/*
 * Holds three baked animation textures as one value, comparing each texture with Unity's ==
 * operator and combining their hashes so equal triples hash alike.
 */
using System;
using UnityEngine;

namespace Unity.GPUAnimation
{
    [Serializable]
    public struct AnimationTextures : IEquatable<AnimationTextures>
    {
        public Texture2D Animation0;
        public Texture2D Animation1;
        public Texture2D Animation2;

        public bool Equals(AnimationTextures other)
        {
            return Animation0 == other.Animation0 && Animation1 == other.Animation1 && Animation2 == other.Animation2;
        }

        public override int GetHashCode()
        {
            // A null texture adds 0 to the hash, and each step multiplies the running value by 397
            // before XOR-ing in the next texture's hash.
            return (((ReferenceEquals(Animation0, null) ? 0 : Animation0.GetHashCode()) * 397) ^
                    (ReferenceEquals(Animation1, null) ? 0 : Animation1.GetHashCode())) * 397 ^
                   (ReferenceEquals(Animation2, null) ? 0 : Animation2.GetHashCode());
        }
    }
}
