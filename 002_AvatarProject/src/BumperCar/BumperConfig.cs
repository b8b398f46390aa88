/*
 * A ScriptableObject asset that holds each level's data: the player's start position, AI start
 * positions and target points, copied field by field from an editor-side level description.
 */
using UnityEngine;

namespace BumperCar
{
    public class BumperConfig  : ScriptableObject
    {
        public LevelConfig[] data;
    }
    [System.Serializable]
    public class LevelConfig
    {
        public string levelName;
        public Vector3 actorPos;
        public Vector3[] aiPos;
        public Vector3[] targetPoints;
        public LevelConfig(LevelConfigEditor data)
        {
            this.levelName = data.levelName;
            this.actorPos = data.actorPos;
            this.aiPos = data.aiPos;
            this.targetPoints = data.targetPoints;
        }
    }

}
