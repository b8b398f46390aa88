/*
 * Plays one video in a FairyGUI window. Play sizes the loader and starts playback through
 * VideoPlayerManager. A tap on the background pauses the video and shows the play and back
 * buttons. The back button or a playback error closes the window. Play keeps its arguments so the
 * play button can start again with the same settings. Hiding the window stops the video, detaches
 * the content pane and raises a close event.
 */
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class VideoWindow : Window
    {
        private GLoader video_Img;

        private GObject play;
        private GObject back;
        private string url;
        private Vector2Int size;

        /// <summary>
        /// True from the first background tap until the next Play, so repeated taps pause only
        /// once.
        /// </summary>
        private bool isPause;
        private int _videoRotate;
        private int _camType;
        public VideoWindow()
        {
            UIPackage.AddPackage("VideoWindow");
            contentPane = UIPackage.CreateObject("VideoWindow", "VideoWindow").asCom;
            this.video_Img = contentPane.GetChild("video").asLoader;
            this.back = contentPane.GetChild("back");
            this.play = contentPane.GetChild("play");
            contentPane.GetChild("bg").onClick.Add(onClickPause);
            this.back.onClick.Add(this.onClickBack);
            this.play.onClick.Add(onClickPlay);
        }

        public void Play(string _url, Vector2Int _size, int videoRotate, int camType)
        {
            this.url = _url;
            this.size = _size;
            _videoRotate = videoRotate;
            _camType = camType;
            // Both buttons stay hidden while the video plays and appear only once a background tap
            // pauses it.
            this.play.visible = false;
            this.back.visible = false;
            video_Img.size = CommonTools.ScaleRect(_size, contentPane.size);
            AvatarManager.Manager<VideoPlayerManager>().PlayVideo(video_Img, null, url, size, onPlayErr, videoRotate, camType, new Vector2(Screen.width, Screen.height));
            isPause = false;
        }

        /// <summary>
        /// Any playback error shows a failure tip and then closes the window by the same path as
        /// the back button.
        /// </summary>
        private void onPlayErr(string _err)
        {
            Tips.Ins.Show("播放失败！！！");
            onClickBack();
        }

        private void onClickPause(EventContext context)
        {
            if (!isPause)
            {
                this.play.visible = true;
                this.back.visible = true;
                AvatarManager.Manager<VideoPlayerManager>().PauseVideo();
            }
            isPause = true;
        }

        private void onClickPlay(EventContext context)
        {
            Play(url, size, _videoRotate, _camType);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The content pane is detached and nulled before the video is stopped, and
            // Video_CloseVideoWindow listeners are notified last.
            RemoveChild(this.contentPane);
            contentPane = null;
            AvatarManager.Manager<VideoPlayerManager>().StopVideo();
            EventManager.instance.Raise(eSimpleEventID.Video_CloseVideoWindow);
        }

        public void onClickBack()
        {
            this.OnHide();
            GRoot.inst.HidePopup(this);
            Dispose();
        }
    }
}
