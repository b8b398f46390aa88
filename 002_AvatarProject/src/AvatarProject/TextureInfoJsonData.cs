using System;

namespace AvatarProject
{
    /// <summary>
    /// Plain public fields so the object can be written to and read back from json.
    /// </summary>
    [Serializable]
    public class TextureInfoJsonData : ICloneable
    {
        // The resources's name is the type of the data
        // 1. For the decoration object, the resources is in the application's patch and inside the project
        //      The resources path is relative to the project, like: "resources/avatarResources/eyeliner/<name>"

        // 2. For the bg, the bgcolor is set inside the project, but the specified color was save somewhere else
        //      The resources is calculated as the color item inside the palete, like "#E08F98"
        public String textureName;

        // The color to render on the texture or calculate the color     
        public String color;

        // The menu type, refer to the EMenuType
        public String type;

        // Implement the ICloneable interface
        public object Clone()
        {
            // A shallow copy is enough because every field is an immutable string.
            return MemberwiseClone();
        }
    }
}
