// Stand-in for FairyGUI (UIPanel): the component that shows a package component in a scene object. Nothing sets its
// package in this build, so ui stays null unless code or a test sets it.
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        public GComponent ui { get; set; }
    }
}
