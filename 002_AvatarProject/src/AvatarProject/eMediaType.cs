namespace AvatarProject
{
    /// <summary>
    /// The host's media kinds in the latest-photo answer (RecordPanel_CO.MediaBean.type): 0 picture, 1 video.
    /// </summary>
    public enum eMediaType
    {
        IMAGE = 0,
        VIDEO = 1,
    }
}
