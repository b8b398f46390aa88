/*
 * Message callbacks plus AwakeUnity, which receives a user info string.
 */
namespace AvatarProject
{
    public interface IMsgManager : IMessageCallback
    {
        void AwakeUnity(string userInfo);
    }
}
