/*
 * Static helpers that attach pointer callbacks to a GameObject through handler components. Each
 * Registe method reuses the object's existing handler of that kind or adds one, then overwrites
 * its callbacks. Each Unregiste method destroys that handler. A null object is ignored throughout.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class ObjectInputManager
{
    public static void RegisteClickEvent(GameObject go, Action click = null, Action down = null, Action up = null)
    {
        if (go == null)
            return;

        var eventHander = go.GetComponent<ClickEventHandler>();
        if (eventHander == null)
        {
            eventHander = go.AddComponent<ClickEventHandler>();
        }

        // All three callbacks are assigned on every call, so any callback omitted here replaces an
        // earlier one with null.
        eventHander.OnClickHandler = click;
        eventHander.OnPointerDownHandler = down;
        eventHander.OnPointerUpHandler = up;
    }

    public static void RegisteEnterEvent(GameObject go, Action enter = null, Action exit = null)
    {
        if (go == null)
            return;

        var eventHander = go.GetComponent<EnterEventHandler>();
        if (eventHander == null)
        {
            eventHander = go.AddComponent<EnterEventHandler>();
        }
        // The same overwrite rule applies here: omitting exit clears a previously registered exit
        // callback.
        eventHander.OnPointerEnterHanlder = enter;
        eventHander.OnPointerExitHanlder = exit;
    }

    public static void RegisteDragEvent(GameObject go, Action drag = null)
    {
        if (go == null)
            return;

        var eventHander = go.GetComponent<DragEventHandler>();
        if (eventHander == null)
        {
            eventHander = go.AddComponent<DragEventHandler>();
        }

        eventHander.OnDragHandler = drag;
    }

    public static void UnregisteClickEvent(GameObject go)
    {
        if (go == null)
            return;

        var eventHander = go.GetComponent<ClickEventHandler>();
        // Unity's bool conversion is false for a missing or already destroyed component. Destroy
        // is deferred, so the component stays attached until the current frame ends.
        if (eventHander)
        {
            GameObject.Destroy(eventHander);
        }
    }

    public static void UnregisteEnterEvent( GameObject go)
    {
        if (go == null)
            return;

        var eventHander = go.GetComponent<EnterEventHandler>();
        if (eventHander)
        {
            GameObject.Destroy(eventHander);
        }
    }

    public static void UnregisteDragEvent(GameObject go)
    {
        if (go == null)
            return;
        var eventHander = go.GetComponent<DragEventHandler>();
        if (eventHander)
        {
            GameObject.Destroy(eventHander);
        }
    }
}
