namespace BumperCar
{
    public enum ActorType
    {
        Player,
        AI
    }

    public enum EActorStateTransition
    {
        NullTransition,
        Born,
        ToRun,
        ToPush,
        ToBackUp,
        ToDie
    }

    /// <summary>
    /// The order differs from EActorStateTransition (RunState is 3, ToRun is 2), so casting between
    /// the two enums mismatches them.
    /// </summary>
    public enum EActorStateID
    {
        NullState,
        BornState,
        PushState,
        RunState,
        BackUpState,
        DieState,
        Ready
    }
}
