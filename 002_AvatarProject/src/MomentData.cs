using System;

/// <summary>
/// The author of a moment or comment, as the server sends it.
/// </summary>
[Serializable]
public class UserData
{
    public int uid;
    public string name;
    public string icon;
    public int gender;
    public int birth;
    public string sign;
    public string desc;
    public bool followed;
}

/// <summary>
/// One moment (feed post): its author, text, pictures or video, place and counts.
/// </summary>
[Serializable]
public class MomentData
{
    public long id;
    public UserData user;
    public string text;
    public string[] images;
    public string video;
    public string videoCover;
    public string location;
    public long createTime;
    public int likeCount;
    public int commentCount;
    public bool liked;

    /// <summary>
    /// Makes the text showable: none becomes empty, Windows line breaks become plain ones.
    /// </summary>
    public void ReviseText()
    {
        text = string.IsNullOrEmpty(text) ? string.Empty : text.Replace("\r\n", "\n").Trim();
    }
}

/// <summary>
/// Raised when the author of a moment in a list is tapped: the item's index and the author's uid.
/// </summary>
public class MomentClickItemEvent : AvatarEvent
{
    public int itemIndex;
    public string uid;

    public MomentClickItemEvent(int itemIndex, string uid)
    {
        this.itemIndex = itemIndex;
        this.uid = uid;
    }
}

/// <summary>
/// The media of a moment that a MomentItem shows.
/// </summary>
[Serializable]
public class MomentItemData
{
    public string[] images;
    public string video;
    public string videoCover;
}

/// <summary>
/// A comment as the server sends it; parent is the comment it answers.
/// </summary>
[Serializable]
public class CommentItemData
{
    public long id;
    public string text;
    public long createTime;
    public UserData user;
    public CommentItemData parent;
}

/// <summary>
/// A comment row of the moment detail: parentName/parentId name the user it answers.
/// </summary>
public class CommentData
{
    public long id;
    public string text;
    public long createTime;
    public UserData user;
    public string parentName;
    public int parentId;
}

/// <summary>Answer of /moment/detail.</summary>
public class CommentDetailData
{
    public int code;
    public string message;
    public MomentData data;
}

/// <summary>Answer of /comment/list.</summary>
public class CommentItemInfo
{
    public int code;
    public string message;
    public CommentItemData[] data;
}
