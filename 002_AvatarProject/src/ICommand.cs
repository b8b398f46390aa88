/// <summary>
/// A command that EventManager runs when the event it is registered for is raised; body is the
/// event.
/// </summary>
public interface ICommand
{
    void Execute(object body);
}
