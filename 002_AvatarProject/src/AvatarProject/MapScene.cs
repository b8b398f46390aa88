/*
 * Declares a scene type deriving from BaseScene that adds no members.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using UnityEngine.EventSystems;


namespace AvatarProject
{
    public class MapScene : BaseScene
    {
        
    }
}
