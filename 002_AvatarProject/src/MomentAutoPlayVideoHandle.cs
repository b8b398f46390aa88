/*
 * Watches a FairyGUI list's scroll events and, once scrolling stops, asks VideoPlayerManager to
 * auto-play a video among the list's children. The constructor subscribes the handlers and Clear
 * removes them. The owner must call Update each frame for playback to start.
 */
using FairyGUI;

public class MomentAutoPlayVideoHandle
{

    public MomentAutoPlayVideoHandle(GList list, ref int handleItem)
    {
        // The ref value is copied into the field, so later changes made through AutoPlay stay in
        // the field and don't reach the caller's variable.
        mHandleItem = handleItem;
        mList = list;
        mList.onTouchEnd.Add(onTouchEnd);
        mList.scrollPane.onScroll.Add(onScroll);
        mList.scrollPane.onScrollEnd.Add(onScrollEnd);
    }

    public void Clear()
    {
        mList.onTouchEnd.Remove(onTouchEnd);
        mList.scrollPane.onScroll.Remove(onScroll);
        mList.scrollPane.onScrollEnd.Remove(onScrollEnd);
    }

    GList mList;

    bool isTouchEnd;
    bool isScrollEnd;


    void onScrollEnd()
    {
        isScrollEnd = true;
    }

    void onScroll()
    {
        isTouchEnd = false;
        isScrollEnd = false;
    }

    void onTouchEnd()
    {
        isTouchEnd = true;
    }

    public void Update()
    {

        // Fires once per scroll stop; onScroll clears the flag again when a new scroll begins.
        if (isScrollEnd)
        {
            AutoPlay();
            isScrollEnd = false;
            isTouchEnd = false;
        }
    }

    public void AutoPlay()
    {
        AvatarManager.Manager<VideoPlayerManager>().AutoPlayVideoHandle(ref mHandleItem, mList.GetChildren());
    }

    private int mHandleItem = -1;
}
