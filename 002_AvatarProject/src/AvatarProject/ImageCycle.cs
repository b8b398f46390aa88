using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// The round inner image of the AR camera's shutter button (RecordPanel_CO scales it when a photo is taken).
    /// </summary>
    public class ImageCycle : MonoBehaviour
    {
    }
}
