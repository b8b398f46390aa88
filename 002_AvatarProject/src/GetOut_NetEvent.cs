/*
 * NetEvent form of GetOutNetEvent, using the same ID 2012.
 */
using UnityEngine;

public class GetOut_NetEvent : NetEvent
{
    public GetOut_NetEvent()
    {
        ID = 2012;
    }
}
