/*
 * Serializable signal event; its constructor sets message ID to 2005.
 */
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;

[System.Serializable]
public class ApplyOnMicroNetEvent : SingnaleNetEvent
{
    public ApplyOnMicroNetEvent()
    {
        ID = 2005;
    }
}
