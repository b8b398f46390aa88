/*
 * Shows the user's notice feed in a virtual FairyGUI list with pull-down and pull-up refresh.
 * Start resets state, wires the renderer, provider and the scroll header and footer controllers,
 * then requests the first page from /notice/list. Every response goes through the Roomdata1
 * coroutine. It adds one PrefabData for each item not sent by the current user and not matching
 * testdata at the same index, resets both controllers, unlocks the header, and reports every
 * received id as read through /notice/update/status. prefabdata backs the list and holds at most
 * 100 entries.
 */
using FairyGUI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.DynamicMessgeScene, "FriendPackage", "DynamicMessgeComponent")]
    public class DynamicMessgeScene : BaseScene
    {
        private GList list1;

        private Controller c1;

        private Controller c2;

        /// <summary>
        /// Replaced wholesale by each response; pull-up takes its last item's id as the cursor.
        /// </summary>
        public List<Data> msguserdata;
        /// <summary>
        /// Compared index by index with msguserdata; an item whose id equals the entry at the same
        /// index here is not added.
        /// </summary>
        public List<Data> testdata;
        /// <summary>
        /// Backing store for list1: _Renderer reads entry index for list index.
        /// </summary>
        List<PrefabData> prefabdata;
        /// <summary>
        /// Sent as startId by GetDYmSG and pull-up; empty on the first request.
        /// </summary>
        string GetLastMsgId;
        /// <summary>
        /// Together with firesId, records the id of the first item ever added; pull-down sends that
        /// id as its startId.
        /// </summary>
        bool IsFirst;
        long firesId;

        public override void Start(SceneParam param)
        {
            base.Start(param);
            msguserdata = new List<Data>();
            testdata = new List<Data>();
            prefabdata = new List<PrefabData>();
            GetLastMsgId = "";

            IsFirst = true;

            firesId = 0;

            CurrentCom.MakeFullScreen(true);
            list1 = CurrentCom.GetChild("list").asList;

            list1.itemRenderer = _Renderer;

            list1.itemProvider = _Provider;

            // Header and footer controllers step through states 0 to 3: 1 when a pull starts, 2
            // while waiting, 3 when the request is sent, and 0 once Roomdata1 has processed a
            // response.
            c1 = list1.scrollPane.header.GetController("c1");
            c2 = list1.scrollPane.footer.GetController("c2");
            list1.scrollPane.onPullDownRelease.Add(OnPullDownToRefresh);
            list1.scrollPane.onPullUpRelease.Add(OnPullUpToRefresh);

            // In virtual mode only visible rows exist and are reused, so _Renderer must reset
            // every child it changes for each index.
            list1.SetVirtual();
            GetDYmSG();
            

        }

        public void OnPullDownToRefresh()
        {

            // Pull-down moves the header controller through 1 and 2 without checking its current
            // state, unlike pull-up.
            if (c1.selectedIndex == 0)
            {
                c1.selectedIndex = 1;
            }
            if (msguserdata.Count > 0)
            {
                GetLastMsgId = msguserdata[0].id.ToString();
            }

            DebugHelper.Log("执行向上拉取<<<<<<<<<<<<<<");
            // Holds the header open at its own height until Roomdata1 calls LockHeader(0).
            list1.scrollPane.LockHeader(list1.scrollPane.header.sourceHeight);
            c1.selectedIndex = 2;
            // Interval 2 with repeat 1 runs the callback once, 2 seconds later.
            Timers.inst.Add(2, 1, (param) =>
            {
                c1.selectedIndex = 3;
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // Pull-down asks from firesId with loadType "2"; the other requests use the
                // last-id cursor and loadType "1".
                postData.Add("startId", firesId.ToString());
                postData.Add("limit", "5");
                postData.Add("loadType", "2");
                postData.Add("Token", AvatarManager.instance.UserInfo.token);
                HttpClient.instance.ReqPostHttp("/notice/list", postData, delegate (string _json)
                {

                    Coroutines.Run(Roomdata1(_json));


                });

            });
        }

        public void OnPullUpToRefresh()
        {
            // Only acts when the footer is idle at 0, so a pull-up while one is pending is
            // ignored.
            if (c2.selectedIndex == 0)
            {

                c2.selectedIndex = 1;
                if (c2.selectedIndex == 1)
                {

                    // At least one item is needed to take the cursor from.
                    if (!(msguserdata.Count >=1))
                    {
                        return;
                    }
                    int num = msguserdata.Count;
                    // With item ids 50, 49 and 48, the cursor becomes "48".
                    GetLastMsgId = msguserdata[(int)(num - 1)].id.ToString();
      
                    list1.scrollPane.LockHeader(list1.scrollPane.footer.sourceHeight);
                    c2.selectedIndex = 2;
                    Timers.inst.Add(2, 1, (param) =>
                  {
                      c2.selectedIndex = 3;
                      Dictionary<string, string> postData = new Dictionary<string, string>();
                      postData.Add("startId", GetLastMsgId);
                      postData.Add("limit", "5");
                      postData.Add("loadType", "1");
                      postData.Add("Token", AvatarManager.instance.UserInfo.token);
                      HttpClient.instance.ReqPostHttp("/notice/list", postData, delegate (string _json)
                      {

                          Coroutines.Run(Roomdata1(_json));
                      });

                  });
                }

            }
        }

        public void GetDYmSG()
        {
            // First page: empty startId, 5 items, loadType "1", plus the user's token.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("startId", GetLastMsgId);
            postData.Add("limit", "5");
            postData.Add("loadType", "1");
            postData.Add("Token", AvatarManager.instance.UserInfo.token);

            HttpClient.instance.ReqPostHttp("/notice/list", postData, delegate (string _json)
            {
                Coroutines.Run(Roomdata1(_json));

            });





        }
        public IEnumerator Roomdata1(string data)
        {
            DebugHelper.Log(data + "我是请求动态的数据");
            // Parsed into DynamicMsg; a code other than 200 leaves the controllers and header lock
            // as they are.
            DynamicMsg jsonObj = JsonMapper.ToObject<DynamicMsg>(data);

            if (jsonObj.code == 200)
            {
                // An empty response still resets both controllers and unlocks the header, so the
                // spinner state ends.
                if (jsonObj.data == null)
                {
                    c1.selectedIndex = 0;
                    c2.selectedIndex = 0;

                    list1.scrollPane.LockHeader(0);
                    yield break;
                }
                else
                {
                    msguserdata = new List<Data>(jsonObj.data);
                    // Ids are taken from the whole response before filtering, so items skipped
                    // below, including the user's own, are reported as read too.
                    int[] readMsgId = jsonObj.data.Select(d => d.id).ToArray();

                    for (int i = 0; i < msguserdata.Count; i++)
                    {
                        // Yields one frame per item, spreading the adding over several frames.
                        yield return new WaitForEndOfFrame();
                        // Notices sent by the current user are never shown.
                        if (msguserdata[i].sender.uid != AvatarManager.instance.UserInfo.uid)
                        {
                            // Items past the end of testdata are added without comparison in the
                            // else branch.
                            if (i < testdata.Count)
                            {
                                if (msguserdata[i].id != testdata[i].id)
                                {
                                    if (IsFirst)
                                    {
                                        IsFirst = false;
                                        firesId = msguserdata[i].id;
                                    }
                                    // Type 1 becomes "Text" using comment.text and is skipped when
                                    // that text is empty; types 2, 3 and 4 become "CallBack",
                                    // "Like" and "GoodTalk" using message; any other type adds
                                    // nothing.
                                    if (msguserdata[i].type == 1)
                                    {
                                        if (msguserdata[i].comment.text != "")
                                        {
                                            // The timestamp is passed as both year and time.
                                            AddPrefab("Text", msguserdata[i].sender.name,
                                        msguserdata[i].comment.text, msguserdata[i].timestamp, msguserdata[i].timestamp,
                                        msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                        }

                                    }
                                    else if (msguserdata[i].type == 2)
                                    {
                                        AddPrefab("CallBack", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                    }
                                    else if (msguserdata[i].type == 3)
                                    {
                                        AddPrefab("Like", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                    }
                                    else if (msguserdata[i].type == 4)
                                    {
                                        AddPrefab("GoodTalk", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                    }


                                }
                            }
                            else
                            {
                                if (IsFirst)
                                {
                                    IsFirst = false;
                                    firesId = msguserdata[i].id;
                                }
                                if (msguserdata[i].type == 1)
                                {
                                    if (msguserdata[i].comment.text != "")
                                    {
                                        AddPrefab("Text", msguserdata[i].sender.name,
                                   msguserdata[i].comment.text, msguserdata[i].timestamp, msguserdata[i].timestamp,
                                   msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                    }
                                }
                                else if (msguserdata[i].type == 2)
                                {
                                    AddPrefab("CallBack", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                }
                                else if (msguserdata[i].type == 3)
                                {
                                    AddPrefab("Like", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                }
                                else if (msguserdata[i].type == 4)
                                {
                                    AddPrefab("GoodTalk", msguserdata[i].sender.name,
  msguserdata[i].message, msguserdata[i].timestamp, msguserdata[i].timestamp,
  msguserdata[i].sender.icon, msguserdata[i].moment.image, msguserdata[i].moment.momentId, msguserdata[i].id, msguserdata[i].sender.uid);
                                }


                            }
                        }

                    }


                    c1.selectedIndex = 0;
                    c2.selectedIndex = 0;


                    list1.scrollPane.LockHeader(0);

                    // Runs as a separate coroutine, so the read report does not delay the
                    // controller reset above.
                    Coroutines.Run(TellServerReadMsgId(readMsgId));
                }
            }


        }


        public void AddPrefab(string type, string name, string msg, long year, long time, string icon, string image, int momentid, int ccommentId, int userId)
        {
            PrefabData data = new PrefabData();
            data.icon = icon;
            data.name = name;
            data.year = year.ToString();
            data.msg = msg;
            data.time = time.ToString();
            data.MsgType = type;
            data.image = image;
            data.momenid = momentid;
            data.CommentId = ccommentId;
            data.userId = userId;

            prefabdata.Add(data);

            //加载时候 显示不全bug 这边进行长度限制
            if (prefabdata.Count > 100)
            {
                // Keeps the newest 100 entries by dropping from the front: with 103 entries,
                // RemoveRange(0, 3) removes the three oldest.
                prefabdata.RemoveRange(0, prefabdata.Count - 100);

            }

            // Resetting numItems makes the virtual list re-render with the new count.
            list1.numItems = prefabdata.Count;
        }

        public void _Renderer(int index, GObject obj)
        {
            GComponent item = obj as GComponent;
            PrefabData msgdata = prefabdata[index];
            GComponent Icon = item.GetChild("Icon").asCom;
            GComponent Image = item.GetChild("Image").asCom;
            // The stored year string is parsed back to a double for CommonTools.GetDataTime.
            DateTime dt = CommonTools.GetDataTime(Double.Parse(msgdata.year));

            // Pads only the minute: hour 9 and minute 5 display as "9:05"; the hour is never
            // padded.
            if (dt.Minute < 10)
            {
                item.GetChild("time").text = dt.Month + "月" + dt.Day + "日  " + dt.Hour + ":0" + dt.Minute;
            }
            else
            {
                item.GetChild("time").text = dt.Month + "月" + dt.Day + "日  " + dt.Hour + ":" + dt.Minute;
            }


            EmojiManager.emojiManagers.TextField(item.GetChild("name").asRichTextField);
            EmojiManager.emojiManagers.TextField(item.GetChild("msg").asRichTextField);
            item.GetChild("name").text = msgdata.name;
            item.GetChild("msg").text = msgdata.msg;
            // Hidden for every row first, because reused rows may still show it from a Like or
            // GoodTalk item; those two cases turn it back on below.
            item.GetChild("like").visible = false;

            // onClick.Set replaces any previous handler, so reused rows never stack clicks; the
            // lambda captures this row's msgdata, so the click opens that sender's PersonAgeScene.
            item.GetChild("Icon").onClick.Set(delegate ()
            {
                AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.PersonAgeScene, new PersonAgeScene.PersonAgeParam() { UserID = msgdata.userId.ToString() }, null, null);
            });

            item.GetChild("bg").onClick.Set(() =>
            {
            });


            // The avatar texture arrives asynchronously through WebTexManager and is written into
            // this row's Icon loader.
            AvatarManager.Manager<WebTexManager>().GetNTexture(msgdata.icon, _nTex =>
            {
                Icon.GetChild("icon").asLoader.texture = _nTex;
            });
            GLoader Img = Image.GetChild("icon").asLoader;
            // Cleared so a reused row does not show the previous image while the new one loads.
            Img.texture = null;
            // URLs containing ".gif" pass true as the last argument; other URLs first remove the
            // loader's current picture and pass false.
            if (msgdata.image.Contains(".gif"))
            {

                AvatarManager.Manager<PictureManager>().SetPictureFromUrl(msgdata.image, Img, false, true);
            }
            else
            {
                AvatarManager.Manager<PictureManager>().RemovePicture(Img);
                AvatarManager.Manager<PictureManager>().SetPictureFromUrl(msgdata.image, Img, false, false);
            }

            DebugHelper.Log("data.msgType:" + msgdata.MsgType);

            if (msgdata.MsgType == "Text")
            {
                // Text and CallBack messages longer than 8 characters are cut: a 12-character
                // message shows its first 8 characters followed by "...".
                if (item.GetChild("msg").text.Length > 8)
                    item.GetChild("msg").text = msgdata.msg.Substring(0, 8) + "...";
            }
            else if (msgdata.MsgType == "Image")
            {
            }
            else if (msgdata.MsgType == "Video")
            {
                
            }
            else if (msgdata.MsgType == "Like")
            {
                // Like and GoodTalk rows replace the message with fixed text and show the like
                // icon.
                item.GetChild("msg").text = "赞了你的动态";
                item.GetChild("like").visible = true;
            }
            else if (msgdata.MsgType == "CallBack")
            {
                if (item.GetChild("msg").text.Length > 8)
                    item.GetChild("msg").text = msgdata.msg.Substring(0, 8) + "...";
            }
            else if (msgdata.MsgType == "GoodTalk")
            {
                item.GetChild("msg").text = "赞了你的评论";
                item.GetChild("like").visible = true;
            }
        }

        /// <summary>
        /// 2021.7.30  修改为返回预设物对应的组件路径
        /// </summary>
        public string _Provider(int index)
        {
            // Every index uses the same item component.
            return "//FriendPackage/Component1";
        }
        /// <summary>
        /// Sends all ids in one form as repeated "ids" fields, with status 1 and the token, after
        /// waiting one frame.
        /// </summary>
        public IEnumerator TellServerReadMsgId(int[] longid)
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < longid.Length; i++)
            {
                form.AddField("ids", longid[i]);
            }
            form.AddField("status", 1);
            form.AddField("token", AvatarManager.instance.UserInfo.token);
            HttpClient.instance.ReqPostHttp("/notice/update/status", form, delegate (string _json)
            {

                Roomdata2(_json);
            });
        }
        public void Roomdata2(string data)
        {
            JsonData jsonObj = JsonMapper.ToObject(data);
            // Compares code as a string; anything other than "200" only logs an error, and nothing
            // is retried.
            if (jsonObj["code"].ToString() != "200")
            {
                DebugHelper.LogError("更变消息状态失败");
            }
        }

        /// <summary>
        /// One list row built by AddPrefab; year holds the timestamp as a string that _Renderer
        /// converts for display.
        /// </summary>
        public class PrefabData
        {
            public string name;
            public string msg;
            public string icon;
            public string year;
            public string time;
            public string MsgType;
            public string image;
            public int CommentId;

            public int momenid;

            public int userId;

        }


    }
}
