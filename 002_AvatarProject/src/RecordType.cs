/// <summary>
/// Analytics value of a wonder-camera video shot: 1 start, 2 end.
/// </summary>
public enum RecordType
{
    rvideoshotStart = 1,
    rvideoshotEnd = 2,
}
