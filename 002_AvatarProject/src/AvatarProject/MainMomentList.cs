/*
 * Loads the moment feed from the server page by page and shows it in a virtual list. Each answer
 * appends to mMoments and moves the lastItemTimeLine cursor forward. The list then renders rows on
 * demand, reusing the MomentDetailContent stored on each recycled row object. Clear undoes the
 * constructor's wiring and nulls mList, so late answers are dropped.
 */
using System.Collections.Generic;
using FairyGUI;
using LitJson;

namespace AvatarProject
{
    /// <summary>
    /// The main feed's list of moments (HttpURL.MOMENT_FEED): pages are asked for after the time
    /// line of the last moment shown (lastItemTimeLine, empty for the newest); pulling down starts
    /// again from the newest, pulling up asks for the next page. childItemIndex is the item the
    /// user opened last.
    /// </summary>
    public class MainMomentList
    {
        private const int MAX_ITEM_COUNT = 10;

        public int childItemIndex;
        public string lastItemTimeLine;
        public int videoItemIndex = -1;

        private GList mList;
        private List<MomentData> mMoments = new List<MomentData>();
        private Dictionary<int, MomentDetailContent> mItems = new Dictionary<int, MomentDetailContent>();
        private MomentAutoPlayVideoHandle mAutoPlay;

        public MainMomentList(GComponent com)
        {
            mList = com.GetChild("list").asList;
            mList.itemRenderer = OnRenderItem;
            // With a virtual list, row objects are recycled as the list scrolls, so OnRenderItem
            // must handle an object that already carries content.
            mList.SetVirtual();
            mList.scrollPane.onPullUpRelease.Add(RequestFeed);
            mList.scrollPane.onPullDownRelease.Add(MainMomentListUpdate);
            mAutoPlay = new MomentAutoPlayVideoHandle(mList, ref videoItemIndex);
            // The first request sends an empty timeLine because lastItemTimeLine is still null.
            RequestFeed();
        }

        /// <summary>Shows the newest moments again.</summary>
        public void MainMomentListUpdate()
        {
            ClearMomentItemmList();
            // The list is cleared before the cursor is reset and the request sent, so the answer
            // fills an empty list starting from the newest moment.
            lastItemTimeLine = null;
            RequestFeed();
        }

        private void RequestFeed()
        {
            var body = new Dictionary<string, string>();
            body["limit"] = MAX_ITEM_COUNT.ToString();
            body["timeLine"] = lastItemTimeLine ?? "";
            HttpClient.instance.ReqPostHttp(HttpURL.MOMENT_FEED, body, (json) =>
            {
                // An answer that arrives after Clear finds mList null and is ignored.
                if (string.IsNullOrEmpty(json) || mList == null)
                {
                    return;
                }
                JsonData jd = JsonMapper.ToObject(json);
                // A failed or non-array answer leaves both the moments and the cursor unchanged,
                // so the next pull up asks for the same page again.
                if (jd["code"].ToString() != "200" || jd["data"] == null || !jd["data"].IsArray)
                {
                    return;
                }
                for (int i = 0; i < jd["data"].Count; i++)
                {
                    var moment = JsonMapper.ToObject<MomentData>(jd["data"][i].ToJson());
                    mMoments.Add(moment);
                    // After the loop the cursor holds the createTime of the last moment in the
                    // page. For example, if a page ends at a moment with createTime 1700, the next
                    // request sends timeLine "1700". An empty page leaves the cursor unchanged.
                    lastItemTimeLine = moment.createTime.ToString();
                }
                mList.numItems = mMoments.Count;
            });
        }

        private void OnRenderItem(int index, GObject obj)
        {
            // Skips rows whose index has no moment yet.
            if (index >= mMoments.Count)
            {
                return;
            }
            var data = mMoments[index];
            var itemData = new MomentItemData() { images = data.images, video = data.video, videoCover = data.videoCover };
            var content = obj.data as MomentDetailContent;
            if (content == null)
            {
                content = new MomentDetailContent(itemData, data, obj.asCom, null, index);
                obj.data = content;
            }
            else
            {
                // A reused row drops its previous moment before it shows the new one.
                content.ClearData();
                content.UpdateInfo(itemData, data);
            }
            mItems[index] = content;
        }

        public void Update()
        {
            mAutoPlay?.Update();
        }

        /// <summary>Drops the moments shown and their items.</summary>
        public void ClearMomentItemmList()
        {
            foreach (var item in mItems)
            {
                item.Value.RemoveMomentDetailContent();
            }
            mItems.Clear();
            mMoments.Clear();
            if (mList != null)
            {
                // Setting numItems to 0 empties the virtual list so that no stale rows are
                // rendered.
                mList.numItems = 0;
            }
        }

        public void Clear()
        {
            ClearMomentItemmList();
            if (mAutoPlay != null)
            {
                mAutoPlay.Clear();
                mAutoPlay = null;
            }
            if (mList != null)
            {
                // Removing the pull handlers stops later pulls from starting requests on a cleared
                // list.
                mList.scrollPane.onPullUpRelease.Remove(RequestFeed);
                mList.scrollPane.onPullDownRelease.Remove(MainMomentListUpdate);
            }
            mList = null;
        }
    }

    /// <summary>
    /// The popup the feed's add button opens.
    /// </summary>
    public class MainMomentWindow : Window
    {
    }
}
