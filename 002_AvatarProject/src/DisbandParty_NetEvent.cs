/*
 * NetEvent variant that carries the same ID 2013 as DisbandPartyNetEvent.
 */
using UnityEngine;

public class DisbandParty_NetEvent : NetEvent
{
    public DisbandParty_NetEvent()
    {
        ID = 2013;
    }
}
