/*
 * Shows one user's moments in a FairyGUI virtual list that loads pages of MomentData from the
 * "/moment/list" request, ten items per page. Open sets the user and page, restores any cached
 * JSON list and requests the next page; pulling down starts again from page 1, pulling up appends
 * the next page. Rendered items are wrapped in MomentDetailContent objects kept per index, and
 * tapping one opens the moment detail scene. curPageIndex, childItemIndex, listStr and refreshLen
 * are shared between loading, tap handling and SaveData, which trims the last page and serializes
 * the rest so the list can be rebuilt when it is opened again.
 */
using FairyGUI;
using System.Collections.Generic;
using LitJson;

namespace AvatarProject
{
    /// <summary>
    /// 个人小世界动态列表管理
    /// </summary>
    public class PersonalMomentList
    {
        /// <summary>
        /// Passed by ref to the auto-play handle constructor, which receives a copy of its value at
        /// that moment.
        /// </summary>
        public int videoItemIndex = -1;
        private const int MAX_ITEM_COUNT = 10; 
        private MomentAutoPlayVideoHandle mMomentAutoPlayVideoHandle;
        private List<MomentData> list_jds = new List<MomentData>();  //外面的list，上下拉刷新的数据
        /// <summary>
        /// MomentDetailContent per item index, so Reset can remove every one that was created.
        /// </summary>
        private Dictionary<int, MomentDetailContent> mMomentDeatilItemList = new Dictionary<int, MomentDetailContent>();
        private string userId;  //动态所属用户ID
        /// <summary>
        /// Size of the last page that arrived; SaveData removes that many items from the end.
        /// </summary>
        private int refreshLen; //每次上下拉获取的数据个数

        public int curPageIndex;    //当前的请求个数
        public int childItemIndex;  //当前选中的item在list中的真实索引
        public string listStr; //下拉刷新的Json数据
        public bool isClick;   //是否点击进入大图详情

        public GList momentList;    //外面的list
        public PersonalMomentList(GComponent CurrentCom)
        {
            momentList = CurrentCom.GetChild("list").asList;
            // Virtual mode reuses list objects, so onRenderItem must refill recycled ones.
            momentList.itemRenderer = onRenderItem;
            momentList.SetVirtual();
            momentList.scrollPane.onPullUpRelease.Add(OnPullUpRelease);
            momentList.scrollPane.onPullDownRelease.Add(OnPullDownRelease);
            mMomentAutoPlayVideoHandle = new MomentAutoPlayVideoHandle(momentList, ref videoItemIndex);
        }

        /// <summary>
        /// 请求动态数据
        /// </summary>
        /// <param name="_user_id">动态用户ID</param>
        /// <param name="pageIndex">请求当前页码</param>
        /// <param name="itemIndex">数据实例下标</param>
        public void Open(string _user_id, string listInfo, int pageIndex, int itemIndex)
        {
            userId = _user_id;
            // Page 0 is treated as page 1.
            curPageIndex = pageIndex == 0 ? 1 : pageIndex;
            childItemIndex = itemIndex;
            isClick = false;
            if(listInfo != null)    //返回不为空
            {
                // Cached items are restored first and the requested page is appended after them.
                GetData(listInfo);
            }
            getFeedList();
        }

        /// <summary>
        /// 清除list数据
        /// </summary>
        private void ClearData()
        {
            momentList.numItems = 0;
            curPageIndex = 1;
            childItemIndex = 0;
        }

        public void Update()
        {
            if (mMomentAutoPlayVideoHandle != null)
            {
                mMomentAutoPlayVideoHandle.Update();
            }
        }

        /// <summary>
        /// 清除Close（） 退出当前面板
        /// </summary>
        public void Clear()
        {
            if (mMomentAutoPlayVideoHandle != null)
            {
                mMomentAutoPlayVideoHandle.Clear();
                mMomentAutoPlayVideoHandle = null;
            }
            if (momentList != null)
            {
                momentList.scrollPane.onPullDownRelease.Remove(OnPullDownRelease);
                momentList.scrollPane.onPullUpRelease.Remove(OnPullUpRelease);
            }               
            Reset();           
            ClearData();   
        }

        public void Reset()
        {
            // Runs before the list is emptied so listStr can capture the loaded items.
            SaveData();     //保存数据
            list_jds.Clear();
            momentList.numItems = 0;
            foreach (var kvp in mMomentDeatilItemList)
            {
                kvp.Value.RemoveMomentDetailContent();
            }
            mMomentDeatilItemList.Clear();
            AvatarManager.Manager<WebTexManager>().ClearNTexs();
        }

        private void showFeedList(JsonData _list_jd)
        {
            for (int i = 0; i < _list_jd.Count; i++)
            {
                MomentData moment = JsonMapper.ToObject<MomentData>(_list_jd[i].ToJson());
                moment.ReviseText();
                list_jds.Add(moment);              
            }
            // The list only grows once the data reaches the saved index, so the view can scroll
            // back to it; afterwards the index points at the last item, for example with 25 items
            // and index 12 it scrolls to 12 and then the index becomes 24.
            if (list_jds.Count > childItemIndex)
            {
                momentList.numItems = list_jds.Count;
                momentList.ScrollToView(childItemIndex, false, false);   //childIndex修改未点击状态
                childItemIndex = momentList.numItems - 1;
            }
        }

