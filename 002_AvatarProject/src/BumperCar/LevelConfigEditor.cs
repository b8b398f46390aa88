using UnityEngine;

namespace BumperCar
{
    /// <summary>
    /// Placed in a level scene to lay out that level: the spawn points (aiPos[0] is the player's)
    /// and the roam points the AI drive to; LevelConfig copies it into BumperConfig.
    /// </summary>
    public class LevelConfigEditor : MonoBehaviour
    {
        public string levelName;
        public Vector3 actorPos;
        public Vector3[] aiPos;
        public Vector3[] targetPoints;
    }
}
