/*
 * Callback contract for scene switches, back presses, file load state and user info changes.
 */
namespace AvatarProject
{
    public interface IMessageCallback
    {
        void switchScene(string sceneParam);
        void onBackPressed();
        void fileLoadState(int state);
        void selfInfoChanged(string userInfo);
    }
}
