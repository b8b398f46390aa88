using System.Collections.Generic;
using System.IO;
using AvatarProject;

/// <summary>
/// AvatarCreater's user data: the server data each user's avatar was built from, and the local
/// user's configuration once its info arrives (dress configs and dress data, which also count
/// towards the app's init, makeup, and the face file: the saved one is downloaded, checked against
/// the current face-data version once it is known, and replaced by the default when outdated).
/// </summary>
public class AvatarDataController
{
    private readonly Dictionary<string, S2CCommonData> mPitchFaceDatas = new Dictionary<string, S2CCommonData>();

    public void AddPitchFaceData(string uid, S2CCommonData data)
    {
        if (uid == null)
            return;
        mPitchFaceDatas[uid] = data;
    }

    public S2CCommonData GetPitchFaceData(string uid)
    {
        S2CCommonData data;
        mPitchFaceDatas.TryGetValue(uid, out data);
        return data;
    }

    public void RemovePitchFaceData(string uid)
    {
        mPitchFaceDatas.Remove(uid);
    }

    public void RequestConfig()
    {
        var user = MonoSingleton<AvatarManager>.instance.UserInfo;
        if (user == null)
            return;

        DressDataMgr.Instance.LoadDressData();
        DressDataMgr.Instance.EmbeedInNativeInitData();
        MonoSingleton<AvatarTextureManager>.instance.FromJson();

        if (!string.IsNullOrEmpty(user.face))
        {
            PFDataManager.LoadConfigFromServer(user.face,
                bytes => JudgeFaceData(bytes),
                () => DebugHelper.LogWarning("RequestConfig: face data download failed: " + user.face));
        }
        else
        {
            // No saved face: the local file is checked the same way; none at all takes the default.
            var local = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
            JudgeFaceData(local ?? new byte[0]);
        }
    }

    /// <summary>
    /// The face file is judged against the FaceData version of version.txt, which is fetched only
    /// once a user is set: until it is known, the judgement waits, a few frames at a time.
    /// </summary>
    private void JudgeFaceData(byte[] bytes)
    {
        if (string.IsNullOrEmpty(AbTypeVersion.GetAbTypeVersion("FaceData")))
        {
            AvatarManager.Manager<TimerManager>().AddFramer(3, 1, (int seq) => JudgeFaceData(bytes));
            return;
        }
        PFDataManager.JudgeFaceDataVersion(bytes, OnFaceDataReady);
    }

    /// <summary>
    /// The local face file is current: the local user's avatar, if built, takes it, and the face
    /// pinch reads it again.
    /// </summary>
    private void OnFaceDataReady()
    {
        var creater = AvatarManager.Manager<AvatarCreater>();
        var main = creater == null ? null : creater.MainAvatarProperty;
        if (main == null || main.go == null)
            return;
        main.mFaceData = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
        PitchFaceManager.ChangeAvatarWithJson(main);
        AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().UpdatePF();
    }
}
