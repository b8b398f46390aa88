/*
 * MonoBehaviour whose Start reads three PNG files from fixed disk paths into textures. It then
 * builds a texture from a solid green pixel array and saves it as a PNG through
 * GameBodyTextureCombine.SavePNG; Update does nothing.
 */
using UnityEngine;
using System.IO;


public class GenerateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        string origin_file_path = "E:/Work/Avatar/avatarProject/Assets/Art/model/Material/body.png";
        string over_file_path = "E:/Work/Avatar/avatarProject/Assets/Art/model/Material/lipstick_000.png";
        string over2_file_path = "E:/Work/Avatar/avatarProject/Assets/Art/model/Material/eyebrow.png";

        Texture2D origin_tex = GetTexture(origin_file_path);
        Texture2D over_tex = GetTexture(over_file_path);
        Texture2D over2_tex = GetTexture(over2_file_path);

        Texture2D combine_tex = new Texture2D(1024, 1024);
        Color[] son_colors = new Color[1024 * 1024];
        for (int i = 0; i < 1024; ++i)
        {
            for (int j = 0; j < 1024; ++j)
            {
                // Row-major fill at index i*1024+j, every pixel green.
                son_colors[i * 1024 + j] = Color.green;
            }
        }
        combine_tex.Resize(512, 512);
        combine_tex.SetPixels(son_colors);

        GameBodyTextureCombine.SavePNG(combine_tex, @"E:/combine.png");
    }

    void Update ()
    {
    }

    /// <summary>
    /// Reads the whole file into memory and decodes it with LoadImage, which replaces the 1024 by
    /// 1024 starting size with the image's own dimensions.
    /// </summary>
    Texture2D GetTexture(string name)
    {
        Stream stream = new FileStream(name, FileMode.Open, FileAccess.Read);
        int length = (int)stream.Length;
        byte[] buffer = new byte[length];
        stream.Read(buffer, 0, length);
        stream.Close();
        stream.Dispose();

        Texture2D texture = new Texture2D(1024, 1024);
        texture.LoadImage(buffer);
        texture.ApplyReadOnly();
        return texture;
    }
}
