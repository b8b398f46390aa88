/*
 * Resolves model, database and sticker file paths under Unity's streaming assets folder, and
 * offers small helpers to read and write those files. Each path getter combines
 * FROM_MODEL_ROOT_PATH with a relative constant. The face-pinch getters choose between file pairs
 * using the Use240FacePinchDb flag. The static constructor creates 2D and 3D folders under the
 * persistent data path before any member of the class is first used. Reading comes in three
 * styles: a coroutine that yields on a web request when the path is a URL, plain synchronous file
 * reads, and GetModelBytes, which blocks while a WWW request completes.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/*
 * 文件IO相关帮助类。
 */
public delegate void OnReadFileDone(byte[] data);
public class STAssetsModelHelper
{   
    // 人脸模型
    public const string MODEL_NAME_ACTION = "senseme/M_SenseME_Action_5.5.1.model";

    public const string MODEL_NAME_EYEBALL_CONTOUR = "senseme/M_Align_Deepface_240_Eye_And_Iris_2.0.0.model"; 

    // 舌头模型
    public const string MODLE_NAME_TONGUE = "senseme/M_Align_DeepFace_Tongue_1.0.0.model";

    public const string MODEL_NAME_FACE_EXTRA = "senseme/M_SenseME_Face_Extra_Avatar_5.12.0.model";
    // 人体
    public const string MODEL_NAME_BODY_FOURTEEN = "M_SenseME_Body_Fourteen_1.2.0.model";
    // 手势
    public const string MODEL_NAME_HAND = "M_SenseME_Hand_5.0.0.model";

    public const string MODEL_NAME_AVATAR_CORE = "senseme/M_SenseME_Avatar_Core_2.0.0.model";

    public const string MODEL_NAME_BODY_73_POINTS = "M_SenseME_Body_Contour_73_1.2.0.model";
    // 手掌关键点
    public const string MODEL_NAME_HAND_SKELETON = "M_SenseME_Hand_Skeleton_3d_Full_1.5.2.model";
    // 106人脸关键
    public const string MODEL_NAME_FACE = "senseme/M_SenseME_Face_Video_5.3.3.model";

    //auto face pinch
    //240 database
    public static bool Use240FacePinchDb = true;
    /// <summary>
    /// The 106 and 240 variants come in pairs. getFacePinchEyebrowDbPath and
    /// getFacePinchDatabasePath each pick one file of a pair based on Use240FacePinchDb.
    /// </summary>
    public const string AFP_EYEBROW_DB_PATH = "senseme/auto_face_pinch/database_eyebrow.txt";
    public const string AFP_EYEBROW_240_DB_PATH = "senseme/auto_face_pinch/Controllers.txt";
    public const string AFP_DATABASE_PATH = "senseme/auto_face_pinch/database.txt";
    public const string AFP_DATABASE_240_PATH = "senseme/auto_face_pinch/database_ops_240.txt";
    public const string AFP_STANDARD_106_PATH = "senseme/auto_face_pinch/align.conf";

    //device model
    public const string MODEL_GLASS_PATH = "senseme/M_Attribute_Glass_1.4.0.model";
    public const string MODEL_GIRL_HAIR_PATH = "senseme/M_Attribute_hairstyle_girl_1.1.0.model";
    public const string MODLE_BOY_HAIR_PATH = "senseme/M_Attribute_hairstyle_boy_1.1.0.model";
    public const string MDOEL_MUST_PATH = "senseme/M_Attribute_Mustache_1.5.1.model";
    public const string MODEL_EYELID_PATH = "senseme/M_Attribute_Eyelid_1.1.0.model";
    public const string MODEL_FACE_ATTRIBUTE_PATH = "senseme/M_SenseME_Attribute_1.0.1.model";
    public const string MODEL_AVATAR_HELP = "senseme/M_SenseME_Avatar_Help_new.model";

    public const string MODEL_NAME_BODY = "senseme/M_SenseME_Body_5.5.6.1.model";
    public const string MODEL_NAME_RGB_3D = "senseme/M_SenseME_Body_3d_Compact_2.1.0.model";
    public const string MODEL_NAME_RGBD_3D = "senseme/M_SenseME_Body_3d_RGBD_1.0.2.model";

    // 贴纸
    public static string STICKER_NAME_HULUWA = System.IO.Path.Combine("2D", "huluwa.zip");

    public static string STICKER_NAME_CAT = System.IO.Path.Combine("2D", "cat.zip");

