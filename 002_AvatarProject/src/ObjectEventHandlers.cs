using System;
using UnityEngine;

/// <summary>
/// Click, press and release callbacks of a scene object (ObjectInputManager.RegisteClickEvent).
/// </summary>
public class ClickEventHandler : MonoBehaviour
{
    public Action OnClickHandler;
    public Action OnPointerDownHandler;
    public Action OnPointerUpHandler;
}

/// <summary>
/// Pointer enter and exit callbacks of a scene object (ObjectInputManager.RegisteEnterEvent).
/// </summary>
public class EnterEventHandler : MonoBehaviour
{
    public Action OnPointerEnterHanlder;
    public Action OnPointerExitHanlder;
}

/// <summary>
/// Drag callback of a scene object (ObjectInputManager.RegisteDragEvent).
/// </summary>
public class DragEventHandler : MonoBehaviour
{
    public Action OnDragHandler;
}