        /// <summary>
        /// 下拉刷新动态数据
        /// </summary>
        private void OnPullDownRelease()
        {
            // Pulling down drops all items and reloads from page 1.
            ClearData();
            list_jds.Clear();
            getFeedList();
        }

        /// <summary>
        /// 上拉刷新动态数据
        /// </summary>
        private void OnPullUpRelease()
        {
            getFeedList();
        }

        /// <summary>
        /// 列表刷新处理
        /// </summary>
        /// <param name="_idx"></param>
        /// <param name="_gObj"></param>
        void onRenderItem(int _idx, GObject _gObj)
        {
            // The virtual list can ask for an index that has no data yet; such a slot is left as
            // it is.
            if (_idx >= list_jds.Count)
            {
                return;
            }
            MomentItemData momentItem = InitMomentItemData(_idx);
            // A new list object gets a new wrapper; a recycled one keeps its wrapper, which is
            // cleared and refilled for the new index.
            if (_gObj.data == null)
            {
                _gObj.data = new MomentDetailContent(momentItem, list_jds[_idx], _gObj.asCom, this, _idx); ;
                if (mMomentDeatilItemList.ContainsKey(_idx))
                {
                    mMomentDeatilItemList[_idx] = _gObj.data as MomentDetailContent;
                }
                else
                {
                    mMomentDeatilItemList.Add(_idx, _gObj.data as MomentDetailContent);
                }
            }
            else
            {
                (_gObj.data as MomentDetailContent).ClearData();
                (_gObj.data as MomentDetailContent).UpdateInfo(momentItem, list_jds[_idx]);
            }
            _gObj.onClick.Add(ShowMomentDetail);
        }

        /// <summary>
        /// 初始化momentItem数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private MomentItemData InitMomentItemData(int index)
        {
            var momentItem = new MomentItemData();
            momentItem.images = list_jds[index].images;
            momentItem.video = list_jds[index].video;
            momentItem.videoCover = list_jds[index].videoCover;
            return momentItem;
        }

        /// <summary>
        /// 进入动态大图详情
        /// </summary>
        /// <param name="context"></param>
        private void ShowMomentDetail(EventContext context)
        {
            var child = (GObject)context.sender;
            MomentDetailContent item = child.data as MomentDetailContent;
            // A tap already handled by the item or by the list is consumed here, and both flags
            // are reset instead of opening the detail.
            if((item.momentItem != null && item.momentItem.isClick) || isClick)
            {
                item.momentItem.isClick = false;
                isClick = false;
                return;
            }        
            isClick = true;
            InitChildItemIndex(child);
            AvatarManager.Manager<VideoPlayerManager>().StopVideo();
            MomentDetail.DetailParam m_DetailParam = new MomentDetail.DetailParam();
            // childItemIndex is a data index from the virtual list, so it picks the matching
            // moment id.
            m_DetailParam.ID = list_jds[childItemIndex].id.ToString();
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.MomentDetail, m_DetailParam);
            momentList.ScrollToView(childItemIndex);  //进入大图详情时使详情中心，方便返回
        }

        /// <summary>
        /// 设置当前选择的item在数据list中的下标
        /// </summary>
        /// <param name="gObject"></param>
        private void InitChildItemIndex(GObject gObject)
        {
            // In a virtual list the child index is a display slot, which has to be converted to
            // the data index.
            var index = momentList.GetChildIndex(gObject);
            childItemIndex = momentList.ChildIndexToItemIndex(index);
        }

        /// <summary>
        /// 动态数据请求
        /// </summary>
        private void getFeedList()
        {
            Dictionary<string, string> _body = new Dictionary<string, string>();
            _body["limit"] = MAX_ITEM_COUNT.ToString();
            _body["uid"] = userId;
            _body["page"] = curPageIndex.ToString();
            // The page request carries limit 10, the user id and the current page number.
            MonoSingleton<HttpClient>.instance.ReqPostHttp("/moment/list", _body, (_json) =>
            {
                JsonData _jd = LitJson.JsonMapper.ToObject(_json);
                // Only a 200 code with a non-empty page advances the page; failed or empty answers
                // leave it unchanged, so the same page is asked for again.
                if (_jd["code"].ToString() == "200" && _jd["data"].Count > 0)
                {
                    refreshLen = _jd["data"].Count;
                    showFeedList(_jd["data"]);
                    curPageIndex += 1; //每次请求数据+1
                }               
            });
        }

        /// <summary>
        /// 保存临时list的信息
        /// </summary>
        private void SaveData()
        {
            // curPageIndex always points one past the last loaded page, so stepping back gives
            // that page; for example after pages 1 to 3 it is 4, becomes 3, and page 3 is removed
            // so listStr keeps pages 1 and 2.
            curPageIndex--;
            if(curPageIndex > 1)
            {
                list_jds.RemoveRange(list_jds.Count - refreshLen, refreshLen);
                listStr = JsonMapper.ToJson(list_jds);
            }
        }

        /// <summary>
        /// 获取列表上次的布局信息
        /// </summary>
        /// <param name="info"></param>
        private void GetData(string info)
        {
            list_jds.Clear();
            MomentData[] _momentDatas = JsonMapper.ToObject<MomentData[]>(info);
            // Replaces the list with the cached items.
            list_jds = new List<MomentData>(_momentDatas);
        }
    }
}
