/*
 * Replaces the actor's visible mesh with a single mesh merged from all MeshFilters in a loaded
 * prefab. Each piece keeps its own submesh and material, and the actor's MeshFilter and
 * MeshRenderer are reused or added as needed.
 */
using UnityEngine;

using LuaInterface;

public class ChangeMesh : Change
{
    public ChangeMesh(GameObject actor, Transform hair = null, Transform headwear = null, Transform glass = null) : base(actor, hair, headwear, glass)
    {
    }

    public override void Dress(UnityEngine.Object dress, string abName)
    {
        if (dress == null)
        {
            return;
        }
        // A temporary instance is needed to read each piece's world matrix. Every MeshFilter in it
        // must have a MeshRenderer beside it.
        GameObject a = Object.Instantiate(dress) as GameObject;
        MeshFilter[] meshFilters = a.GetComponentsInChildren<MeshFilter>();
        Material[] mats = new Material[meshFilters.Length];
        CombineInstance[] combineInstances = new CombineInstance[meshFilters.Length];
        for (int i = 0; i < meshFilters.Length; i++)
        {
            mats[i] = meshFilters[i].gameObject.GetComponent<MeshRenderer>().material;
            combineInstances[i].mesh = meshFilters[i].sharedMesh;
            combineInstances[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }
        Mesh mesh = new Mesh();
        // With mergeSubMeshes false, piece i becomes submesh i, so mats[i] lines up with it. For
        // example, three filters give three submeshes and three materials.
        mesh.CombineMeshes(combineInstances, false);

        // An existing MeshFilter or MeshRenderer on Actor is reused; otherwise one is added.
        MeshFilter actorFilter = Actor.GetComponent<MeshFilter>();
        if (actorFilter == null)
        {
            actorFilter = Actor.AddComponent<MeshFilter>();
        }
        actorFilter.sharedMesh = mesh;
        MeshRenderer actorRenderer = Actor.GetComponent<MeshRenderer>();
        if (actorRenderer == null)
        {
            actorRenderer = Actor.AddComponent<MeshRenderer>();
        }
        actorRenderer.materials = mats;

        // Object.Destroy takes effect at the end of the frame. The merged mesh has already been
        // copied onto the actor by then.
        Object.Destroy(a);
        a = null;


    }
}
