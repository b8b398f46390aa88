/*
 * Stores left-hand, right-hand and body quaternion arrays and copies them element by element into
 * another instance, creating the destination or its arrays when needed; valid reports whether all
 * three arrays are set.
 */
using UnityEngine;
class BodyRotation
{
    public void Copy(ref BodyRotation dstRotation)
    {
        // A null destination is replaced through the ref parameter by a new instance.
        if (dstRotation == null) dstRotation = new BodyRotation();
        CopyQuaternionArray(leftHandQuats, ref dstRotation.leftHandQuats);
        CopyQuaternionArray(rightHandQuats, ref dstRotation.rightHandQuats);
        CopyQuaternionArray(bodyQuats, ref dstRotation.bodyQuats);
    }
    static public void CopyQuaternionArray(Quaternion[] sourceArray, ref Quaternion[] dstArray)
    {
        // A null source makes the destination null too.
        if (sourceArray == null)
        {
            dstArray = null;
            return;
        }
        // An existing destination array is reused only when lengths match, so a 5-element source
        // into a 3-element destination gets a new 5-element array.
        if (dstArray == null || sourceArray.Length != dstArray.Length)
        {
            dstArray = new Quaternion[sourceArray.Length];
        }
        for (int i = 0; i < dstArray.Length; i++)
        {
            dstArray[i] = sourceArray[i];
        }
    }

    public Quaternion[] leftHandQuats;
    public Quaternion[] rightHandQuats;
    public Quaternion[] bodyQuats;

    /// <summary>
    /// Checks only that the arrays are non-null, not their lengths.
    /// </summary>
    public bool valid()
    {
        return (leftHandQuats != null && rightHandQuats != null && bodyQuats != null);
    }
}
