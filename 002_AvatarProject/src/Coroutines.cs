/*
 * Lets code outside a MonoBehaviour start and stop coroutines through one hidden runner component,
 * made on the first Run and kept across scene loads. Stop does nothing before any Run, since it
 * reads mRunner and never creates the runner.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour, on one hidden runner object kept across
/// scene loads.
/// </summary>
public static class Coroutines
{
    private class CoroutineRunner : MonoBehaviour
    {
    }

    private static CoroutineRunner mRunner;

    private static CoroutineRunner Runner
    {
        get
        {
            // Unity's == also reports a destroyed runner as null, so a fresh one is made then.
            if (mRunner == null)
            {
                var go = new GameObject("Coroutines");
                Object.DontDestroyOnLoad(go);
                mRunner = go.AddComponent<CoroutineRunner>();
            }
            return mRunner;
        }
    }

    public static Coroutine Run(IEnumerator routine)
    {
        return Runner.StartCoroutine(routine);
    }

    public static void Stop(Coroutine coroutine)
    {
        if (coroutine != null && mRunner != null)
        {
            mRunner.StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Matches by the enumerator instance that was passed to Run.
    /// </summary>
    public static void Stop(IEnumerator routine)
    {
        if (routine != null && mRunner != null)
        {
            mRunner.StopCoroutine(routine);
        }
    }
}