    public static string STICKER_NAME_BUNNY = System.IO.Path.Combine("2D", "bunny.zip");

    /// <summary>
    /// Path.Combine uses the running platform's separator, so this yields avatar/fox.bs on
    /// Unix-like systems and avatar\fox.bs on Windows.
    /// </summary>
    public static string STICKER_NAME_AVATAR = System.IO.Path.Combine("avatar", "fox.bs");

    //AR
    public static string FROM_MODEL_ROOT_PATH = Application.streamingAssetsPath;

    public const string MODEL_ROOT_PATH = "";

    /// <summary>
    /// Destination root for written files. initDirectory builds its 2D and 3D subfolders here, and
    /// writeFileToPersistentPath writes under the same Application.persistentDataPath.
    /// </summary>
    public static string TO_MODEL_ROOT_PATH = Application.persistentDataPath;

    /// <summary>
    /// Static field initializers run before this body, so TO_MODEL_ROOT_PATH is already set when
    /// initDirectory reads it. The folders are therefore created once, on first use of the class.
    /// </summary>
    static STAssetsModelHelper()
    {
        initDirectory();
    }

    #region 人脸模型信息 
    /// <summary>
    /// Returns null when the file does not exist. The initial 2x2 size does not limit the result,
    /// because LoadImage resizes the texture to the decoded image. The texture is created with
    /// mipmaps and in sRGB space, since the linear flag is false.
    /// </summary>
    public static Texture2D LoadIMG(string filePath)
    {
        Texture2D mTexture = null;
        if (System.IO.File.Exists(filePath))
        {
            byte[] filedata = System.IO.File.ReadAllBytes(filePath);
            mTexture = new Texture2D(2, 2, TextureFormat.RGBA32, true, false);
            mTexture.LoadImage(filedata);
        }
        return mTexture;
    }

