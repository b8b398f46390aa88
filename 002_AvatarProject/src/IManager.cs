/// <summary>
/// A manager registered in AvatarManager.RegisterManager: Init once after registration, then
/// Update and LatedUpdate every frame once a user is set; Clear and Reset drop its state.
/// </summary>
public interface IManager
{
    void Init();
    void Update();
    void LatedUpdate();
    void Clear();
    void Reset();
}
