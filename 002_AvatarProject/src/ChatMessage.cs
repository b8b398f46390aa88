/// <summary>
/// One bubble of the private chat: a text (Msg), picture (Image, id = its address), voice note
/// (Voice, url = its file, time = its length) or sticker (isGif, id = the sticker id).
/// </summary>
public class ChatMessage
{
    public bool Msg;
    public bool Image;
    public bool Voice;
    public bool isGif;
    public string msg;
    public string id;
    public string url;
    public int time;
    public bool fromMe;
}

/// <summary>
/// The other user of a private chat: first only the uid, then the profile the IM plugin returns.
/// </summary>
public class BasePrivateChat
{
    private TIMUserInfo mUserInfo = new TIMUserInfo();

    public void InitUserInfo(string uid)
    {
        int id;
        int.TryParse(uid, out id);
        mUserInfo = new TIMUserInfo() { uid = id };
    }

    public void InitUserInfo(TIMUserInfo userInfo)
    {
        if (userInfo != null)
        {
            mUserInfo = userInfo;
        }
    }

    public TIMUserInfo GetUserInfo()
    {
        return mUserInfo;
    }
}
