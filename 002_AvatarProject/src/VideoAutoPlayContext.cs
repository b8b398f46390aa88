/// <summary>
/// Holds the moment item and its data for one video slot. PlayVideo records the URL and starts
/// playback on the item, and ResetVideoImg calls ShowVideo on it when an item is set.
/// </summary>
public class VideoAutoPlayContext
{
    protected MomentItem mMomentItem;

    protected MomentData m_itemData;

    public MomentData item_data
    {
        get
        {
            return m_itemData;
        }
    }
    public MomentItem momentItem
    {
        get
        {
            return mMomentItem;
        }
    }

    protected string currentItemPlayURL = "";
    public void PlayVideo(string url)
    {
        currentItemPlayURL = url;
        mMomentItem.PlayVideoIfHave(url);
    }

    public void ResetVideoImg()
    {
        if (mMomentItem!=null)
        {
            mMomentItem.ShowVideo();
        }
    }
}
