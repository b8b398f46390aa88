/*
 * Defines an AvatarEvent subclass whose only data is the Texture2D in its public field.
 */
namespace AvatarProject
{
    public class ChangBGColorEvent : AvatarEvent
    {
        public UnityEngine.Texture2D tex;
    }
} 
