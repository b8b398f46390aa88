/*
 * Holds a map chunk's start row and column, centre point and chunk position.
 */
using Google.Protobuf.WellKnownTypes;
using UnityEngine;

public class MapEditorChunk : MonoBehaviour
{
    public int startColIndex;
    public int startRowIndex;
    public Vector3 center;
    public int chunkRow;
    public int chunkCol;
}
