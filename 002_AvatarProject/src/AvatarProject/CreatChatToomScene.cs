/*
 * Declares an empty BaseScene subclass with no scene handler attribute.
 */
using UnityEngine;
using FairyGUI;
namespace AvatarProject
{
    public class CreatChatToomScene : BaseScene
    {
        
    }
}
