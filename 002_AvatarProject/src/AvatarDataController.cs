using System.Collections.Generic;
using System.IO;
using AvatarProject;

/// <summary>
/// AvatarCreater's user data: the server data each user's avatar was built from, and the local
/// user's configuration once its info arrives (dress configs and dress data, which also count
/// towards the app's init, makeup, and the face file: the saved one is downloaded, checked against
/// the current face-data version, and replaced by the default when outdated).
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
                bytes => PFDataManager.JudgeFaceDataVersion(bytes, OnFaceDataReady),
                () => DebugHelper.LogWarning("RequestConfig: face data download failed: " + user.face));
        }
        else
        {
            // No saved face: the local file is checked the same way; none at all takes the default.
            var local = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
            PFDataManager.JudgeFaceDataVersion(local ?? new byte[0], OnFaceDataReady);
        }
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
