/// <summary>
/// Marks a screen (BaseScene).
/// </summary>
public interface IScene
{
}
