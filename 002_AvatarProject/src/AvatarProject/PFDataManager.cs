/*
 * Static helpers that move face bone data between scene transforms, protobuf messages and files,
 * and pass it on for upload. Saving gathers bone transforms or BoneData into SenseTimeBoneData
 * entries and wraps them, with the current version, in a PFSenseTimeJsonData. The result is
 * written to the persistent bone file or a given path; the default save also raises the upload and
 * on-save events. Loading reads the bytes back and parses them. JudgeFaceDataVersion replaces
 * stored data whose version is missing or stale with a downloaded default. Downloads run as
 * coroutines through Coroutines.Run.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Google.Protobuf;
using UnityEngine.Networking;

namespace AvatarProject
{
    public class PFDataManager
    {
        /// <summary>
        /// Address of the default face data, used when stored face data has no version or an old
        /// one.
        /// </summary>
        private const string DefaultFaceDataUrl = "https://media.avatarcdn.example/image/PitchFaceData/DefaultPFData.bd";

        /// <summary>
        /// Parses through a fresh message's descriptor parser; the new instance only supplies the
        /// parser and is replaced by the result. Malformed bytes make the parser throw.
        /// </summary>
        public static PFSenseTimeJsonData ReadProtoBufferData(byte[] bytes)
        {
            PFSenseTimeJsonData pfSenseTimeJsonData = new PFSenseTimeJsonData();
            pfSenseTimeJsonData = (PFSenseTimeJsonData)((IMessage)pfSenseTimeJsonData).Descriptor.Parser.ParseFrom(bytes);
            return pfSenseTimeJsonData;
        }


        #region 保存数据

        /// <summary>
        /// 导出编辑后的自捏数据到Asset文件夹下
        /// </summary>
        public static void SaveBoneData(Transform avatar, Dictionary<string, BoneData> boneTransData = null,
            Action<bool> _callBack = null)
        {
            // The animator is disabled so it cannot drive the bones while their local values are
            // read. It is re-enabled only after the write, so an exception in between leaves it
            // off.
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar.gameObject,
                false);
            List<SenseTimeBoneData> stBoneData = new List<SenseTimeBoneData>();
            // With no dictionary, bones are captured from the live transforms that
            // FindChildsEndWithPatName returns for p_R, p_L and p_N. Otherwise the dictionary's
            // BoneData values are used.
            if (boneTransData == null)
            {
                Transform[] trans = avatar.FindChildsEndWithPatName("p_R", "p_L", "p_N");
                for (int i = 0; i < trans.Length; i++)
                {
                    InitBoneDataByTrans(stBoneData, trans[i]);
                }
            }
            else
            {
                foreach (var transData in boneTransData)
                {
                    if ((object)avatar != (object)transData)
                        InitBoneDataByData(stBoneData, transData.Value);
                }
            }

            // Writes the bone file before raising the upload event, whose handler pushes that same
            // file.
            WriteDataToLocal(stBoneData, _callBack);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar.gameObject, true);
        }

        /// <summary>
        /// Like SaveBoneData, but it always captures live transforms and writes to the caller's
        /// path with optional slider info. It raises no events and also stores the bytes on the
        /// main avatar.
        /// </summary>
        public static void SaveBoneDataToPath(Transform avatar, string path,
            List<HandlePointInfo> sliderInfo = null)
        {
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar.gameObject,
                false);
            List<SenseTimeBoneData> stBoneData = new List<SenseTimeBoneData>();
            Transform[] trans = avatar.FindChildsEndWithPatName("p_R", "p_L", "p_N");
            for (int i = 0; i < trans.Length; i++)
            {
                InitBoneDataByTrans(stBoneData, trans[i]);
            }

            WriteDataToLocal(stBoneData, path, sliderInfo);
            AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar.gameObject, true);
        }

        /// <summary>
        /// Stores local position, Euler rotation and scale. A null transform is skipped rather than
        /// added as an empty entry.
        /// </summary>
        private static void InitBoneDataByTrans(List<SenseTimeBoneData> list, Transform trans)
        {
            SenseTimeBoneData senseTimeBoneData = new SenseTimeBoneData();
            if (trans != null)
            {
                senseTimeBoneData.BoneName = trans.name;
                senseTimeBoneData.PositionValue.CopyFrom(trans.localPosition);
                senseTimeBoneData.RotationValue.CopyFrom(trans.localEulerAngles);
                senseTimeBoneData.ScaleValue.CopyFrom(trans.localScale);
                list.Add(senseTimeBoneData);
            }
        }

        /// <summary>
        /// A null BoneData is skipped; otherwise its name and local values are assigned straight
        /// across.
        /// </summary>
        private static void InitBoneDataByData(List<SenseTimeBoneData> list, BoneData boneData)
        {
            SenseTimeBoneData tempData = new SenseTimeBoneData();
            if (boneData != null)
            {
                tempData.BoneName = boneData.Name;
                tempData.PositionValue = boneData.LocalPosition;
                tempData.RotationValue = boneData.LocalRotation;
                tempData.ScaleValue = boneData.LocalScale;
                list.Add(tempData);
            }
        }


        /// <summary>
        /// The bone file is written before the face-only upload event, which carries the caller's
        /// callback, and before the on-save event.
        /// </summary>
        private static void WriteDataToLocal(List<SenseTimeBoneData> boneTransData, Action<bool> _callBack = null)
        {
            if (!Directory.Exists(AssetsDataPath.STBonePersistenPath))
            {
                Directory.CreateDirectory(AssetsDataPath.STBonePersistenPath);
            }

            WriteBytesToFile(InitPFJsonData(boneTransData), AssetsDataPath.STBoneBytesData);
            PF_SaveDataToSvrEvent upData = new PF_SaveDataToSvrEvent();
            upData.type = EUploadDataType.OnlyFace;
            upData.CallBack = _callBack;
            EventManager.instance.Raise(upData);
            EventManager.instance.Raise(eSimpleEventID.PitchFace_OnSaveData);
            DebugHelper.Log("====================保存数据成功");
        }

        private static void WriteDataToLocal(List<SenseTimeBoneData> boneTransData, string path,
            List<HandlePointInfo> sliderInfo = null)
        {
            var pfData = InitPFJsonData(boneTransData, sliderInfo);
            var avatar = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty;
            if (avatar != null)
            {
                avatar.mFaceData = pfData.ToByteArray();
            }

            WriteBytesToFile(pfData.ToByteArray(), path);
        }

        /// <summary>
        /// Builds the message from an empty attribute set, the bone entries in list order and any
        /// slider infos. It is stamped with the current FaceData version, which
        /// JudgeFaceDataVersion later compares against.
        /// </summary>
        private static PFSenseTimeJsonData InitPFJsonData(List<SenseTimeBoneData> boneTransData,
            List<HandlePointInfo> sliderInfo = null)
        {
            PFSenseTimeJsonData pfData = new PFSenseTimeJsonData();
            pfData.AttributeSet = new SenseTimeAttrSet();

            pfData.BoneCustomDataList.AddRange(boneTransData.ToArray());
            if (sliderInfo != null)
            {
                pfData.HandlePointInfoes.AddRange(sliderInfo);
            }

            pfData.Verson = AbTypeVersion.GetAbTypeVersion("FaceData");
            return pfData;
        }

        #endregion


        #region 读取数据

        /// <summary>
        /// Converts each BoneData in the dictionary's enumeration order, writes the bone file and
        /// raises a face-only upload event with no callback and no on-save event. A null dictionary
        /// only logs an error.
        /// </summary>
        public static void SaveBoneDataToSTJson(Dictionary<string, BoneData> data)
        {
            if (data == null)
            {
                DebugHelper.LogError("there is none bone datas");
                return;
            }

            List<BoneData> boneDatas = new List<BoneData>(data.Values);
            List<SenseTimeBoneData> stBoneData = new List<SenseTimeBoneData>();
            DebugHelper.Log(boneDatas.Count);
            for (int i = 0; i < boneDatas.Count; i++)
            {
                SenseTimeBoneData tempData = new SenseTimeBoneData();
                tempData.BoneName = boneDatas[i].Name;
                tempData.PositionValue = boneDatas[i].LocalPosition;
                tempData.RotationValue = boneDatas[i].LocalRotation;
                tempData.ScaleValue = boneDatas[i].LocalScale;
                stBoneData.Add(tempData);
            }

            WriteBytesToFile(InitPFJsonData(stBoneData), AssetsDataPath.STBoneBytesData);

            PF_SaveDataToSvrEvent upData = new PF_SaveDataToSvrEvent();
            upData.type = EUploadDataType.OnlyFace;
            EventManager.instance.Raise(upData);
        }

        /// <summary>
        /// Reads the whole file as text; unlike ReadBytesFromFile, File.OpenText throws when the
        /// file is missing.
        /// </summary>
        public static string ReadTextFromFile(string path)
        {
            string jsonDataStr = String.Empty;
            StreamReader reader = File.OpenText(path);
            jsonDataStr = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            return jsonDataStr;
        }

        /// <summary>
        /// Returns null, not an empty array, for a missing file, and ReadBoneDataCmd stops on that
        /// null. Casting the length to int limits reads to files under 2 GB.
        /// </summary>
        public static byte[] ReadBytesFromFile(string path)
        {
            byte[] result = null;
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    result = new byte[fs.Length];
                    fs.Read(result, 0, (int)fs.Length);
                    fs.Close();
                }
            }

            return result;
        }
        #endregion

        #region 写入数据

        /// <summary>
        /// Serialises the message directly into the stream and flushes it to disk after deleting
        /// any existing file.
        /// </summary>
        public static void WriteBytesToFile(PFSenseTimeJsonData data, string path)
        {
            if (!Directory.Exists(AssetsDataPath.STBonePersistenPath))
            {
                Directory.CreateDirectory(AssetsDataPath.STBonePersistenPath);
            }

            //先清空
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (FileStream fsWrite = new FileStream(path, FileMode.Create,
                       FileAccess.ReadWrite))
            {
                data.WriteTo(fsWrite);
                fsWrite.Flush(true);
                DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>>>>写入成功");
            }
        }

        /// <summary>
        /// Only the persistent bone directory is created here, so a path in any other folder needs
        /// that folder to exist already.
        /// </summary>
        public static void WriteBytesToFile(byte[] bytes, string path)
        {
            if (!Directory.Exists(AssetsDataPath.STBonePersistenPath))
            {
                Directory.CreateDirectory(AssetsDataPath.STBonePersistenPath);
            }

            //先清空
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (FileStream fsWrite = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                fsWrite.Write(bytes, 0, bytes.Length);
                fsWrite.Close();
            }
        }

        //写入config数据
        public static void WriteConfigToFile(byte[] bytes, string path, string dir = null)
        {
            // A null dir falls back to the config persistent directory. The path is used as given
            // and is not joined with dir.
            dir = dir == null ? AssetsDataPath.ConfigPersistenPath : dir;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            //先清空
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (FileStream fsWrite = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                fsWrite.Write(bytes, 0, bytes.Length);
                fsWrite.Close();
            }
        }

        /// <summary>
        /// Cuts the string at its last '/' and deletes each file in that folder, leaving subfolders
        /// alone; for "a/b/c.bd" the files in "a/b" are cleared. A string with no '/' gives -1, and
        /// Remove then throws.
        /// </summary>
        public static void ClearDirFile(string dir)
        {
            int lastIndex = dir.LastIndexOf('/');
            dir = dir.Remove(lastIndex);
            if (Directory.Exists(dir))
            {
                var fileInfos = Directory.GetFiles(dir);
                DebugHelper.Log("ClearDirFile "+ dir + "  "+fileInfos.Length);
                for (int i = 0; i < fileInfos.Length; i++)
                {
                    if (File.Exists(fileInfos[i]))
                    {
                        File.Delete(fileInfos[i]);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Unparseable bytes throw before anything else happens. An empty or different version
        /// raises an upload event with the default data address, deletes the local bone file and
        /// downloads the default data to replace it. A matching version writes the given bytes as
        /// the bone file. The callback runs once on every path.
        /// </summary>
        public static void JudgeFaceDataVersion(byte[] faceData, System.Action callback)
        {
            var protoData = ReadProtoBufferData(faceData);
            if (string.IsNullOrEmpty(protoData.Verson) ||
                protoData.Verson.Equals(AbTypeVersion.GetAbTypeVersion("FaceData")) == false)
            {
                PF_SaveDataToSvrEvent upData = new PF_SaveDataToSvrEvent();
                upData.FaceDataUrl = DefaultFaceDataUrl;
                upData.CallBack = null;
                EventManager.instance.Raise(upData);

                //删除本地骨骼数据
                if (File.Exists(AssetsDataPath.STBoneBytesData))
                    File.Delete(AssetsDataPath.STBoneBytesData);

                // If the download fails callback still runs, with no local face file written.
                LoadConfigFromServer(DefaultFaceDataUrl, (datas) =>
                {
                    WriteBytesToFile(datas, AssetsDataPath.STBoneBytesData);
                    callback?.Invoke();
                }, () => callback?.Invoke());
            }
            else
            {
                WriteBytesToFile(faceData, AssetsDataPath.STBoneBytesData);
                callback?.Invoke();
            }
        }

        /// <summary>
        /// Returns immediately; results arrive later through the callbacks.
        /// </summary>
        public static void LoadConfigFromServer(string url, Action<byte[]> action, Action onFail = null)
        {
            Coroutines.Run(GetConfigFile(url, action, onFail));
        }
        /// <summary>
        /// On an HTTP or network error, onFail runs if given; otherwise the error is only logged
        /// and neither callback runs. On success, action receives the response body bytes.
        /// </summary>
        private static IEnumerator GetConfigFile(string url, Action<byte[]> action,Action onFail = null)
        {
            UnityWebRequest webRequest = UnityWebRequest.Get(url);
            yield return webRequest.SendWebRequest();

            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (onFail == null)
                {
                    DebugHelper.LogError(webRequest.error);
                }
                else
                {
                    onFail();
                }
            }
            else
            {
                action?.Invoke(webRequest.downloadHandler.data);
            }
        }
    }
}
