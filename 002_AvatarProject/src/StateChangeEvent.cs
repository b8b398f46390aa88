/*
 * Events for the recorder. StateChangeEvent carries the requested REC_STATE, which RecorderFactory
 * handles by switching states. RecorderRemixOnFinishEvent carries a remix success flag. Each
 * constructor fixes its own EventID.
 */
using UnityEngine;

public class StateChangeEvent : AvatarEvent
{
    public REC_STATE ERecStateType = REC_STATE.State_NONE;
    public StateChangeEvent()
    {
        EventID = eSimpleEventID.RecorderChangeState;
    }
}

public class RecorderRemixOnFinishEvent : AvatarEvent
{
    public bool isSuccess;
    public RecorderRemixOnFinishEvent()
    {
        EventID = eSimpleEventID.RecorderRemixOnFinish;
    }
}
