// Stand-in for UnityEngine.Playables: the namespace the code imports; no playable graph is built.
namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }
}
