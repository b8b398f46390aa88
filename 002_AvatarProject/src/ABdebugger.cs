/*
 * Unity component with three public fields, disName, resType and abRef, and no behaviour of its
 * own.
 */
using UnityEngine;

public class ABDebugger : MonoBehaviour
{
    public string disName;
    public string resType;
    public int abRef;
}
