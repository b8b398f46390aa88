using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AvatarCreater's table of each user's body mesh (the "body" child's SkinnedMeshRenderer), and the
/// seven face landmarks of the local user's mesh used to align the head with a tracked face.
/// </summary>
public class AvatarMesh
{
    // Right eye outer, right eye inner, left eye outer, left eye inner, mouth right, mouth left, nose tip.
    private static readonly int[] AlignVertexIndex = {2333, 3352, 2250, 3269, 1745, 2482, 1747};

    private readonly Dictionary<string, SkinnedMeshRenderer> mMeshes = new Dictionary<string, SkinnedMeshRenderer>();

    public Vector3[] AlignObjPoints { get; private set; } = new Vector3[AlignVertexIndex.Length];

    public void SetSkinnedMeshRenderer(string uid, GameObject avatar)
    {
        if (avatar == null || uid == null)
            return;
        var body = avatar.transform.Find(AvatarProject.AvatarTexture.AvatarBodyMeshName);
        var smr = body == null ? null : body.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
            return;
        mMeshes[uid] = smr;

        if (MonoSingleton<AvatarManager>.instance.UserInfo != null &&
            uid == MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString())
        {
            SetAlignObjPoints(smr);
        }
    }

    private void SetAlignObjPoints(SkinnedMeshRenderer smr)
    {
        Mesh mesh = smr.sharedMesh;
        if (mesh == null)
            return;
        Vector3[] vertices = mesh.vertices;
        if (vertices == null)
            return;
        var points = new Vector3[AlignVertexIndex.Length];
        for (int i = 0; i < AlignVertexIndex.Length; i++)
        {
            if (AlignVertexIndex[i] - 1 >= vertices.Length)
                return;
            points[i] = smr.transform.TransformPoint(vertices[AlignVertexIndex[i] - 1]);
        }
        AlignObjPoints = points;
    }

    public SkinnedMeshRenderer GetAvatarMesh(string uid)
    {
        SkinnedMeshRenderer smr;
        mMeshes.TryGetValue(uid, out smr);
        return smr;
    }

    public void RemoveMesh(string uid)
    {
        mMeshes.Remove(uid);
    }
}
