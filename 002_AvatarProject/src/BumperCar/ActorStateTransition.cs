/*
 * Actor kinds (player or AI) and the names of actor state transitions.
 */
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
}
