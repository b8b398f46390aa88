/*
 * Selects how a GPU-animated character is drawn; DrawMeshInstancedIndirect is 3, after Normal.
 */
namespace Unity.GPUAnimation
{
    public enum ECharacterType
    {
        DrawMeshInstanced = 0,
        DrawMesh = 1,
        Normal = 2,
        DrawMeshInstancedIndirect = 3,
    }
}
