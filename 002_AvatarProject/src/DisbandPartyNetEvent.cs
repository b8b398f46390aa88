/*
 * Signal event stamped with message ID 2013 when it is constructed.
 */
using UnityEngine;

public class DisbandPartyNetEvent : SingnaleNetEvent
{
    public DisbandPartyNetEvent()
    {
        ID = 2013;
    }
}
