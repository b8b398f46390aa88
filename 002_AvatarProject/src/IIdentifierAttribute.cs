/// <summary>
/// Exposes a key of type T used as an attribute's registration ID.
/// </summary>
public interface IIdentifierAttribute<T>
{
    //主键
    T ID { get; }
}
