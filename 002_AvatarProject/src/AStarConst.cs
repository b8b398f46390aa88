using System.IO;
using UnityEngine;

/// <summary>
/// Names of a level's walk-map files: the map header "&lt;scene&gt;_astar" and one chunk file
/// "&lt;scene&gt;_chunk&lt;index&gt;" per 256x256-cell chunk; loaded by these names as game resources, or from
/// the editor folder as files with the ".bytes" extension.
/// </summary>
public static class AStarConst
{
    public static string GetAStarDataPath(string sceneName)
    {
        return sceneName + "_astar";
    }

    public static string GetChunkFileName(string sceneName, int chunkIndex)
    {
        return sceneName + "_chunk" + chunkIndex;
    }

    /// <summary>The map header file the map editor saves, under the data folder's AStarData/&lt;scene&gt;.</summary>
    public static string GetAStartEditDataPath(string sceneName)
    {
        return Path.Combine(Path.Combine(Path.Combine(Application.dataPath, "AStarData"), sceneName), GetAStarDataPath(sceneName));
    }
}
