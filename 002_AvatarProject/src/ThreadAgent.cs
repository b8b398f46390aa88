using UnityEngine;

/// <summary>
/// The object that runs callbacks of other threads on the main thread.
/// </summary>
public class NGCallbackHelper : MonoBehaviour
{
}

/// <summary>
/// Holds the helper the input adaptation set up.
/// </summary>
public static class ThreadAgent
{
    public static NGCallbackHelper Agent { get; private set; }

    public static void SetAgent(NGCallbackHelper agent)
    {
        Agent = agent;
    }
}
