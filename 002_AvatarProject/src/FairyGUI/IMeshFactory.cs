/*
 * Contract for filling a VertexBuffer when a mesh is populated.
 */
namespace FairyGUI
{
    using UnityEngine;

    public interface IMeshFactory
    {
        void OnPopulateMesh(VertexBuffer vb);
    }
}
