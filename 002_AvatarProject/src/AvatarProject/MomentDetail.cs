/*
 * Shows one moment and its comments in a scene, where the user can like the moment, follow its
 * author, open profiles and post or reply to comments. Open keeps the moment id from DetailParam
 * and requests the moment detail. That response starts the first comment page, and each later page
 * loads when the list is pulled up and released. Comments are merged, re-sorted newest first and
 * feed a virtual list: item 0 is the moment header and every other item is a comment.
 * MomentDetailContent owns the header's text, media and like state; the scene creates it once per
 * load and removes it on Reset or after a successful post.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using LitJson;
using AvatarProject;

namespace AvatarProject 

{
    //动态详情界面
    [SceneHandler(21, "HomePackage", "MomentDetail", SceneData.SceneMode.None)]
    public class MomentDetail : BaseScene
    {
        /// <summary>
        /// Header content controller. It is built on the first render of item 0 and set back to
        /// null whenever the data is reloaded, so the next render of item 0 builds it again.
        /// </summary>
        private MomentDetailContent mMomentDetailContent;

        /// <summary>
        /// Scene parameter that Open expects; ID is the moment id sent with the detail, comment
        /// list and publish requests.
        /// </summary>
        public class DetailParam : SceneParam
        {
            public string ID;
        }

        private GList detailList;
        private GTextInput input_txt;
        private GTextField input_txt_backup;
        private GObject inputBg;
        private GButton followBtn;
        private Controller followBtnCtrl;

        private const int MAX_ITEM_COUNT = 10;             //每一页的数目
        /// <summary>
        /// signStr and signPic are parallel arrays: GetSign returns the symbol at the same index as
        /// the matching name, so both must keep the same order and the same twelve entries.
        /// </summary>
        private List<string> signStr = new List<string> { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座", "水瓶座", "双鱼座" };
        private string[] signPic = new string[] { "♈", "♉", "♊", "♋", "♌", "♍", "♎", "♏", "♐", "♑", "♒", "♓" };

        private string momentId;
        private MomentData m_itemData;
        private List<CommentData> m_commentList;
        private int curCommentId = -1;
        /// <summary>
        /// Next comment page to request. It starts at 1 and advances only after a page comes back
        /// with code 200.
        /// </summary>
        private int commentInfoIndex = 1;
        /// <summary>
        /// Position in m_commentList of the comment being replied to, or -1 for a top-level
        /// comment.
        /// </summary>
        private int selectedCommentIndex = -1;
        /// <summary>
        /// Set when a head is clicked to open a profile. While it is true, comment clicks no longer
        /// choose a reply target, and only Open clears it.
        /// </summary>
        private bool isClickHead;
        private float inputBg_Y;

        public override void Start(SceneParam param)
        {
            CurrentCom.MakeFullScreen(true);

            detailList = CurrentCom.GetChild("list").asList;
            detailList.itemProvider = OnItemProvider;
            detailList.itemRenderer = OnItemRender;
            // Virtual mode reuses item objects, so OnItemRender must rebuild each item from the
            // data at its index.
            detailList.SetVirtual();
            // Pulling past the bottom and releasing requests the next comment page.
            detailList.scrollPane.onPullUpRelease.Add(RequestCommentInfo);

            inputBg = CurrentCom.GetChild("input_bg");
            inputBg_Y = inputBg.y;
            input_txt = CurrentCom.GetChild("input_txt").asTextInput;
            input_txt_backup = CurrentCom.GetChild("input_txt_backup").asTextField;
            EmojiManager.emojiManagers.InputField(input_txt);
            input_txt.onFocusIn.Add(() => {
            });
            input_txt.onFocusOut.Add(() => {
            });
            CurrentCom.GetChild("issue_btn").onClick.Add(OnIssueClick);

            // Paired with RemoveInputAndMoveCom in Reset.
            AvatarManager.Manager<InputAdaptManager>().SetInputAndMoveCom(input_txt, inputBg);

            base.Start(param);
        }

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open();
            // Expects a DetailParam; the moment id it carries is kept for every later request.
            DetailParam param = sceneParam as DetailParam;
            momentId = param.ID;
            // Resets the per-moment state so nothing from a previous opening carries over.
            m_commentList = new List<CommentData>();
            isClickHead = false;
            curCommentId = -1;
            commentInfoIndex = 1;
            selectedCommentIndex = -1;
            // Starts the chain: detail response, then comment page 1, then list rendering.
            RequstMomentDetail();
            detailList.scrollPane.ScrollUp();
        }

        public override void Reset()
        {
            base.Reset();
            AvatarManager.Manager<InputAdaptManager>().RemoveInputAndMoveCom(input_txt, inputBg);
           
            // Drops the header content, which also stops any playing video through
            // MomentDetailContent.ClearData.
            ClearData();
        }

        private void RequstMomentDetail()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["id"] = momentId;
            // The response is read as CommentDetailData and its data becomes the header model.
            // Comments are requested only after this arrives, so m_itemData is set before item 0
            // renders.
            HttpClient.instance.ReqPostHttp("/moment/detail", param, (json) => {
                CommentDetailData data = JsonMapper.ToObject<CommentDetailData>(json);
                m_itemData = data.data;
                RequestCommentInfo();
            });
        }

        private void RequestCommentInfo()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["limit"] = MAX_ITEM_COUNT.ToString();
            param["page"] = commentInfoIndex.ToString();
            param["momentId"] = momentId;
            HttpClient.instance.ReqPostHttp("/comment/list", param, (json) => {
                CommentItemInfo itemInfo = JsonMapper.ToObject<CommentItemInfo>(json);
                // Other codes are ignored and leave the page index unchanged, so the next pull-up
                // asks for the same page again.
                if (itemInfo.code == 200)
                {
                    commentInfoIndex++;
                    for (int i = 0; i < itemInfo.data.Length; i++)
                        CheckCommentInfo(itemInfo.data[i]);

                    CommentData[] array = m_commentList.ToArray();
                    // The whole list is re-sorted by createTime, descending, after each page is
                    // appended. For example, times 5, 9, 7 end up as 9, 7, 5, so
                    // selectedCommentIndex refers to positions after this sort.
                    Array.Sort(array, delegate (CommentData x, CommentData y) { return -(x.createTime.CompareTo(y.createTime)); });
                    m_commentList = new List<CommentData>(array);

                    SetRenderDetailList();
                }
            });
        }

        /// <summary>
        /// Every comment is stored as a non-parent entry; the parent's fields only feed its reply
        /// label.
        /// </summary>
        private void CheckCommentInfo(CommentItemData data)
        {
             
            m_commentList.Add(InitCommentData(data, false));
        }

        /// <summary>
        /// With isParent true the entry copies data.parent's fields instead of data's own. With
        /// false, a parent that has a user supplies parentName and parentId, which ShowCommentItem
        /// uses to show the text as a reply.
        /// </summary>
        private CommentData InitCommentData(CommentItemData data, bool isParent)
        {
            CommentData info = new CommentData();
            info.createTime = isParent ? data.parent.createTime : data.createTime;
            info.text = isParent ? data.parent.text : data.text;
            info.user = isParent ? data.parent.user : data.user;
            info.id = isParent ? data.parent.id : data.id;
            if (data.parent != null && data.parent.user != null && !isParent)
            {
                info.parentName = data.parent.user.name;
                info.parentId = data.parent.user.uid;
            }

            return info;
        }

        /// <summary>
        /// Follows the moment's author by uid; on code 200 only the button state switches to
        /// followed.
        /// </summary>
        private void RequestFollow()
        {

            Dictionary<string, string> param = new Dictionary<string, string>();
            param["fUid"] = m_itemData.user.uid.ToString();
            HttpClient.instance.ReqPostHttp("/relation/follow", param, (json) => {
                JsonData j = JsonMapper.ToObject(json);
                if (j["code"].ToString() == "200")
                {
                    SetFollowCtrl(true);
                }
            });
        }

        private void RequestIssueComment()
        {
            // Empty input sends nothing.
            if (string.IsNullOrEmpty(input_txt.text))
            {
                return;
            }

            Dictionary<string, string> param = new Dictionary<string, string>();
            param["text"] = input_txt.text;
            if (selectedCommentIndex == -1)
            {
                // "0" marks a top-level comment rather than a reply.
                param["parentId"] = "0";
            }
            else
            {
                param["parentId"] = m_commentList[selectedCommentIndex].id.ToString();
            }
            param["momentId"] = momentId;
            HttpClient.instance.ReqPostHttp("/comment/publish", param, (json) => {
                JsonData j = JsonMapper.ToObject(json);
                if (j["code"].ToString() == "200")
                {
                    // On success everything reloads from page 1: the header is torn down, comments
                    // and input are cleared, and the detail request runs again, so the new comment
                    // appears in sorted order.
                    if (mMomentDetailContent != null)
                    {
                        mMomentDetailContent.RemoveMomentDetailContent();
                    }
                    mMomentDetailContent = null;
                    m_commentList.Clear();
                    m_itemData = null;
                    input_txt.text = string.Empty;
                    input_txt_backup.text = string.Empty;
                    selectedCommentIndex = -1;
                    commentInfoIndex = 1;
                    RequstMomentDetail();

                    
                }
            });
        }

        private void ClearData()
        {
            if(mMomentDetailContent!=null)
            {
                mMomentDetailContent.RemoveMomentDetailContent();
            }
            mMomentDetailContent = null;

            m_commentList.Clear();
            m_itemData = null;
        }

        private void SetRenderDetailList()
        {
            int count = m_commentList.Count;
            // There is always one more item than there are comments, because index 0 is the
            // header. For example, 3 comments give 4 items and none gives just the header.
            detailList.numItems = count == 0 ? 1 : count + 1;
        }

        private string OnItemProvider(int index)
        {
            // Index 0 uses the header item resource and every other index uses the comment item
            // resource; this split must match OnItemRender.
            if (index == 0)
                return "ui://yg1fbq7eeam671";
            else
                return "ui://yg1fbq7eeam670";
        }

        private void OnItemRender(int index, GObject gObject)
        {
            GComponent item = gObject.asCom;
            if (index == 0)
            {
                ShowUserInfo(item);
                ShowMomentDetailContent(item);
            }
            else
            {
                // Comments are offset by one for the header, so list index 1 shows
                // m_commentList[0].
                ShowCommentItem(index - 1, item);
            }

            // Recomputes the list bounds after content of varying height is filled in.
            detailList.EnsureBoundsCorrect();
        }

        private void ShowUserInfo(GComponent gComponent)
        {
            ShowHeadItem(gComponent.GetChild("head").asCom, m_itemData.user);
            gComponent.GetChild("name_txt").text = m_itemData.user.name;
            // Age is the current year minus the first four characters of birth, parsed as an
            // integer. It is prefixed by a male sign for gender 1 and a female sign for any other
            // value.
            string txt = (m_itemData.user.gender == 1 ? "♂ " : "♀ ") + (DateTime.Now.Year - int.Parse(m_itemData.user.birth.ToString().Substring(0, 4))) + " 岁";
            ShowInfoBySex(gComponent.GetChild("sex_txt").asCom, txt, m_itemData.user.gender);
            // GetSign returns null for an unknown sign name, which leaves only a space before the
            // name.
            ShowInfoBySex(gComponent.GetChild("constellation_txt").asCom, GetSign(m_itemData.user.sign) + " " + m_itemData.user.sign, m_itemData.user.gender);
            followBtn = gComponent.GetChild("follow_btn").asButton;
            ShowFollowBtn();
        }

        /// <summary>
        /// Loads the avatar asynchronously. Set replaces any earlier handler, so a reused item
        /// opens only this user's profile.
        /// </summary>
        private void ShowHeadItem(GComponent head, UserData userInfo)
        {
            AvatarManager.Manager<WebTexManager>().GetNTexture(userInfo.icon, nTex => {
                head.GetChild("icon").asLoader.texture = nTex;
            });
            head.onClick.Set(() => {
                OnClickHeadItem(userInfo.uid.ToString());
            });
        }

        private void ShowInfoBySex(GComponent gComponent, string info, int sex)
        {
            // The controller page is sex minus one: gender 1 selects page 0 and gender 2 selects
            // page 1.
            gComponent.GetController("bg_ctrl").selectedIndex = sex - 1;
            gComponent.GetChild("name").text = info;
        }

        private string GetSign(string sign)
        {
            int index = signStr.FindIndex(str => { return sign.Equals(str); });
            return index != -1 ? signPic[index] : null;
        }

        private void ShowFollowBtn()
        {
            // Hidden on the current user's own moment. Once the author is followed the button is
            // untouchable and no click handler is added.
            followBtn.visible = m_itemData.user.uid == AvatarManager.instance.UserInfo.uid ? false : true;
            followBtnCtrl = followBtn.GetController("grey_ctrl");
            followBtn.touchable = !m_itemData.user.followed;
            SetFollowCtrl(m_itemData.user.followed);
            if (!m_itemData.user.followed)
                followBtn.onClick.Add(RequestFollow);
        }

        private void SetFollowCtrl(bool isFollow)
        {
            followBtn.selected = isFollow;
            // Keeps the selected state and the grey controller in step: page 1 when followed, page
            // 0 when not.
            followBtnCtrl.selectedIndex = isFollow ? 1 : 0;
        }

        private void ShowMomentDetailContent(GComponent gComponent)
        {
            MomentItemData mcdata = new MomentItemData();
            mcdata.video = m_itemData.video;
            mcdata.images = m_itemData.images;
            mcdata.videoCover = m_itemData.videoCover;
            // Builds the header only if none exists, so re-rendering item 0 while scrolling does
            // not rebuild its media.
            if (mMomentDetailContent == null)
                mMomentDetailContent = new MomentDetailContent(mcdata, m_itemData, gComponent.GetChild("momentContent").asCom);
        }

        private void OnClickHeadItem(string uid)
        {
            // isClickHead stops OnClickCommentContentTxt from choosing a reply target; the scene
            // then switches to the profile.
            isClickHead = true;
            PersonAgeScene.PersonAgeParam param = new PersonAgeScene.PersonAgeParam();
            param.UserID = uid;
            AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.PersonAgeScene, param);
        }

        private void ShowCommentItem(int index, GComponent gComponent)
        {
            ShowHeadItem(gComponent.GetChild("head").asCom, m_commentList[index].user);
            gComponent.GetChild("name_txt").text = m_commentList[index].user.name;            
            // createTime goes through its string form to a double, which CommonTools.GetDataTime
            // turns into a DateTime.
            System.DateTime dateTime = CommonTools.GetDataTime(double.Parse(m_commentList[index].createTime.ToString()));            
            gComponent.GetChild("time_txt").text = string.Format("{0}月{1}日 {2}:{3}", dateTime.Month,
                dateTime.Day, dateTime.Hour, dateTime.Minute);
            GComponent content_txt = gComponent.GetChild("content_txt").asCom;
            // Turns on emoji rendering for the rich text field before its text is set.
            EmojiManager.emojiManagers.TextField(content_txt.GetChild("content").asRichTextField);

            // A reply shows the parent's name inside a blue UBB color tag before its text; a
            // top-level comment shows only its text.
            content_txt.GetChild("content").text = m_commentList[index].parentName == null ? m_commentList[index].text : string.Format("回复[color=#3891F9]{0}[/color]：{1}", m_commentList[index].parentName, m_commentList[index].text);
            gComponent.GetChild("content").asGroup.EnsureBoundsCorrect();
            gComponent.EnsureBoundsCorrect();
            gComponent.onClick.Add(OnClickCommentContentTxt);
        }

        private void OnClickCommentContentTxt(EventContext context)
        {
            // Because the list is virtual, the sender's child index is converted to an item index,
            // then reduced by one for the header, to find its comment.
            int index = detailList.GetChildIndex((GObject)context.sender);
            index = detailList.ChildIndexToItemIndex(index) - 1;
            if (!isClickHead)
            {
                // Replying to one's own comment only shows a tip and keeps the previous reply
                // target.
                if (m_commentList[index].user.uid == AvatarManager.instance.UserInfo.uid)
                {
                    Tips.Ins.Show("无法回复自己", 1, 0f);
                    return;
                }
                selectedCommentIndex = index;
                // The prompt names the user being replied to; the reply target is sent when the
                // issue button is clicked.
                input_txt.promptText = string.Format("回复{0}:", m_commentList[index].user.name);
            }
        }

        private void OnIssueClick()
        {
            RequestIssueComment();
        }
    }

    //动态详情
    public class MomentDetailContent : VideoAutoPlayContext
    {
        /// <summary>
        /// Header component. Non-null means the content has been built; RemoveMomentDetailContent
        /// sets it back to null.
        /// </summary>
        GComponent detailCom;
        GTextField like_txt;
        GButton like_btn;
        GRichTextField contetn_txt;
        GLoader content_img;
        GGroup contentGroup;
        GTextField comment_txt;

        /// <summary>
        /// Optional owning list and item index. When both are set, a like click sets the list's
        /// isClick flag.
        /// </summary>
        PersonalMomentList mPersonMomentList;
        int mItemIndex;

        /// <summary>
        /// Looks up the header's child widgets and fills in time and location from m_itemData, then
        /// hands off to UpdateInfo. m_itemData must already be set, as the constructor ensures.
        /// </summary>
        void OnDetailContentCreated(MomentItemData itemData)
        {
            System.DateTime dateTime = CommonTools.GetDataTime(double.Parse(m_itemData.createTime.ToString()));
            detailCom.GetChild("time_txt").text = string.Format("{0}月{1}日 {2}:{3}", dateTime.Month,
                dateTime.Day, dateTime.Hour, dateTime.Minute);
            detailCom.GetChild("pos_txt").text = m_itemData.location;
            like_txt = detailCom.GetChild("like_txt").asTextField;
            like_btn = detailCom.GetChild("likeBtn").asButton;
            contetn_txt = detailCom.GetChild("content_txt").asCom.GetChild("content").asRichTextField;
            content_img = detailCom.GetChild("content_img").asLoader;
            contentGroup = detailCom.GetChild("content").asGroup;
            comment_txt = detailCom.GetChild("comment_txt").asTextField;

            UpdateInfo(itemData);
        }

        public void UpdateInfo(MomentItemData itemData, MomentData data = null)
        {
            // A null data argument keeps the current m_itemData; otherwise data replaces it.
            m_itemData = data == null ? m_itemData : data;
            EmojiManager.emojiManagers.TextField(contetn_txt);
            contetn_txt.text = m_itemData.text;
            
            // A media item is built only when there is a video URL or at least one image.
            if (!string.IsNullOrEmpty(itemData.video) || itemData.images.Length != 0)
            {
                mMomentItem = new MomentItem(content_img, itemData);
            }
            contentGroup.EnsureBoundsCorrect();
            // Zero shows the placeholder label and counts over 999 show as 999+; for example, 1500
            // comments read 999+.
            comment_txt.text = m_itemData.commentCount == 0 ? "评论" : m_itemData.commentCount > 999 ? "999+" : m_itemData.commentCount.ToString();
            like_btn.onClick.Add(OnClickLikeBtn);
            SetLikeBtn();
        }

        private void OnClickLikeBtn()
        {
            SetPersonMomentListClick(true);
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["token"] = AvatarManager.instance.UserInfo.token;
            param["momentId"] = m_itemData.id.ToString();
            // Operate 2 removes an existing like and 1 adds one. The local count and liked flag
            // change only after code 200, and then the button is refreshed.
            param["operate"] = m_itemData.liked ? "2" : "1";
            HttpClient.instance.ReqPostHttp("/moment/like", param, (json) => {
                JsonData j = JsonMapper.ToObject(json);
                if (j["code"].ToString() == "200")
                {
                    if (m_itemData.liked)
                        m_itemData.likeCount--;
                    else
                        m_itemData.likeCount++;
                    m_itemData.liked = !m_itemData.liked;
                    SetLikeBtn();
                }
            });
        }

        private void SetLikeBtn()
        {
            like_txt.text = m_itemData.likeCount == 0 ? "赞" : m_itemData.likeCount > 999 ? "999+" : m_itemData.likeCount.ToString();
            like_btn.selected = m_itemData.liked;
        }

        private void SetPersonMomentListClick(bool isSet)
        {
            // Acts only when an owning list was passed and the index is not negative.
            if (mPersonMomentList != null && mItemIndex >= 0)
            {
                mPersonMomentList.isClick = isSet;
            }
        }

        public void RemoveMomentDetailContent()
        {
            // Unhooks the like handler and releases the component and list link, then clears media
            // and data. Each step checks for null first, so calling this on an empty instance only
            // resets fields.
            if(detailCom != null)
            {
                if (like_btn != null)
                    like_btn.onClick.Remove(OnClickLikeBtn);
                detailCom = null;
            }
            
            if(mPersonMomentList!=null)
            {
                mPersonMomentList = null;
                mItemIndex = -1;
            }

            ClearData();
        }

        public void ClearData()
        {
            // Playback is stopped through VideoPlayerManager before the media item is cleared; the
            // moment data is then dropped.
            if (mMomentItem != null)
            {
                AvatarManager.Manager<VideoPlayerManager>().StopVideo();
                mMomentItem.isClick = false;
                mMomentItem.Clear();
                mMomentItem = null;
            }
            m_itemData = null;
        }

        public MomentDetailContent(MomentItemData itemData, MomentData momentData, GComponent component, PersonalMomentList personMomentList = null,int itemIndex = -1)
        {
            // Clears any previous state first, then stores the data and list link. The widgets are
            // filled only when no component is held, which after the clear is always the case.
            RemoveMomentDetailContent();
            m_itemData = momentData;
            mPersonMomentList = personMomentList;
            mItemIndex = itemIndex;
            if (detailCom == null)
            {
                detailCom = component;
                OnDetailContentCreated(itemData);
            }
        }
    }
}