    public static void initDirectory()
    {
        // Each folder is created only when missing, so repeated calls leave existing folders and
        // their files untouched.
        if (!System.IO.Directory.Exists(System.IO.Path.Combine(STAssetsModelHelper.TO_MODEL_ROOT_PATH,"2D")))
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(STAssetsModelHelper.TO_MODEL_ROOT_PATH,"2D"));
        }
        if(!System.IO.Directory.Exists(System.IO.Path.Combine(STAssetsModelHelper.TO_MODEL_ROOT_PATH, "3D")))
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(STAssetsModelHelper.TO_MODEL_ROOT_PATH, "3D"));
        }
    }

    #endregion

    #region 文本，二进制文件读写
    /// <summary>
    /// 从StreamingAssets目录中读取文件
    /// </summary>
    /// <param name="fileName">相对于streamingAssetsPath目录中的相对路径</param>
    /// <param name="onDone">读取完成返回的byte[]数据</param>
    public static System.Collections.IEnumerator readFromStreamingAssets(string fileName, OnReadFileDone onDone)
    {
        string streamingPath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        byte[] data;

        // A path with a scheme goes through UnityWebRequest instead of System.IO. This is the case
        // on Android, where streaming assets live inside the package and System.IO cannot open
        // them.
        if (streamingPath.Contains("://") || streamingPath.Contains(":///"))
        {
            // 使用UnityWeb从StreamingAsset中加载文件
            UnityWebRequest www = UnityWebRequest.Get(streamingPath);
            // Yielding lets the coroutine resume on a later frame once the request completes.
            // Callers must therefore run it through StartCoroutine, because calling an iterator
            // method directly executes none of its body.
            yield return www.SendWebRequest();
            data = www.downloadHandler.data;
            www.Dispose();
        }
        else
        {
            // This branch has no yield, so the whole read and the onDone call finish during the
            // coroutine's first step.
            data = System.IO.File.ReadAllBytes(streamingPath);
        }

        // A null callback is skipped, and the data just read is then discarded.
        if (onDone != null)
        {
            onDone(data);
        }
    }

    public static void writeFileToPersistentPath(byte[] data, string fileName)
    {
        // WriteAllBytes overwrites any existing file of the same name. Folders named in fileName
        // must already exist; initDirectory ensures this only for 2D and 3D.
        string pf = System.IO.Path.Combine(Application.persistentDataPath, fileName);//文件的路径
        System.IO.File.WriteAllBytes(pf, data);//生成文件
    }

    #endregion
    /// <summary>
    /// GetHumanAction模型
    /// </summary>
    /// <returns>The human action model path.</returns>
    public static string getHumanActionModelPath()
    {
        // Paths like this are built but never checked for existence. A missing model only shows up
        // when the file is read.
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_ACTION);
        return mModelPath;
    }

    /// <summary>
    /// 前额头顶模型路径
    /// </summary>
    public static string getFaceExtraModelPath()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_FACE_EXTRA);
        return mModelPath;
    }

    /// <summary>
    /// 获取虚拟角色人脸模型
    /// </summary>
    /// <returns>The avatar model path.</returns>
    public static string getAvatarModelPath()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_AVATAR_CORE);
        return mModelPath;
    }

    public static string getAvatarHelpModelPath()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_AVATAR_HELP);
        return mModelPath;
    }
    /// <summary>
    ///return auto_face_pinch eyebrow model database path
    /// </summary>
    public static string getFacePinchEyebrowDbPath()
    {
        // With the flag true, which is its initial value, Controllers.txt is returned. Set the
        // flag to false before calling to get database_eyebrow.txt instead.
        if (Use240FacePinchDb)
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, AFP_EYEBROW_240_DB_PATH);
        }
        return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, AFP_EYEBROW_DB_PATH);


    }

    /// <summary>
    ///return auto_face_pinch model database path
    /// </summary>
    public static string getFacePinchDatabasePath()
    {
        // Reads the same flag as getFacePinchEyebrowDbPath, so the two getters always pick from
        // the same family: both 240 files or both older files.
        if (Use240FacePinchDb)
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, AFP_DATABASE_240_PATH);
        }
        return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, AFP_DATABASE_PATH);


    }

    /// <summary>
    ///return auto_face_pinch standard 106 align model path, align database corresponded with this model
    /// </summary>
    public static string getFacePinchStandard106Path()
    {
        return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, AFP_STANDARD_106_PATH);
    }

    /// <summary>
    /// 获取舌头模型
    /// </summary>
    /// <returns>The tongue model path.</returns>
    public static string getTongueModelPath()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODLE_NAME_TONGUE);
        return mModelPath;
    }
    /// <summary>
    /// 虚拟形象3D模型
    /// </summary>
    /// <returns>The avatar 3d model path.</returns>
    public static string getAvatar3dModel()
    {
        // Unlike the other getters, this one combines the root with a static field,
        // STICKER_NAME_AVATAR, rather than a const model name.
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, STICKER_NAME_AVATAR);
        return mModelPath;
    }
    /// <summary>
    /// 人体模型
    /// </summary>
    /// <returns>The body model path.</returns>
    public static string getBodyModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_BODY);

        return mModelPath;
    }
    /// <summary>
    /// RGB摄像头三维人体模型
    /// </summary>
    /// <returns>The RGB 3D model path.</returns>
    public static string getRGB3DModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_RGB_3D);

        return mModelPath;
    }

    /// <summary>
    /// RGBD摄像头三维人体模型
    /// </summary>
    /// <returns>The RGBD 3D model path.</returns>
    public static string getRGBD3DModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_RGBD_3D);

        return mModelPath;
    }

    public static string getHandSkeletonModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_HAND_SKELETON);

        return mModelPath;
    }
    public static string getFaceModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_FACE);

        return mModelPath;
    }
    public static string getIrisModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_NAME_EYEBALL_CONTOUR);

        return mModelPath;
    }

    public static string getFaceFeatureModel(string type)
    {
        // Matching is exact and case-sensitive. Any other string, for example "glass" or null,
        // falls through to MDOEL_MUST_PATH.
        if (type == "Eyelid")
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_EYELID_PATH);
        }
        else if (type == "Glass")
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_GLASS_PATH);
        }
        else if (type == "Hair_boy")
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODLE_BOY_HAIR_PATH);

        }
        else if (type == "Hair_girl")
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_GIRL_HAIR_PATH);
        }
        else
        {
            return System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MDOEL_MUST_PATH);

        }
    }

    public static string getFaceAttributeModel()
    {
        string mModelPath = System.IO.Path.Combine(FROM_MODEL_ROOT_PATH, MODEL_FACE_ATTRIBUTE_PATH);
        return mModelPath;
    }

    /// <summary>
    /// Blocks the calling thread in a spin loop until the WWW request finishes, then reads its
    /// bytes before disposing of it.
    /// </summary>
    public static byte[] GetModelBytes(string filePath)
    {

        byte[] datas = null;

        
            var www1 = new WWW(filePath);
            while (!www1.isDone) { }
            datas = www1.bytes;
            www1.Dispose();
            return datas;
    }
}
