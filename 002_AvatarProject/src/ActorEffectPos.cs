/*
 * Resolves named attachment points on an actor. Awake seeds a name-keyed cache from the inspector
 * list, so it must run before GetPos. GetPos answers from that cache, or else searches the actor's
 * transform hierarchy by object name and caches any hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorEffectPos : MonoBehaviour
{
    public GameObject[] posList;

    private Dictionary<string, GameObject> mActorPosMap;

    public GameObject GetPos(string posName)
    {
        GameObject result = null;
        // Misses are not cached, so asking for an absent name repeats the full hierarchy search on
        // every call.
        mActorPosMap.TryGetValue(posName, out result);
        if (result == null)
        {
            result = FindPos(transform, posName);
            if (result != null)
            {
                mActorPosMap.Add(posName, result);
            }
        }
        return result;
    }

    GameObject FindPos(Transform root, string name)
    {
        // The search is depth-first pre-order, checking the node itself before its children in
        // index order, so the first match in that order wins when names repeat.
        if (root.name == name)
            return root.gameObject;

        for (int i = 0; i < root.childCount; i++)
        {
            Transform item = root.GetChild(i);
            GameObject ret = FindPos(item, name);
            if (ret != null)
                return ret;
        }

        return null;
    }

    void Awake()
    {
        mActorPosMap = new Dictionary<string, GameObject>();
        if (posList != null)
        {
            foreach (var pos in posList)
            {
                var name = pos.name;
                if (!mActorPosMap.ContainsKey(name))
                {
                    mActorPosMap.Add(name, pos);
                }
                else
                {
                    mActorPosMap[name] = pos;
                }
            }
        }
    }
}
