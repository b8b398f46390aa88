/*
 * Signal event whose constructor assigns message ID 2012 on creation.
 */
using UnityEngine;

public class GetOutNetEvent : SingnaleNetEvent
{
    public GetOutNetEvent()
    {
        ID = 2012;
    }
}
