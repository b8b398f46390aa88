/*
 * Signal event whose constructor fixes its message ID at 2001.
 */
using UnityEngine;

public class AgreeVideoNetEvent : SingnaleNetEvent
{
    public AgreeVideoNetEvent()
    {
        ID = 2001;
    }
}
