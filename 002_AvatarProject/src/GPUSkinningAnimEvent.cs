/*
 * Frame-indexed event id whose CompareTo returns 1 when this frame index is lower or equal, so a
 * sort puts higher frame indices first.
 */
using UnityEngine;

[System.Serializable]
public class GPUSkinningAnimEvent : System.IComparable<GPUSkinningAnimEvent>
{
    public int frameIndex;
    public int eventId;

    public int CompareTo(GPUSkinningAnimEvent other)
    {
        if (this.frameIndex <= other.frameIndex)
            return 1;
        return -1;
    }
}
