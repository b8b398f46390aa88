/*
 * Small extension helpers for toggling GameObjects and reducing vectors.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public static class GameObjectExtension
{
	public static void CustomSetActive(this GameObject obj, bool bActive)
	{
		// Null objects are ignored, and SetActive runs only on a real change.
		if (null != obj && obj.activeSelf != bActive)
			obj.SetActive(bActive);
	}
    public static Vector2 xy(this Vector3 vec3)
    {
        return new Vector2(vec3.x, vec3.y);
    }
}
