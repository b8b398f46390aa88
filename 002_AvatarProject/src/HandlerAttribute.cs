/// <summary>
/// 消息服务器处理程序标签基类
/// </summary>
using System;

/// <summary>
/// ID simply reads mMessageID, the key AttributeHandler.RegisterAttribute stores the handler under.
/// </summary>
public class HandlerAttribute : Attribute, IIdentifierAttribute<int>
{
    // 函数的MsgID
    public int mMessageID;

    public int ID { get { return mMessageID; } }


    // 构造函数
    public HandlerAttribute(int InMessageID)
    {
        mMessageID = InMessageID;
    }
}

/// <summary>
/// 场景实例化标签
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class SceneHandlerAttribute : HandlerAttribute, IIdentifierAttribute<int>
{
    /// <summary>
    /// These three values are only stored and exposed here.
    /// </summary>
    public string PackageURL
    {
        get { return mPackageURL; }
    }

    public string ComponentName
    {
        get { return mComponentName; }
    }

    /// <summary>
    /// SceneMode.None unless the constructor is given a mode.
    /// </summary>
    public AvatarProject.SceneData.SceneMode CurSceneMode
    {
        get { return mSceneMode; }
    }

    private string mPackageURL;
    private string mComponentName;
    private AvatarProject.SceneData.SceneMode mSceneMode;

    //MessageID：作为注册时的Key
    public SceneHandlerAttribute(int InMessageID, string PackageURL, string ComponentName, AvatarProject.SceneData.SceneMode mode = AvatarProject.SceneData.SceneMode.None)
        : base(InMessageID)
    {
        mMessageID = InMessageID;
        this.mPackageURL = PackageURL;
        this.mComponentName = ComponentName;
        this.mSceneMode = mode;
    }

    /// <summary>
    /// The ESceneName value is cast to int and becomes the message ID.
    /// AttributeHandler.IsVaildScene therefore filters scenes by that number.
    /// </summary>
    public SceneHandlerAttribute(AvatarProject.SceneData.ESceneName scene, string PackageURL, string ComponentName, AvatarProject.SceneData.SceneMode mode = AvatarProject.SceneData.SceneMode.None)
        : this((int)scene, PackageURL, ComponentName, mode)
    {
    }
}
