/*
 * Form request for editing the user's pose, answered with S2CBaseData. Each write-only property
 * sets one form field, and the constructor gives "pose" a default.
 */
using AvatarProject;

public class PoseEditRequest : Client2ServerRequest<S2CBaseData>
{
    protected override string url => "/user/pose/edit";

    public PoseEditRequest()
    {
        formDic["pose"] = "zhaoshou";
    }

    public string pose
    {
        set { formDic["pose"] = value; }
    }

    public string icon
    {
        set { formDic["icon"] = value; }
    }

    public string figure
    {
        set { formDic["figure"] = value; }
    }

    public string portrait
    {
        set { formDic["portrait"] = value; }
    }
}
