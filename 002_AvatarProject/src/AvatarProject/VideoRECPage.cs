/*
 * Runs a press-and-hold recording screen. Holding the record button opens a new segment on a
 * timeline scaled from 0 to 100 and starts the FFmpeg recorder and native mic capture; releasing
 * the button, rolling off it, or reaching the end of the timeline stops them. Segments are kept as
 * (start, end) pairs, and their merged, overlap-free length caps the total at 100 units, which is
 * about 15 seconds of holding. That length also decides when the revoke button shows. Face
 * tracking is switched on only when both microphone and camera permissions are granted; otherwise
 * a confirm dialog asks for the missing one. Publishing starts the recorder's remix, and its
 * finish callback publishes the show.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using DG.Tweening;

namespace AvatarProject
{
    /// <summary>
    /// Must be built first so its listeners are registered. InitPage must then run before any show,
    /// touch or update handling, because those paths use the UI fields and the recorder it sets up.
    /// </summary>
    public class VideoRECPage : BasePage
    {
        public const string RECORD_DATA_SAVA_PATH = "";
        public GameObject curAvatar;
        private AnimComponent animComp;

        /// <summary>
        /// 录制点的集合
        /// </summary>
        public List<Vector2Int> recordSpaces = new List<Vector2Int>();
        private GComponent pageCom;
        private GTextField m_contentTxt;
        private GButton m_expressBtn;
        private GButton m_revokeBtn;
        private GObject m_recordBtn;
        private Controller m_touchCtrl;
        private float m_recordValue;
        /// <summary>
        /// True from a successful touch begin until stopRecord. Update only extends or trims
        /// segments while this is set.
        /// </summary>
        private bool m_isBeginTouch;

        /// <summary>
        /// The crop and music-crop values are filled only by the drag-end event handlers. The two
        /// crop values are also copied into RecorderFactory.
        /// </summary>
        private float crop_left;
        private float crop_right;
        private float musicCrop_left;
        private GameObject ffmpegGO;
        public bool IsTraceExpression => m_expressBtn.selected;
        private FFmpegRecorder ffmpegREC;
        /// <summary>
        /// Real seconds between touch begin and stop, measured from tempTime.
        /// </summary>
        private float timeRecorded;
        private float tempTime;
        private bool bFaceRecgOn = false;
        private MiniCrop miniCrop;

        /// <summary>
        /// 录制起始时间
        /// </summary>
        private float recordStartTime;
        private MusicPage musicPage;
        public RenderTexture tempRT;
        /// <summary>
        /// True from ClickPublish until the recorder's finish callback runs.
        /// </summary>
        public bool Loading;
        /// <summary>
        /// Shown only while a recording is in progress.
        /// </summary>
        private GObject recordMask;

        /// <summary>
        /// 获取录制时长
        /// </summary>
        private int m_recordLength 
        {
            // Merges overlapping segments and sums their lengths. For example, (0,40), (30,60) and
            // (70,90) give res [(0,40)], then [(0,60)], then [(0,60),(70,90)], so the total is 60
            // + 20 = 80. The overlap tests are strict, so segments that only touch, such as (0,30)
            // and (30,50), stay separate but are not double counted.
            get
            {
                // 如果没有录制段落
                if (recordSpaces.Count == 0)
                {
                    return 0;
                }

                // 时间轴中保存的段落
                List<Vector2Int> res = new List<Vector2Int>();

                // 将第一个检测到的段落放到时间轴段落中
                res.Add(recordSpaces[0]);

                List<Vector2Int> delList;

                // 对录制段落进行遍历
                for (int i = 1; i < recordSpaces.Count; i++)
                {
                    // 当前需要判断的段落
                    Vector2Int judgeSp = recordSpaces[i];
                    // 保存在时间轴中的待删除段落
                    delList = new List<Vector2Int>();

                    // 对时间轴中的段落进行遍历
                    for (int j = 0; j < res.Count; j++)
                    {
                        // 如果有一个端点压中的话，可以和那个段落合并
                        if ((judgeSp.x > res[j].x && judgeSp.x < res[j].y) ||
                            (judgeSp.y > res[j].x && judgeSp.y < res[j].y) ||
                            (res[j].x > judgeSp.x && res[j].x < judgeSp.y) ||
                            (res[j].y > judgeSp.x && res[j].y < judgeSp.y))
                        {
                            // 之前的左端点
                            int min_x = Mathf.Min(judgeSp.x, res[j].x);
                            // 之前的右端点
                            int max_y = Mathf.Max(judgeSp.y, res[j].y);
                            // The widened segment is used for the remaining comparisons, so one
                            // new segment can absorb several stored ones in a single pass.
                            judgeSp = new Vector2Int(min_x, max_y);

                            // 将重合的那端从时间轴段落中记录进待删除中
                            delList.Add(res[j]);
                        }
                        else
                        {
                            // 判断和下一个段落都没有相互之间包含，进行下一轮遍历
                            continue;
                        }
                    }

                    // 在时间轴中删除需要删除的段落
                    for (int j = 0; j < delList.Count; j++)
                    {
                        // List.Remove deletes the first element equal to the value, which is the
                        // stored segment that was merged.
                        res.Remove(delList[j]);
                    }

                    // 时间轴段落上加上新的段落
                    res.Add(judgeSp);
                }

                // 求和计算真正的时间轴段落长度
                int sum = 0;

                for (int i = 0; i < res.Count; i++)
                {
                    sum += res[i].y - res[i].x;
                }

                return sum;
            }
        }

        /// <summary>
        /// Registers seven listeners. Clear removes exactly the same seven, so the two lists must
        /// be kept in step.
        /// </summary>
        public VideoRECPage(MiniCrop _miniCrop, MusicPage _musicPage, RenderTexture rt)
        {
            EventManager.instance.AddListener<MiniCropLeftDragEnd>(SetCropLeft);
            EventManager.instance.AddListener<MiniCropRightDragEnd>(SetCropRight);
            EventManager.instance.AddListener<MusicCropLeftDragEnd>(SetMusicCropLeft);
            EventManager.instance.AddListener<SelfBSDataChanged>(OnSelfBSDataChanged);
            EventManager.instance.AddListener(eSimpleEventID.RecorderBeginToMoveRecordIndex, onRecorderBeginToMoveRecordIndex);
            EventManager.instance.AddListener(eSimpleEventID.RecorderEndToMoveRecordIndex, onRecorderEndToMoveRecordIndex);
            EventManager.instance.AddListener(eSimpleEventID.MusicControlMiniCrop, OnMusicControlMiniCrop);

            miniCrop = _miniCrop;
            musicPage = _musicPage;

            // The render texture is handed to the recorder in InitPage.
            tempRT = rt;
            Loading = false;
        }

        /// <summary>
        /// 录制mic假声音频
        /// </summary>
        public void SetDefaultMicAudio()
        {
            // Starts mic capture now; the timer callback stops it and writes the file.
            RecorderFactory.instance.MicAudio.StartRecording();
            AvatarManager.Manager<TimerManager>().AddFramer(2, 1, OnTimeUpDefaultMicAudio);
        }

        private void OnTimeUpDefaultMicAudio(int seq)
        {
            // Builds the default mic file path from micFileFormat with a fixed index and stores it
            // on the shared recorder struct. The stop call then saves the recording to that path.
            RecorderFactory.instance.MRecorderStruct.defaultMicPath = string.Format(RecorderFactory.instance.MRecorderStruct.micFileFormat, 10000);
            RecorderFactory.instance.MicAudio.StopRecording(RecorderFactory.instance.MRecorderStruct.defaultMicPath);
        }

        public override void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
        {
            base.InitPage(page, avatar);
            curAvatar = avatar;
            animComp = curAvatar.GetComponent<AnimComponent>();
            pageCom = m_commonPage.curComponent.GetChild("RecordPanel").asCom;
            m_touchCtrl = pageCom.GetController("touchCtrl");
            m_contentTxt = pageCom.GetChild("cotent_txt").asTextField;
            m_expressBtn = pageCom.GetChild("expression_btn").asButton;
            m_expressBtn.onClick.Add(OnExpressionClick);
            m_revokeBtn = pageCom.GetChild("revoke_btn").asButton;
            m_revokeBtn.onClick.Add(OnRevokeClick);
            m_revokeBtn.visible = false;
            m_recordBtn = pageCom.GetChild("record_btn");
            m_recordBtn.onTouchBegin.Add(OnRecordTouchBegin);
            m_recordBtn.onTouchEnd.Add(OnRecordTouchEnd);
            // Rolling off the button ends a recording in the same way as releasing it.
            m_recordBtn.onRollOut.Add(OnRecordTouchEnd);
            recordMask = pageCom.GetChild("recordMask");

            // Reuses an existing object with this name, or creates one, so the page always drives
            // a single FFmpegRecorder component.
            ffmpegGO = GameObject.Find("ffmpegGO");

            if (ffmpegGO == null)
            {
                ffmpegGO = new GameObject("ffmpegGO");
            }

            ffmpegREC = ffmpegGO.GetComponent<FFmpegRecorder>();

            if (ffmpegREC == null)
            {
                ffmpegREC = ffmpegGO.AddComponent<FFmpegRecorder>();
            }

            // OnFinish is registered here as the completion callback for the recorder's remix.
            ffmpegREC.InitFFmpegREC(avatar, 60, tempRT, OnFinish);

            AvatarManager.Manager<SceneManager>().GetPanel<ExpressionScene>().IsNeedOtherUserToMove = false;
            // Expression tracking starts selected each time the page is initialised.
            m_expressBtn.selected = true;
        }

        /// <summary>
        /// Clears every segment and redraws the empty timeline on the mini crop.
        /// </summary>
        public void Reset()
        {
            recordSpaces.Clear();
            miniCrop.SetRecordSpaceTex(recordSpaces);
        }

        public override void Clear()
        {
            EventManager.instance.RemoveListener<MiniCropRightDragEnd>(SetCropRight);
            EventManager.instance.RemoveListener<MiniCropLeftDragEnd>(SetCropLeft);
            EventManager.instance.RemoveListener<MusicCropLeftDragEnd>(SetMusicCropLeft);
            EventManager.instance.RemoveListener<SelfBSDataChanged>(OnSelfBSDataChanged);
            EventManager.instance.RemoveListener(eSimpleEventID.RecorderBeginToMoveRecordIndex, onRecorderBeginToMoveRecordIndex);
            EventManager.instance.RemoveListener(eSimpleEventID.RecorderEndToMoveRecordIndex, onRecorderEndToMoveRecordIndex);
            EventManager.instance.RemoveListener(eSimpleEventID.MusicControlMiniCrop, OnMusicControlMiniCrop);
            base.Clear();
            AvatarManager.Manager<FantasticShowManager>().actionName = "";
            AvatarManager.instance.Rate = 60;

            // The recorder component is destroyed at once, before its GameObject, so it stops driving
            // the recorder states before the screen drops its pages; both references are cleared.
            GameObject.DestroyImmediate(ffmpegREC);
            ffmpegREC = null;
            GameObject.Destroy(ffmpegGO);
            ffmpegGO = null;
        }

        public override void ShowPage()
        {
            base.ShowPage();
            m_recordValue = 0;
            recordMask.visible = false;

            DebugHelper.Log("m_expressBtn: " + m_expressBtn.selected);
            AvatarManager.instance.ExpressionCom.SetExpState(m_expressBtn.selected);
            resetContentText();

            // Waits on the frame timer before checking permissions. Both face-recognition flags
            // then take the button's state even when the permission check failed and a request was
            // raised instead.
            AvatarManager.Manager<TimerManager>().AddFramer(5, 1, (int req) =>
            {
                if (m_expressBtn.selected)
                {
                    if (!openFaceRecgnizeOn())
                    {
                        DebugHelper.Log("未获得权限");
                    }
                }

                RecorderFactory.instance.BeFaceRecgnizeOn = AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = m_expressBtn.selected;
                resetContentText();
            });
        }

        public override void ClosePage()
        {
            // Copies the record index, which runs from 0 to 100, into the music page as a
            // fraction. For example, index 45 gives a PlayPoint of 0.45.
            if (IsShow)
            {
                AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_musicPage.PlayPoint = (float)AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().m_miniCrop.recordIndex.value / 100f;
            }

            closeFaceRecgnizeOn();
            base.ClosePage();
        }

        /// <summary>
        /// 发布时调用的方法
        /// </summary>
        public void ClickPublish()
        {
            // Loading and bREC stay set until OnFinish. Face tracking and the expression button
            // are turned off while the remix runs.
            Loading = true;
            animComp.bREC = true;
            ffmpegREC.RemixVideo(OnRemixProcess, OnRemixFailed);
            AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = false;
            AvatarManager.instance.ExpressionCom.SetExpState(false);
            m_expressBtn.selected = false;
        }

        private void onRecorderBeginToMoveRecordIndex(AvatarEvent e)
        {
            // Face recognition is suspended while the record index is being dragged.
            RecorderFactory.instance.BeFaceRecgnizeOn = AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = false;
        }

        private void onRecorderEndToMoveRecordIndex(AvatarEvent e)
        {
            // Face recognition is restored only if the button is selected. The && short-circuit
            // means permissions are checked, and possibly requested, only in that case.
            RecorderFactory.instance.BeFaceRecgnizeOn = m_expressBtn.selected && openFaceRecgnizeOn();
        }

        private void OnExpressionClick()
        {
            // Without permissions, the button's selection is inverted and the method returns
            // without changing the tracking state.
            if (!openFaceRecgnizeOn())
            {
                m_expressBtn.selected = !m_expressBtn.selected;
                return;
            }

            AvatarCreater creater = AvatarManager.Manager<AvatarCreater>();
            AvatarManager.instance.ExpressionCom.SetExpState(m_expressBtn.selected);
            creater.FaceRecgnizeOn = m_expressBtn.selected;
            RecorderFactory.instance.BeFaceRecgnizeOn = creater.FaceRecgnizeOn;

            // When tracking is switched off, the main camera's z position is restored to the
            // camera manager's stored position if it differs.
            if (!creater.FaceRecgnizeOn)
            {
                CameraMgr cameraMgr = AvatarManager.Manager<CameraMgr>();
                if (AvatarManager.instance.mMainCamera.transform.position.z != cameraMgr.MainCamPos.z)
                {
                    cameraMgr.SetMainCamPos(true);
                }
            }

            resetContentText();
        }

        /// <summary>
        /// 录制表情时，检测当前设备下录制音频和相机所需权限是否已经打开
        /// 未打开则主动申请权限
        /// </summary>
        private bool openFaceRecgnizeOn()
        {
            // Side effect: on success this also sets FaceRecgnizeOn to true. Callers such as
            // OnExpressionClick then overwrite it with the button state.
            DebugHelper.Log("openFaceRecgnizeOn");
            if (Permission.HasUserAuthorizedPermission(Permission.Microphone) && Permission.HasUserAuthorizedPermission(Permission.Camera))
            {
                AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = true;
                return true;
            }

            DebugHelper.Log("openFaceRecgnizeOn Without permission");
            GetNativePermission();
            return false;
        }

        private void closeFaceRecgnizeOn()
        {
            AvatarManager.Manager<AvatarCreater>().FaceRecgnizeOn = false;
        }

        private void resetContentText()
        {
            if (m_expressBtn.selected)
            {
                setContentTxt("长按可录制你的表情和声音哟～");
            }
            else
            {
                setContentTxt("长按可录制你的声音哟～");
            }
        }

        private void OnRevokeClick()
        {
            // Drops the newest segment. The record index moves to the end of the previous segment,
            // or, if none is left, to LeftVal scaled by 100 (for example, LeftVal 0.2 gives 20).
            if (recordSpaces.Count > 0)
            {
                recordSpaces.RemoveAt(recordSpaces.Count - 1);

                if (recordSpaces.Count > 0)
                {
                    miniCrop.recordIndex.value = recordSpaces[recordSpaces.Count - 1].y;
                }
                else
                {
                    miniCrop.recordIndex.value = (int)(miniCrop.LeftVal * 100);
                }
            }

            miniCrop.SetRecordSpaceTex(recordSpaces);

            // The revoke button is refreshed once now and again when the recorder reports the undo
            // done.
            ffmpegREC.UndoREC(delegate (int clipCount)
            {
                resetrevokeBtn();
            });

            resetrevokeBtn();
            m_recordValue = 0;
        }

        private void OnRecordTouchBegin()
        {
            // 检测相机权限和声音录制权限
            if (!Permission.HasUserAuthorizedPermission(Permission.Microphone) || !Permission.HasUserAuthorizedPermission(Permission.Camera))
            {
                GetNativePermission();
                return;
            }

            DebugHelper.LogWarning("OnRecordTouchBegin " + m_recordLength);
            // Refreshed before the end-of-timeline check, so the revoke button is updated even
            // when no recording starts.
            resetrevokeBtn();

            // 已经录制到时间轴末尾不再允许录制
            if (miniCrop.recordIndex.value >= 100)
            {
                return;
            }

            setContentTxt("录制中...");

            recordStartTime = Time.time;
            AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().OnClickUnPasuePlay();
            AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().CurPlayState = VirtualRecorder.PlayState.Recording;

            // 从当前位置开始新的录制段落
            recordSpaces.Add(new Vector2Int((int)miniCrop.recordIndex.value, (int)miniCrop.recordIndex.value));


            m_recordValue = 0;
            m_isBeginTouch = true;
            m_touchCtrl.selectedIndex = 1; //正在录制
            // Real time, kept separately from recordStartTime, which uses scaled Time.time for
            // segment length.
            tempTime = Time.realtimeSinceStartup;
            recordMask.visible = true;

            ffmpegREC.StartFFmpegREC(delegate (int ret)
            {

            });

            // Native mic capture runs alongside the FFmpeg recording and is stopped in
            // OnRecordTouchEnd.
            CallNative.Instance.BeginToRecordMic();
        }

        private void OnRecordTouchEnd()
        {
            // stopRecord does nothing when no recording is active. The native mic stop is sent
            // whenever the recorder holds a temporary clip, using that clip's audio file path.
            stopRecord();
            if (RecorderFactory.instance.MRecorderStruct.tempVideoRECClip != null)
            {
                CallNative.Instance.EndToRecordMic(RecorderFactory.instance.MRecorderStruct.tempVideoRECClip.audioFile);
            }
        }

        private void OnFinish(string ret, bool success)
        {
            // Runs on both success and failure: it clears the publishing state and hides loading,
            // but publishes the show only on success.
            Loading = false;
            animComp.bREC = false;
            AvatarManager.instance.ExpressionCom.SetExpState(false);

            AvatarManager.Manager<LoadingManager>().Hide();
            if (success)
            {
                AvatarManager.Manager<FantasticShowManager>().PublishFantaShow();
            }
        }

        /// <summary>
        /// 存储BS
        /// </summary>
        /// <param name="e"></param>
        private void OnSelfBSDataChanged(SelfBSDataChanged e)
        {
            // Each blend shape weight is scaled by 100 and truncated, so 0.456 becomes 45. It is
            // tagged with the user's uid and its array index before being handed to the recorder.
            float[] exArray = e.exArray;
            List<BlendShapCache> _blendShapeJsonInfo = new List<BlendShapCache>();

            for (int i = 0; i < exArray.Length; i++)
            {
                int rate = (int)(exArray[i] * 100);
                _blendShapeJsonInfo.Add(new BlendShapCache(AvatarManager.instance.UserInfo.uid.ToString(), i, rate));
            }
            ffmpegREC.SaveBSData(_blendShapeJsonInfo);
        }

        private void OnMusicControlMiniCrop(AvatarEvent e)
        {
           
        }

        /// <summary>
        /// 音画合成进度回调
        /// </summary>
        /// <param name="val">进度百分比</param>
        private void OnRemixProcess(string val)
        {
        }

        private void OnRemixFailed(string val)
        {
        }

        public override void Update()
        {
           
            // 录制过程中需要直接检测录制是否停止
            // btn是否在touch状态不能去掉，因为用了pick空间，该逻辑会走到其他面板
            if (m_isBeginTouch)
            {
                // Reaching the end of the timeline ends the touch, which clears m_isBeginTouch.
                // The rest of this block still runs for the current frame.
                if ((float)miniCrop.recordIndex.value / 100 >= 1)
                {
                    OnRecordTouchEnd();
                }

                if (miniCrop.recordIndex.value >= 100)
                {
                    // At the end, the open segment is trimmed if the merged length exceeds 100.
                    // The return skips any further extension.
                    if (m_recordLength > 100)
                    {
                        setRecordLengthToMax();
                    }

                    return;
                }

                // Otherwise the open segment's end follows the hold time.
                updateRecordSpaceVal();
            }
        }

        private void setRecordLengthToMax()
        {
            DebugHelper.Log("setRecordLengthToMax Start " + m_recordLength);
            // The open segment is shortened one unit at a time until the merged length of all
            // segments fits within 100. Its end never moves before its start.
            Vector2Int vec = recordSpaces[recordSpaces.Count - 1];
            // For example, with (0,30) closed and (50,124) open, the length is 104. The loop trims
            // the open segment to (50,120), which brings the length to 100.
            while (m_recordLength > 100 && vec.y > vec.x)
            {
                vec.y--;
                recordSpaces[recordSpaces.Count - 1] = vec;
            }
            DebugHelper.Log("setRecordLengthToMax End " + m_recordLength);
        }

        private void stopRecord()
        {
            resetrevokeBtn();
            // Guards against a second stop, since both touch end and roll out call this. The
            // revoke refresh above still runs in either case.
            if (!m_isBeginTouch)
            {
                return;
            }
            m_touchCtrl.selectedIndex = 0;
            m_isBeginTouch = false;
            recordMask.visible = false;
            resetContentText();

            AvatarManager.Manager<SceneManager>().GetPanel<VirtualRecorder>().OnClickPasuePlay();

            timeRecorded = Time.realtimeSinceStartup - tempTime;

            // The revoke button is refreshed again once the recorder reports the stop.
            ffmpegREC.StopFFmpegREC(delegate (int ret, int clipCount)
            {
                resetrevokeBtn();
            });
        }

        private void resetrevokeBtn()
        {
            // Visible only when the merged length is positive, so zero-length segments alone do
            // not show it.
            m_revokeBtn.visible = m_recordLength > 0;
        }

        /// <summary>
        /// 更新录制段落（最长15秒）
        /// </summary>
        private void updateRecordSpaceVal()
        {
            Vector2Int vec = recordSpaces[recordSpaces.Count - 1];
            // The end is the start plus the hold time scaled so that 15 seconds covers 100 units.
            // For example, start 20 held for 3 seconds gives 20 + 20 = 40. The result is truncated
            // and can pass 100 until trimmed.
            vec.y = vec.x + (int)((Time.time - recordStartTime) / 15f * 100);
            recordSpaces[recordSpaces.Count - 1] = vec;

            if (m_recordLength > 100)
            {
                setRecordLengthToMax();
            }

            // The timeline is redrawn every frame that the segment changes.
            miniCrop.SetRecordSpaceTex(recordSpaces);
        }

        #region 左右拖动数值更新
        public void SetCropLeft(MiniCropLeftDragEnd _x)
        {
            // Also stored as RemixStartRate on RecorderFactory; the right crop is stored as
            // RemixEndRate.
            crop_left = _x.val;
            RecorderFactory.instance.RemixStartRate = crop_left;
        }

        public void SetCropRight(MiniCropRightDragEnd _x)
        {
            crop_right = _x.val;
            RecorderFactory.instance.RemixEndRate = crop_right;
        }

        public void SetMusicCropLeft(MusicCropLeftDragEnd _x)
        {
            musicCrop_left = _x.val;
        }

        #endregion

        private void setContentTxt(string _tip)
        {
            m_contentTxt.text = _tip;
        }

        private void saveRecordData()
        {

        }

        private PermissionCallback p;


        private void GetNativePermission()
        {
            DebugHelper.Log("GetNativePermission");

            // The callback object is created once and reused for every request. Its result text is
            // shown as a tip.
            if (p == null)
            {
                p = new PermissionCallback();
                p.OnResultPermission += GetNativePermissionResult;
            }

            // Asks for the microphone first and returns. The camera prompt appears only on a later
            // call, once the microphone is granted. Cancelling either prompt does nothing.
            if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
            {
                ConfirmScene.Ins.Show("请开启麦克风权限！", () =>
                {
                    CallNative.Instance.requestPermission(Permission.Microphone, p);
                }, "开启", "取消", () =>
                {
                });

                return;
            }

            if (!Permission.HasUserAuthorizedPermission(Permission.Camera))
            {
                ConfirmScene.Ins.Show("请开启相机权限！", () =>
                {
                    CallNative.Instance.requestPermission(Permission.Camera, p);
                }, "开启", "取消", () =>
                {
                });

                return;
            }
        }

        private void GetNativePermissionResult(string ret)
        {
            Tips.Ins.Show(ret, 1, 0f, null);
        }

        public bool IsCurrentPage()
        {
            return m_commonPage.IsSelectPage(4);
        }
    }
}
