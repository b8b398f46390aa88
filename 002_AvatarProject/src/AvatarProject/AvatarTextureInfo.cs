using System;
using UnityEngine;

namespace AvatarProject
{
    /// <summary>
    /// Pairs a texture, or a fallback colour, with the json part that is saved. The colour and
    /// JsonData.color are meant to describe the same value.
    /// </summary>
    public class AvatarTextureInfo : ICloneable
    {
        // The texutre to apply in the material
        private Texture2D tex;
        // If the texture is null, use this instead
        private Color color;

        // The data to translate to json
        private TextureInfoJsonData jsonData = new TextureInfoJsonData();

        public AvatarTextureInfo(string type = "", string col = "#FFFFFF")
        {
            // If col does not parse, the raw string is still saved while the colour field does not
            // match it.
            jsonData.color = col;
            jsonData.type = type;

            // Update the color attribute by the color string
            ColorUtility.TryParseHtmlString(col, out color);
        }

        // Override the Clone function
        // We can not use  the MemberwiseClone because we have member variable attributes
        public object Clone()
        {
            // The Texture is shared by reference. Only jsonData gets a fresh copy, which replaces
            // the one made by the constructor.
            return new AvatarTextureInfo()
            {
                Texture = this.Texture,
                color = this.color,
                jsonData = jsonData.Clone() as TextureInfoJsonData,
            };
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                // When set the color attribute
                //  use the color to set the color string attribute for jsonData
                JsonData.color = "#" + ColorUtility.ToHtmlStringRGB(value);
            }
        }

        public Texture2D Texture
        {
            get { return tex; }
            set { tex = value; }
        }

        public TextureInfoJsonData JsonData { get => jsonData; }
        public void SetjsonData(TextureInfoJsonData data)
        {
            // This swaps the object by reference and does not reparse the colour, so Color keeps
            // its old value until HexFmtColor is set.
            jsonData = data;
        }

        public string Type
        {
            get { return jsonData.type; }
            private set { jsonData.type = value; }
        }

        public string HexFmtColor
        {
            get { return jsonData.color; }
            set
            {
                jsonData.color = value;
                // If the texture type is bgcolor, it will use the color string directly in the decoration level
                // We don't need to change the color attribute to string
                if (this.JsonData.type != EMenuType.bgcolor.ToString())
                {
                    // When set the color string attribute,
                    // we need to convert the color string to color attribute,
                    // if not, the selector's button sprite won't change, 
                    // then when we want to undo to the previous step, bug appears
                    ColorUtility.TryParseHtmlString(value, out color);
                }
            }
        }

        public string TextureName
        {
            get { return jsonData.textureName; }
            set { jsonData.textureName = value; }
        }
    }
}
