using UnityEngine;

/// <summary>
/// One pooled object of ObjectPoolManager, kept under its key (a uid, "_Game" appended for game
/// avatars). The object is destroyed from outside when its avatar is released; Update then drops
/// the item.
/// </summary>
public class GOPoolItem
{
    public string Key { get; private set; }

    public GameObject GameObject { get; private set; }

    public virtual void Create(GameObject prefab, string key)
    {
        Key = key;
        GameObject = Object.Instantiate(prefab);
        GameObject.name = prefab.name;
    }

    public virtual void Release()
    {
        if (GameObject)
            CommonTools.DestoryObject(GameObject);
        GameObject = null;
    }
}
