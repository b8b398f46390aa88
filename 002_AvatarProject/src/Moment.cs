/// <summary>
/// Thumbnail and id of a feed post.
/// </summary>
public class Moment
{
    public string image;//缩略图
    public int momentId;//动态id
}

public class Sender
{
    public string city;

    public string name;//用户nickName
    public int uid;//用户userId

    public string province;//发送方的省份



    public string icon;//用户头像icon
    public string bgColor;

    public int birth;//生日

    /// <summary>
    /// Gender uses 0 for male and 1 for female.
    /// </summary>
    public int gender;//性别    0:male,1:female

    public string sign;//个性签名
}
