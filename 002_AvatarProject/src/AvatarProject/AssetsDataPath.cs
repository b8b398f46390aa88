/*
 * Works out, once per process, the file and URL paths the avatar code reads and writes: config
 * match files, face bone data, head, pose and portrait textures, and an external AR folder. Server
 * paths are compile-time string joins of one root and the config file names. Local paths are
 * static fields filled by the static constructor, mostly from Application.persistentDataPath. The
 * two texture URL getters read the current user's info from the AvatarManager singleton, so that
 * singleton and its UserInfo must be set before they are called.
 */
using System.IO;
using LitJson;
using UnityEngine;

namespace AvatarProject
{
    public class AssetsDataPath
    {
        public static string STBonePersistenPath;
        public static string STBoneBytesData;

        public static string ConfigPersistenPath;

        /// <summary>
        /// Starts with a slash because the storage roots it is joined to have no trailing slash,
        /// e.g. "/storage/emulated/0" + this = "/storage/emulated/0/DCIM/avatar/".
        /// </summary>
        private const string ARPathRoot = "/DCIM/avatar/";
        public const string ConfigServerPathRoot = "http://config.example/config/";
        public const string EyelidConfigFileName = "EyelidMatch.txt";
        public const string GlassConfigFileName = "GlassMatch.txt";
        public const string GirlHairMatchFileName = "GirlHairMatch.txt";
        public const string BoyHairMatchFileName = "BoyHairMatch.txt";
        public const string MustacheMatchFileName = "MustacheMatch.txt";
        public const string RegionMatchFileName = "region.json";

        /// <summary>
        /// Each server path uses the same file name as the matching local path built below, so the
        /// remote and local copy of a config differ only in their root.
        /// </summary>
        public const string EyelidMatchServerPath = ConfigServerPathRoot + EyelidConfigFileName;
        public const string GlassMatchServerPath = ConfigServerPathRoot + GlassConfigFileName;
        public const string GirlHairMatchServerPath = ConfigServerPathRoot + GirlHairMatchFileName;
        public const string MustacheMatchServerPath = ConfigServerPathRoot + MustacheMatchFileName;
        public const string BoyHairMatchServerPath = ConfigServerPathRoot + BoyHairMatchFileName;
        public const string RegionServerPath = ConfigServerPathRoot + RegionMatchFileName;

        public static string RegionLocalPath;
        public static string HeadTexLocalPath;
        public static string PortraitTexLocalPath;
        public static string PoseTexLocalPath;
        public static string PoseTexesLocalPath;
        public static string EyelidMatchLocalPath;
        public static string GlassMatchLocalPath;
        public static string GirlHairMatchLocalPath;
        public static string MustacheMatchLocalPath;
        public static string BoyHairMatchLocalPath;
        public static string ARResPath;
        /// <summary>
        /// Runs once, before the first use of any static member; the local path fields stay null
        /// only until then.
        /// </summary>
        static AssetsDataPath()
        {

            // The trailing slash lets each config file name be appended directly, e.g.
            // ConfigPersistenPath + "region.json".
            ConfigPersistenPath = Application.persistentDataPath + "/Config/";

            RegionLocalPath = ConfigPersistenPath + RegionMatchFileName;

            EyelidMatchLocalPath = ConfigPersistenPath + EyelidConfigFileName;
            GlassMatchLocalPath = ConfigPersistenPath + GlassConfigFileName;

            MustacheMatchLocalPath = ConfigPersistenPath + MustacheMatchFileName;
            GirlHairMatchLocalPath = ConfigPersistenPath + GirlHairMatchFileName;
            BoyHairMatchLocalPath = ConfigPersistenPath + BoyHairMatchFileName;

            STBonePersistenPath = Application.persistentDataPath + "/PitchFace/";
            // The bone data file sits inside the PitchFace folder, so that folder must exist
            // before the file is written.
            STBoneBytesData = STBonePersistenPath + "STJsonByteData.bd";

            HeadTexLocalPath = Application.persistentDataPath + "/HeadTex.png";
            PoseTexLocalPath = Application.persistentDataPath + "/PoseTex.png";
            PortraitTexLocalPath = Application.persistentDataPath + "/PortraitTex.png";
            // A folder with a trailing slash, unlike the three single texture files above it.
            PoseTexesLocalPath = Application.persistentDataPath + "/PosTex/";
            // Outside Android the root returned is empty, so this becomes ARPathRoot alone.
            ARResPath = GetAndroidInternalFilesDir() + ARPathRoot;
        }


        /// <summary>
        /// Returns the user's icon value as stored, with no check; throws if the singleton or its
        /// UserInfo is null.
        /// </summary>
        public static string GetServerHeadTexPath()
        {

            return MonoSingleton<AvatarManager>.instance.UserInfo.icon;
        }
        internal static void Active()
        {
        }

        /// <summary>
        /// Same lookup as GetServerHeadTexPath, but returns the pose value.
        /// </summary>
        public static string GetServerPoseTexPath()
        {

            return MonoSingleton<AvatarManager>.instance.UserInfo.pose;
        }

        /// <summary>
        /// The candidate roots are tried in order, and the first existing directory wins. If none
        /// exists on Android, the app's own storage is used; on any other platform the result is an
        /// empty string.
        /// </summary>
        public static string GetAndroidInternalFilesDir()
        {
            // Order matters: "/storage" is the parent of the first three entries, so it is only
            // picked when none of them exists.
            string[] roots = new string[] { "/storage/emulated/0", "/storage/sdcard0", "/storage/sdcard1", "/storage", "/sdcard", "/mnt/sdcard" };
            if (Application.platform == RuntimePlatform.Android)
            {
                // Kept as the result when no root in the list exists.
                string Tf_path = Application.persistentDataPath;
                for (int i = 0; i < roots.Length; i++)
                {
                    if (Directory.Exists(roots[i]))
                    {
                        Tf_path = roots[i];
                        break;
                    }
                }

                return Tf_path;
            }
            else
            {
                return "";
            }
        }
    }
}
