/*
 * Runs a one-to-one chat screen that shows text, image, voice and sticker messages as bubbles in a
 * virtual FairyGUI list. Init registers network listeners, Start wires the widgets and creates the
 * message store, and Open asks to join the dialog with the other user. When the join succeeds, the
 * scene requests that user's profile and the last five local messages. Incoming events, history
 * and the user's own sends all go through AddPrefab, which keeps _messages and Msglist.numItems in
 * step and capped at 100. Voice messages are recorded between the speak button's touch-begin and
 * touch-end, with Update counting down the remaining seconds.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Android;
using UnityEngine.Video;
using System.IO;
using LitJson;

namespace AvatarProject
{
    /// <summary>
    /// 私聊场景
    /// </summary>
    [SceneHandler(SceneData.ESceneName.PrivateChatScene, "PrivateChatPackage", "PrivateChatComponent")]
    public class PrivateChatScene : BaseScene
    {
        /// <summary>
        /// Wrapper for the local avatar model, set in MyAvatarCallback; OnAvatarDressAdditive
        /// re-applies its layer and renderer cache when the dress changes.
        /// </summary>
        GoWrapper mMyGoWrapper; //传递到fgui里使用的类
        /// <summary>
        /// Wrapper for the other user's avatar, set in OtherAvatarCallback and refreshed the same
        /// way.
        /// </summary>
        GoWrapper mOtherGoWrapper;
        private GTextInput mInputTxt;
        /// <summary>
        /// Switches the input row between voice (index 0) and keyboard (index 1).
        /// </summary>
        private Controller mKeyboardToSound;
        /// <summary>
        /// Selects the bottom panel: 0 is closed, 1 is the more-functions list and 2 is the sticker
        /// list.
        /// </summary>
        private Controller mListContrl;
        private GList mExpressList;

        /// <summary>
        /// Backing store for the virtual message list; an entry's index equals its item index, so
        /// it must change together with Msglist.numItems.
        /// </summary>
        private List<ChatMessage> _messages;
        /// <summary>
        /// Sample rate in Hz that Microphone.Start records at.
        /// </summary>
        public const int rate = 8000;     //录制频率
        /// <summary>
        /// Seconds left in the current recording, shown on the speak button; it starts at 30,
        /// matching VoiceTime.
        /// </summary>
        float time = 0;
        public AudioSource aud;
        /// <summary>
        /// True while no recording is in progress; Update only advances the counters while it is
        /// false.
        /// </summary>
        bool isend=true;
        /// <summary>
        /// Seconds recorded so far, summed from Time.deltaTime in Update, and sent as a whole
        /// number of seconds.
        /// </summary>
        private float audioLength = 0f;   //录制长度
        GList Msglist;
        GList MoreList;
        TimerManager Tim;
        /// <summary>
        /// Time.time when the input field was touched, used to tell a long press from a tap.
        /// </summary>
        private float _time;
        private MessageInfo[] messageinfo;
        /// <summary>
        /// Hot sticker entries that back the expression list; item indexes of that list index into
        /// it.
        /// </summary>
        private List<SeekItemData> mSMInfo;
        private string url;
        public BasePrivateChat basePrivateChat;//用户信息

        public override void Init()
        {
            // All listeners below check MIsRunning before touching the UI, because they stay
            // registered while the scene is not running.
            base.Init();
            //添加 加入会话成功 监听
            EventManager.instance.AddListener<JoinSuccessNetEvent>(OnJoinDialogSuccess);
            EventManager.instance.AddListener<ChatNetEvent>(OnHandleChatEvent);//添加收到消息监听
            EventManager.instance.AddListener(eSimpleEventID.AvatarDress_Additive, OnAvatarDressAdditive);
            //监听获取本地消息（历史消息）
            EventManager.instance.AddListener<GetLocalMessageNetEvent>(_GetLocalMessageNetEvent);
            //监听获取到他人信息
            EventManager.instance.AddListener<GetUsersProfileNetEvent>((GetUsersProfileNetEvent SingnaleNetEvent) =>
            {
                DebugHelper.Log("GetUsersProfileNetEvent" + SingnaleNetEvent.data);
                // The profile reply is read as an array, and only its first entry is used as the
                // chat partner; the name label is then refreshed from basePrivateChat.
                if (MIsRunning)
                {
                    TIMUserInfo[] timUserInfo = JsonMapper.ToObject<TIMUserInfo[]>(SingnaleNetEvent.data);
                    if (timUserInfo != null)
                    {
                        basePrivateChat.InitUserInfo(timUserInfo[0]);
                        
                        CurrentCom.GetChild("name_txt").text = basePrivateChat.GetUserInfo().name;
                    }
                }
            });
        }

        private void OnAvatarDressAdditive(AvatarEvent evt)
        {
            // Both checks matter: the wrapper exists only after its avatar callback has run, and
            // its game object can be gone.
            if(mMyGoWrapper!=null&&mMyGoWrapper.gameObject!=null)
            {
                // The layer is set back to UI and the renderers are re-cached, so that parts added
                // to the model render inside the FairyGUI graph.
                mMyGoWrapper.layer = LayerMask.NameToLayer("UI");
                mMyGoWrapper.CacheRenderers();
            }
            if (mOtherGoWrapper != null && mOtherGoWrapper.gameObject != null)
            {
                mOtherGoWrapper.layer = LayerMask.NameToLayer("UI");
                mOtherGoWrapper.CacheRenderers();
            }
        }

        //收到的信息，显示出来，播放声音
        public void OnHandleChatEvent(ChatNetEvent chatNetEvent)
        {
            DebugHelper.Log("privatechat onhandle");
            if (MIsRunning)
            {
                DebugHelper.Log("chatNetEvent private: " + chatNetEvent.messageInfo.group);
                // Group messages are ignored here; only messages with group false become bubbles,
                // and every one of them is shown as coming from the other user.
                if (!chatNetEvent.messageInfo.group)//判断是否是私聊发送的消息
                {
                    //播放表情功能
                    DebugHelper.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<" + chatNetEvent.messageInfo.TIMMessage);
                
                        if (chatNetEvent.messageInfo.msgType == MessageInfo.MSG_TYPE_TEXT)//文本消息
                        {
                            AddPrefab(MessageInfo.MSG_TYPE_TEXT, chatNetEvent.messageInfo.extra, null, 0, null, false);
                        }
                        else if (chatNetEvent.messageInfo.msgType == MessageInfo.MSG_TYPE_IMAGE)//图片消息
                        {
                            // The image bubble uses the URL of the second entry in imgUrls, so the
                            // message must carry at least two image URLs.
                            DebugHelper.Log("////////////////" + chatNetEvent.messageInfo.imgUrls[1].url);
                            AddPrefab(MessageInfo.MSG_TYPE_IMAGE, null, chatNetEvent.messageInfo.imgUrls[1].url, 0, null, false);
                        }
                        else if (chatNetEvent.messageInfo.msgType == MessageInfo.MSG_TYPE_AUDIO)//音频消息
                        {
                            // Audio is added later, from the coroutine, once the file is loaded
                            // and its length is known.
                            Coroutines.Run(WwwAudio(chatNetEvent.messageInfo.dataPath));
                        }
                        else if (chatNetEvent.messageInfo.msgType == MessageInfo.MSG_TYPE_CUSTOM_OBJ)//自定义消息（表情消息）
                        {
                            AddPrefab(MessageInfo.MSG_TYPE_CUSTOM_OBJ, null, chatNetEvent.messageInfo.extra, 0, null, false);
                        }
                    
                }
            }
        }

        //播放语音消息
        IEnumerator WwwAudio(string path)
        {
            // The received file is renamed to its path plus ".mp3" before it is loaded. The bubble
            // stores the new path, so a later tap in whilee reads the renamed file.
            FileInfo _path = new FileInfo(path);
            string _url = path + ".mp3";
            _path.MoveTo(Path.Combine(_url));
            DebugHelper.Log(_url + "mmmmmmm");
            WWW www = new WWW("file://" + _url);
            yield return www;
            DebugHelper.Log("录音" + www.url);
            aud.clip = www.GetAudioClip();
            DebugHelper.Log("录音长度" + aud.clip.length + "    " + www.GetAudioClipCompressed().length);
            // The bubble's duration is the loaded clip length truncated to whole seconds, for
            // example 3.8 seconds shows as 3.
            AddPrefab(MessageInfo.MSG_TYPE_AUDIO, null, null, (int)aud.clip.length, _url, false);
            DebugHelper.Log("语音执行完毕");
        }
        public override void Start(global::SceneParam param)
        {
            CurrentCom.MakeFullScreen();
            //先请求热门数据，用于发送表情功能
            AvatarManager.Manager<SMManager>().ReqAndInitHotInfo(100, 0);
            mKeyboardToSound = CurrentCom.GetController("mixedbtn_icon_contrl");
            mListContrl = CurrentCom.GetController("listbtn_contrl");
            Msglist= CurrentCom.GetChild("list").asList;
            MoreList = CurrentCom.GetChild("morefunc_list").asList;
            //发送图片按钮设置item点击事件
            MoreList.GetChildAt(0).onClick.Add(SendImage);
            InitBtnClick();
            mInputTxt = CurrentCom.GetChild("input_txt") as GTextInput;
            mInputTxt.onFocusIn.Add(OnKeyboardClick);//输入框获得焦点后，切换到打字状态
            
            // basePrivateChat and _messages are created here and not in Init, so the listeners
            // that use them must not run before Start, which the MIsRunning checks ensure.
            basePrivateChat = new BasePrivateChat();
            _messages = new List<ChatMessage>();
            EmojiManager.emojiManagers.InputField(mInputTxt);
            // The virtual list asks GetListItemResource for a template per index and then
            // ItemRender to fill it, so both depend on _messages being in step with numItems.
            Msglist.itemProvider = GetListItemResource;
            Msglist.itemRenderer = ItemRender;
            Msglist.SetVirtual();
            time = 30;

            // The voice player is an AudioSource on the MsgManager object; one is added if
            // missing, so aud is never left unassigned.
            if (!GameObject.Find("MsgManager").GetComponent<AudioSource>())
            {
                GameObject.Find("MsgManager").AddComponent<AudioSource>();
            }
            aud = GameObject.Find("MsgManager").GetComponent<AudioSource>();
            mInputTxt.onTouchBegin.Set(() =>
            {
                 // The start time of the touch is stored so that touch-end can measure how long
                 // the press lasted.
                 _time = 0;
                _time = Time.time;
            });
            //长按输入框
            mInputTxt.onTouchEnd.Set(() =>
            {
                // A press longer than 0.1 seconds shows a paste button; clicking it fills the
                // input with the clipboard text and disposes the popup.
                if(Time.time- _time>0.1f)
                {
                    UIPackage.AddPackage("HintPackage");
                    GButton view = UIPackage.CreateObject("HintPackage", "CopyBtn").asButton;
                    GRoot.inst.ShowPopup(view);
                    view.onClick.Set(() =>
                    {
                        mInputTxt.text = AvatarManager.Manager<SingnaleManager>().GetClipboard();
                        view.Dispose();
                    });
                }
                
            });
            base.Start(param);
        }
        public override void Open(global::SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            // Each time the scene opens, it shows keyboard mode with the bottom panel closed.
            mKeyboardToSound.selectedIndex = 1;
            mListContrl.selectedIndex = 0;
            PrivateChatParam param = sceneParam as PrivateChatParam;
            // The partner's uid is recorded before joining, because OnJoinDialogSuccess reads it
            // back to request the profile.
            basePrivateChat.InitUserInfo(param.baseUserInfo.uid.ToString());

            // Joins a private room given by our own uid and the partner's uid; success arrives
            // later as JoinSuccessNetEvent.
            AvatarManager.Manager<SingnaleManager>().JoinDialog(AvatarManager.instance.UserInfo.uid.ToString(), SingnaleManager.RoomType.rPrivate, param.baseUserInfo.uid.ToString());//发送请求加入会话
        }


        private void OnJoinDialogSuccess(JoinSuccessNetEvent joinSuccessNet)
        {
            if (MIsRunning)
            {
                DebugHelper.Log("私聊 请求加入会话成功");
                string[] uids = new string[1] { basePrivateChat.GetUserInfo().uid.ToString() };
                AvatarManager.Manager<SingnaleManager>().GetUsersProfile(uids);//通过uid组合查看用户详细资料
                //去掉所有聊天记录的请求，只拿最新的五条记录
                AvatarManager.Manager<SingnaleManager>().GetLocalMessage( "5");
                DebugHelper.Log("我执行了调取历史消息功能");
                ShowAvatar();
            }
        }
        //初始化按钮事件
        void InitBtnClick()
        {
            CurrentCom.GetChild("back_btn").onClick.Set(OnBackClick);//返回按钮
            CurrentCom.GetChild("extral_btn").onClick.Set(OnExtralClick);//文件传输
            CurrentCom.GetChild("expression_btn").onClick.Set(OnExpressionClick);//表情发送
            CurrentCom.GetChild("more_btn").onClick.Set(OnMoreClick);//更多功能
            CurrentCom.GetChild("keyboard_btn").onClick.Set(OnKeyboardClick);//键盘输入模式
            CurrentCom.GetChild("sound_btn").onClick.Set(OnSoundClick);//语音输入模式
            // Recording starts on touch-begin and ends on touch-end, so the user must hold the
            // button while speaking.
            CurrentCom.GetChild("speak_btn").onTouchBegin.Set(OnSpeakBeginClick);//说话
            CurrentCom.GetChild("speak_btn").onTouchEnd.Set(OnSpeakEndClick);//松说话
            CurrentCom.GetChild("send_btn").onClick.Set(OnSendClick);//发送文字
        }

        //获取item资源，文本，语音，图片信息
        string GetListItemResource(int index)
        {
            // If none of the type flags are set, the empty string is returned as the resource.
            string url = "";
            ChatMessage msg = _messages[index];
            // Own messages use the right-hand templates and the partner's use the "Left" ones;
            // images and stickers share the same template on each side.
            if (msg.fromMe)
            {
                if (msg.Msg)
                {
                    url = "//MessagePackage/MsgBPrefab";
                }
                else if (msg.Voice)
                {
                    url = "//MessagePackage/VoicePrefab";
                }
                else if (msg.Image)
                {
                    DebugHelper.Log("??");
                    url = "//MessagePackage/ImagePrefab";
                }
                else if(msg.isGif)
                {
                    DebugHelper.Log("???");
                    url = "//MessagePackage/ImagePrefab";
                }
            }
            else
            {
                if (msg.Msg)
                {
                    
                    url = "//MessagePackage/MsgBtnLeft";
                }
                else if (msg.Image)
                {
                    url = "//MessagePackage/ImageBtnLeft";
                }
                else if (msg.Voice)
                {
                    url = "//MessagePackage/VoiceBtnLeft";
                }
                else if(msg.isGif)
                {
                    return "//MessagePackage/ImageBtnLeft";
                }
            }
            DebugHelper.Log(url);
            return url;
        }

        /// <summary>
        /// 添加item
        /// </summary>
        /// <param name="type">文字，语音，图片类型</param>
        /// <param name="_msg">文字信息</param>
        /// <param name="url">网络图片url</param>
        /// <param name="time">语音长度</param>
        /// <param name="path">本地路径</param>
        /// <param name="fromMe">判断是否自己发的</param>
        public void AddPrefab(int type,string _msg,string url,int time,string path,bool fromMe)
        {
            // Exactly one type flag is set per message, and that flag is what GetListItemResource
            // and ItemRender branch on. Images and stickers keep their URL or id in id, and voice
            // keeps its local file path in url.
            ChatMessage chatMessage = new ChatMessage();
            if (type==MessageInfo.MSG_TYPE_TEXT)
            {
                chatMessage.msg = _msg;
                chatMessage.Msg = true;
            }
            else if(type== MessageInfo.MSG_TYPE_IMAGE)
            {
                chatMessage.Image = true;
                chatMessage.id = url;
            }
            else if(type== MessageInfo.MSG_TYPE_AUDIO)
            {
                chatMessage.Voice = true;
                chatMessage.time = time;
                chatMessage.url = path;
            }
            else if(type==MessageInfo.MSG_TYPE_CUSTOM_OBJ)
            {
                DebugHelper.Log("IN CUSTOM OBJ");
                chatMessage.isGif = true;
                chatMessage.id = url;
            }
            chatMessage.fromMe = fromMe;
            _messages.Add(chatMessage);
            DebugHelper.Log("list len: " + _messages.Count);
            // The list is grown by one so the new last index renders the new entry.
            Msglist.numItems += 1;
            // Once there are more than 100 messages, the oldest are dropped from the front. For
            // example, 101 entries give RemoveRange(0, 1), leaving 100, and numItems is then reset
            // to match.
            if (_messages.Count > 100)
            {
                _messages.RemoveRange(0, _messages.Count - 100);
                Msglist.numItems = _messages.Count;
            }
            // The list scrolls to the bottom after each add, so new messages stay visible.
            if (!Msglist.scrollPane.isBottomMost)//不在列表底部
            {
                Msglist.scrollPane.ScrollBottom();
            }
        }


        //响应器
        public void ItemRender(int index, GObject obj)
        {
            DebugHelper.Log("in itemRender: " + index + "    " + obj.name);
            GButton item = (GButton)obj;
            // The virtual list reuses item objects, so every handler is reset with Set instead of
            // Add, and each closure captures this index's message.
            ChatMessage msg = _messages[index];
            if (msg.Msg)//文本消息
            {
                // A local time per rendered item records when the touch started; a press held
                // longer than 0.1 seconds opens the copy and delete popup.
                float time = 0;
                item.GetChild("msg").text = msg.msg;
                item.onTouchBegin.Set(()=> {
                    time = Time.time;
                });
                item.onTouchEnd.Set(() =>
                {
                    if(Time.time-time>0.1f)
                    {
                        UIPackage.AddPackage("HintPackage");
                        GComponent view = UIPackage.CreateObject("HintPackage", "Copy").asCom;
                        GRoot.inst.ShowPopup(view);
                        view.GetChild("copy").onClick.Set(() =>
                        {
                            AvatarManager.Manager<SingnaleManager>().PutClipboard(msg.msg);
                            Tips.Ins.Show("复制成功");
                            view.Dispose();
                        });
                        view.GetChild("delete").onClick.Set(()=> {
                            // Delete removes the message from _messages and shrinks numItems to
                            // match.
                            _messages.Remove(msg);
                            Msglist.numItems = _messages.Count;
                            view.Dispose();
                        });
                    }
                });
            }
            else if(msg.Image)//图片消息使用文字传输地址的方法
            {
                DebugHelper.LogWarning("私聊图片：" + msg.id);
                // Image bubbles load their texture from the stored id through WebTexManager; the
                // texture is assigned in the callback once it is ready.
                AvatarManager.Manager<WebTexManager>().GetNTexture(msg.id, (_tex2D) =>
                {
                    item.GetChild("icon").asLoader.texture = _tex2D;
                });
            }
            else if (msg.Voice)//语音消息显示时间，点击就播放缓存到本地的音频文件
            {
                item.GetChild("msg").text = msg.time.ToString();
                item.onClick.Set(() =>
                {
                    // A tap replays the locally cached audio file at msg.url.
                    Coroutines.Run(whilee(msg.url));
                    
                });
            }
            else if(msg.isGif)//表情发送用于发送自定义表情
            {
                // Sticker bubbles look up the hot entry by id and load its full-size gif. The webp
                // flag is true when the entry has a non-empty webp URL.
                SeekItemData SeekItemData = AvatarManager.Manager<SMManager>().GetHotInfo(msg.id);
                bool isWebp = !string.IsNullOrEmpty(SeekItemData.origin.webp);
                AvatarManager.Manager<PictureManager>().SetPictureFromUrl(SeekItemData.origin.gif, item.GetChild("icon").asLoader, true, isWebp);
            }
        }
        IEnumerator whilee(string path)//播放本地语音缓存
        {
            WWW www = new WWW("file://" + path);
            yield return www;
            aud.clip = www.GetAudioClip();
            aud.Stop();
            aud.Play();
            DebugHelper.Log("你点了,我执行完了");
        }

        public void SendImage()
        {
            // Opens the album picker with 512 passed as its size argument; an empty path means
            // nothing was picked and nothing is sent.
            AlbumManager.PickImage(512, (path) =>
            {
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                SingnaleNetEvent SingnaleNetEvent = new SingnaleNetEvent() { data = path };
                AvatarManager.Manager<SingnaleManager>().SendMsg(SingnaleNetEvent, MessageInfo.MSG_TYPE_IMAGE);
                // The same path serves as the message payload and as the bubble id that ItemRender
                // passes to GetNTexture.
                AddPrefab(MessageInfo.MSG_TYPE_IMAGE, null, path, 0, null, true);
                DebugHelper.Log("发送图片完毕"+path);
            });
        }

        /// <summary>
        /// 表情功能
        /// </summary>
        private void OnExpressionClick()
        {
            // A second press while the sticker panel (index 2) is open closes it.
            if(mListContrl.selectedIndex==2)
            {
                mListContrl.selectedIndex = 0;
                return;
            }
            DebugHelper.Log("OnExpressionClick");
            // Fetches 20 hot stickers starting at 0 and rebinds the list handlers each time the
            // panel opens.
            mSMInfo = AvatarManager.Manager<SMManager>().GetHotInfo(0, 20);
            mExpressList =CurrentCom.GetChild("expressionlist").asList;
            mExpressList.SetVirtual();
            mExpressList.itemRenderer = OnRenderExpressList;
            mExpressList.onClickItem.Set((EventContext context) =>
            {
                GObject item = (GObject)context.data;
                // In a virtual list, the clicked child's position must be turned into an item
                // index before indexing mSMInfo.
                int index = mExpressList.GetChildIndex(item);
                int itemIndex = mExpressList.ChildIndexToItemIndex(index);
                DebugHelper.Log("index: " + index + " itemIndex: " + itemIndex);

                DebugHelper.Log("item is in Click: " + url);
                ChatNetEvent chatNetEvent = new ChatNetEvent() { data = mSMInfo[itemIndex].id };
                // The sticker id is shown locally as our own bubble and also sent as a
                // custom-object message.
                AddPrefab(MessageInfo.MSG_TYPE_CUSTOM_OBJ, null, mSMInfo[itemIndex].id, 0, null, true);
                AvatarManager.Manager<SingnaleManager>().SendMsg(chatNetEvent, MessageInfo.MSG_TYPE_CUSTOM_OBJ);

            });
            mExpressList.numItems = mSMInfo.Count;
            Msglist.scrollPane.ScrollBottom();
            mListContrl.selectedIndex = 2;
        }
        //渲染图片用的
        private void OnRenderExpressList(int index, GObject item)
        {
            this.url = "";
            GLoader icon = item.asCom.GetChild("icon").asLoader;
            // Picker cells show the thumbnail gif, passing false where received sticker bubbles
            // pass true.
            bool isWebp = !string.IsNullOrEmpty(mSMInfo[index].thumb.webp);
            AvatarManager.Manager<PictureManager>().SetPictureFromUrl(mSMInfo[index].thumb.gif, icon, false, isWebp);
        }
        /// <summary>
        /// 更多
        /// </summary>
        private void OnMoreClick()
        {
            DebugHelper.Log("OnMoreClick");
            // Binds the video entry here with Set, so repeated opens do not stack handlers.
            MoreList.GetChildAt(1).onClick.Set(OnVideoClick);//视频栏
            Msglist.scrollPane.ScrollBottom();
            mListContrl.selectedIndex = 1;
        }
        /// <summary>
        /// 切换为输入框
        /// </summary>
        private void OnKeyboardClick()
        {
            DebugHelper.Log("OnKeyboardClick");
            mKeyboardToSound.selectedIndex = 1;
        }
        /// <summary>
        /// 切换为发送语音
        /// </summary>
        private void OnSoundClick()
        {
            DebugHelper.Log("OnSoundClick");
            // Voice mode also closes the bottom panel.
            mKeyboardToSound.selectedIndex = 0;
            mListContrl.selectedIndex = 0;
        }
        public int VoiceTime = 30;
        /// <summary>
        /// 开始说话
        /// </summary>
        private void OnSpeakBeginClick()
        {
            DebugHelper.Log("OnSpeakBeginClick");
            audioLength = 0;
            // Clearing isend makes Update start adding to audioLength and counting down time.
            isend = false;
            // Records from the default device without looping into a clip of VoiceTime seconds at
            // 8000 Hz, that is 240000 samples per channel for 30 seconds.
            aud.clip = Microphone.Start(null, false, VoiceTime, rate);  //null代表默认设备
        }

        public override void Update()
        {

            if (!isend)
            {
                audioLength += Time.deltaTime;
                time -= Time.deltaTime;
                // Shows the whole seconds left, clamped at 0. For example, time 12.7 shows 12.
                CurrentCom.GetChild("speak_btn").text = string.Format("还剩"+(int)Mathf.Max(time, 0f)+"秒");
            }
            
            
            base.Update();
        }
        
        /// <summary>
        /// 声音结束
        /// </summary>
        private void OnSpeakEndClick()
        {
            isend = true;
            CurrentCom.GetChild("speak_btn").text = "按下说话";
            // A press shorter than 0.5 seconds returns before the microphone is ended and before
            // time is restored to 30.
            if (audioLength < 0.5f)//录制时间小于0.5s就不发送
            {
                DebugHelper.Log("录音时间太短");
                return;
            }

            // The sample position the microphone has reached is where the clip is cut. If
            // recording already stopped at the clip's end, the full sample count is used.
            int position = Microphone.GetPosition(null);
            if (!Microphone.IsRecording(null))
            {
                position = aud.clip.samples;
            }
            //创建新的数组
            float[] data = new float[aud.clip.samples * aud.clip.channels];
            //把录制的声音放进这个数组
            aud.clip.GetData(data, 0);
            //根据position重新生成数组，就是根据时间进行裁剪数组
            float[] data2 = new float[position * aud.clip.channels];
            // Copies only the recorded part. For example, 2.5 seconds at 8000 Hz mono gives
            // position 20000, so 20000 of the 240000 samples are kept.
            for (int i = 0; i < data2.Length; ++i)
            {
                data2[i] = data[i];
            }
            //把新创建的数组放进audio
            aud.clip = AudioClip.Create(aud.clip.name, position, aud.clip.channels, aud.clip.frequency, false);
            aud.clip.SetData(data2, 0);

            Microphone.End(null);
            time = 30;
            DebugHelper.Log("录制完毕");
            try
            {
                // The local file name comes from the current date and time with ':' and '/' replaced by
                // '_', because they cannot appear in file names on some platforms; two sends within
                // the same second get the same path.
                string dt = System.DateTime.Now.ToString();
                // For example, a time text of 12:30:05 becomes 12_30_05.
                dt = dt.Replace(":", "_").Replace("/", "_");
                string path = Application.persistentDataPath + "/Resources/Audio/" + dt + ".mp3";
                // The trimmed clip is written to the path that the send and the bubble refer to.
                SavWav.Save(path, aud.clip);
                // Our own bubble gets the duration in whole seconds and the local path, which is
                // what whilee plays on a tap.
                AddPrefab(MessageInfo.MSG_TYPE_AUDIO, null, null, (int)audioLength, path, true);
                //发送音频
                SingnaleNetEvent snd = new SingnaleNetEvent { data = string.Format("{0}#{1}", path, (int)audioLength) };
                AvatarManager.Manager<SingnaleManager>().SendMsg(snd, MessageInfo.MSG_TYPE_AUDIO);
                DebugHelper.Log("发送语音完毕了完毕了");
            }
            catch (Exception e)
            {
                DebugHelper.Log(e.ToString());
            }
        }
        /// <summary>
        /// 返回键
        /// </summary>
        private void OnBackClick()
        {
            DebugHelper.Log("OnBackClick");
            // Closes the panel and resets both controllers, so the next open starts in keyboard
            // mode.
            AvatarManager.Manager<SceneManager>().CloseCurPanel();
            mKeyboardToSound.selectedIndex = 1;
            mListContrl.selectedIndex = 0;
        }
        /// <summary>
        /// 清除会话
        /// </summary>
        private void OnExtralClick()
        {
            DebugHelper.Log("OnExtralClick");
        }
        /// <summary>
        /// 点击发送按钮
        /// </summary>
        private void OnSendClick()
        {

            DebugHelper.Log("OnSendClick");
            string txt = mInputTxt.text;
            // An empty input sends nothing.
            if (txt.Length == 0)
            {
                return;
            }
            SingnaleNetEvent param = new SingnaleNetEvent() { data = txt };
            AvatarManager.Manager<SingnaleManager>().SendMsg(param, MessageInfo.MSG_TYPE_TEXT);
            // The text is sent first, then shown locally as our own bubble, and then the input is
            // cleared.
            AddPrefab(MessageInfo.MSG_TYPE_TEXT, txt, null, 0, null, true);
            mInputTxt.text = "";
        }

 

        void ShowAvatar()
        {
        }
        void MyAvatarCallback(GameObject myself)
        {
            DebugHelper.Log("in myavatarcallback" + myself.name);
            // The model is turned 180 degrees about Y and scaled by 1000 to fit the FairyGUI
            // graph; the wrapper is kept for later layer refreshes.
            myself.transform.localRotation = Quaternion.Euler(0, 180, 0);
            myself.transform.localScale = Vector3.one * 1000f;
            mMyGoWrapper = new GoWrapper(myself);
            CurrentCom.GetChild("myself_model").asGraph.SetNativeObject(mMyGoWrapper);



        }
        void OtherAvatarCallback(GameObject other)
        {
            DebugHelper.Log("in otherAvatarCallback" + other.name);
            // Same setup as the local avatar, placed in the other model slot.
            other.transform.localRotation = Quaternion.Euler(0, 180, 0);
            other.transform.localScale = Vector3.one * 1000f;
            mOtherGoWrapper = new GoWrapper(other);
            CurrentCom.GetChild("another_model").asGraph.SetNativeObject(mOtherGoWrapper);


        }

        private void OnVideoClick()
        {
            DebugHelper.Log("OnVideoClick");
            // Both video requests are forwarded to the VideoChatScene panel, in this order.
            AvatarManager.Manager<SceneManager>().GetPanel<VideoChatScene>().OnReqVideo();
            AvatarManager.Manager<SceneManager>().GetPanel<VideoChatScene>().OnEventReqVideo();

        }
        
        /// <summary>
        /// 历史记录
        /// </summary>
        public void _GetLocalMessageNetEvent(GetLocalMessageNetEvent context)
        {
            DebugHelper.Log("?????????????????????????"+context.data);
            // The history payload is parsed as an array of MessageInfo; an empty array adds
            // nothing.
            messageinfo= JsonMapper.ToObject<MessageInfo[]>(context.data);

            
            if (messageinfo.Length<1)
            {
                return;
            }
            for (int i = 0; i < messageinfo.Length; i++)
            {
                    // The self field of each entry decides the side of text and sticker bubbles.
                    // Image entries are only logged, and audio goes through WwwAudio, which always
                    // adds it as the partner's message.
                    if (messageinfo[i].msgType == MessageInfo.MSG_TYPE_TEXT)//文本消息
                    {
                        AddPrefab(MessageInfo.MSG_TYPE_TEXT, messageinfo[i].extra, null, 0, null, messageinfo[i].self);
                    }
                    else if (messageinfo[i].msgType == MessageInfo.MSG_TYPE_IMAGE)//图片消息
                    {
                        DebugHelper.Log(messageinfo[i].msgType+ "**************************");
                    }
                    else if (messageinfo[i].msgType == MessageInfo.MSG_TYPE_AUDIO)//音频消息
                    {
                        // Each audio entry runs its own coroutine, so these bubbles can appear
                        // after the text entries that follow them, in load order.
                        Coroutines.Run(WwwAudio(messageinfo[i].dataPath));
                    }
                    else if (messageinfo[i].msgType == MessageInfo.MSG_TYPE_CUSTOM_OBJ)//自定义消息（表情消息）
                    {
                        AddPrefab(MessageInfo.MSG_TYPE_CUSTOM_OBJ, null, messageinfo[i].extra, 0, null, messageinfo[i].self);
                    }
            }
            
            DebugHelper.Log("!!!!!!!!!!!!!!!!!!!!结束结束");
        }

        /// <summary>
        /// 添加一个窗口，以方便使用长按复制思密达功能
        /// </summary>
        /// <param name="PackageName"></param>
        /// <param name="ComName"></param>
        public void AddWindow(string PackageName,string ComName)
        {
            // Works like the long-press paste popup in Start, but the package and component are
            // passed in as arguments.
            UIPackage.AddPackage(PackageName);
            GButton view = UIPackage.CreateObject(PackageName, ComName).asButton;
            GRoot.inst.ShowPopup(view);
            view.onClick.Set(() =>
            {
                mInputTxt.text = AvatarManager.Manager<SingnaleManager>().GetClipboard();
                view.Dispose();
            });
        }
    }

    /// <summary>
    /// Scene parameter for the video chat scene; the three flags default to false and uid names the
    /// other user.
    /// </summary>
    [Serializable]
    public class VideoChatParam : SceneParam
    {
        public bool isReq = false;
        public bool isReqEvent = false;
        public bool isCall = false;
        public string uid;
    }
}
