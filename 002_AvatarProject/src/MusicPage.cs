/*
 * Runs the music tab of the recorder. It fetches a music list from the server and shows it in a
 * grid where index 0 is "none", index 1 is "upload", and index n shows list item n-2. The chosen
 * track plays on an AudioSource hosted by a GameObject the page creates, and the clip's samples
 * are drawn on the crop. The crop's play marker position is exposed as the 0..1 PlayPoint that
 * recorder states read. Uploads go from the native picker through local playback to storage and
 * server registration, and crop drag events move the playback start time.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;
using System;
using AvatarProject;
using UnityEngine.Video;
using Object = UnityEngine.Object;
public class MusicPage : BasePage
{
    string musicCachePath;
    int curMusicIndex;
    float musicCrop_left;
    AudioSource musicPlayer;
    /// <summary>
    /// Marker x minus the crop background x, divided by the crop's maximum width; with x=100,
    /// Crop_BG_X=20 and CropMaxWidth=400 this gives 0.2. The setter applies the inverse. The getter
    /// returns 0 when there is no crop.
    /// </summary>
    public float PlayPoint
    {
        get
        {
            if (musicCrop == null)
                return 0;
            return (musicCrop.miniCrop.playIndex.x - musicCrop.miniCrop.Crop_BG_X) / musicCrop.miniCrop.CropMaxWidth;
        }
        set
        {
            if (musicCrop != null && musicCrop.miniCrop.playIndex != null)
            {
                musicCrop.miniCrop.playIndex.x = musicCrop.miniCrop.CropMaxWidth * value + musicCrop.miniCrop.Crop_BG_X;
            }
        }
    }
    List<MusicItem> itemDatas = new List<MusicItem>();

    MusicCrop musicCrop;
    public MusicPage(MusicCrop _musicCrop)
    {
        musicCrop = _musicCrop;

        // Host object for the AudioSource; Clear destroys it.
        var player = new GameObject("VirtualRecorder");
        player.transform.localPosition = new Vector3(3, -5, 0);

        musicPlayer = player.AddComponent<AudioSource>();
        musicPlayer.loop = true;
        musicPlayer.minDistance = 6;

        musicCachePath = System.IO.Path.Combine(Application.persistentDataPath, "musicCache");
        // Clear removes this listener, so each page must be cleared to stop receiving drag events.
        EventManager.instance.AddListener<MusicCropLeftDragEnd>(SetMusicCropLeft);
        m_isSelect = false;

        
    }
    GComponent m_musicSlider;
    int m_curPlayIndex;
    string m_curPlayUrl;
    const string defIcon = "ui://VirtualRecorderPackage/def";

    public override void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
    {
        base.InitPage(page, avatar);
        m_musicSlider = page.curComponent.GetChild("MusicSlider").asCom;
        // Binds the play marker used by PlayPoint, so PlayPoint's position math only works after
        // InitPage.
        this.musicCrop.miniCrop.playIndex = page.curComponent.GetChild("ActionSlider").asCom.GetChild("playIndex");

        RequestMusicList();
        // A click on the content list while the Music tab is shown and nothing has been chosen yet
        // starts a random track.
        m_commonPage.contentList.onClick.Add((context) =>
        {
            if (m_commonPage.IsSelectPage((int)EContentList.Music) && !m_isSelect)
            {
                PlayRandomMusic();

            }
        });
    }

    public override void ShowPage()
    {


        m_commonPage.contentList.columnCount = 4;
        // Two extra cells for the fixed "none" and "upload" buttons ahead of the server items.
        m_commonPage.SetRenderList(RenderMusicPage, MusicProvider, OnClickItem, itemDatas.Count + 2);
        m_commonPage.contentList.selectedIndex = curMusicIndex;

    }

    private void RenderMusicPage(int index, GObject item)
    {
        GButton button = item.asButton;
        var ctrl = button.GetController("IconDisplay");
        // The index stored as the name lets OnClickItem recover it, and lets the texture callback
        // detect a cell that was reused for another index.
        button.name = index.ToString();

        if (index > 1)
        {
            var icon = button.GetChild("musicIcon").asCom.GetChild("icon").asLoader;
            var title = button.GetChild("title").asTextField;
            ctrl.selectedIndex = 0;

            icon.url = defIcon;

            if (string.IsNullOrEmpty(itemDatas[index - 2].icon))
            {
                icon.url = defIcon;
            }
            else
            {
                AvatarManager.Manager<WebTexManager>().GetNTexture(itemDatas[index - 2].icon, (_NTex) =>
                {
                    // The texture arrives asynchronously; it is applied only if the cell still
                    // shows the same index.
                    if (index.ToString() == item.name)
                    {
                        icon.texture = _NTex;
                    }
                    if (_NTex == null || _NTex.width == 8)
                    {
                        icon.url = defIcon;
                    }
                });

            }

            title.text = itemDatas[index - 2].name;
        }
        else
        {
            ctrl.selectedIndex = 1;
        }
    }

    private string MusicProvider(int index)
    {
        return index == 0 ? "ui://VirtualRecorderPackage/NoneBtn" :
                index == 1 ? "ui://VirtualRecorderPackage/UploadBtn" : "ui://ge46zoejxqnps";
    }

    /// <summary>
    /// 点击
    /// </summary>
    void OnClickItem(EventContext context)
    {
        int index = int.Parse(((GButton)context.data).name);

        // Clicking the track that is already chosen does nothing, but "none" and "upload" always
        // run again.
        if (curMusicIndex == index && index > 1) return;

        curMusicIndex = index;
        musicCrop.musicCrop.visible = true;
        if (curMusicIndex == 0)
        {
            NoneMusic();

            // An empty sample array is passed to the crop for the "none" choice.
            musicCrop.PlayMusic(new float[0]);
            m_isSelect = true;

        }
        else if (curMusicIndex == 1)
        {
            UploadMusic();
        }
        else
        {
            PlayMusic();
            m_curPlayIndex = index;
            m_isSelect = true;
        }

    }
    //选择了无音效
    void NoneMusic()
    {
        AvatarManager.Manager<FantasticShowManager>().musicID = 0;
        musicPlayer.Stop();
        musicPlayer.clip = null;
        m_curPlayUrl = null;
        musicCrop.musicCrop.visible = false;
        m_commonPage.SetMusicTitle("");
        // The clip was just cleared, so IsNoneMusic is true and the mode control is hidden.
        musicCrop.miniCrop.musicMode.visible = !IsNoneMusic();
    }

    //选择了上传
    void UploadMusic()
    {
        musicPlayer.Stop();
        var _selectMusicShader = new NativeAudioSelector();
        _selectMusicShader.OnLoadedAudioclip += onUploadPath;
        _selectMusicShader.OnCancelledAudioClip += onCancelUpload;
        // The selector reports either a chosen path to onUploadPath or a cancel to onCancelUpload.
        CallNative.Instance.selectAudio(_selectMusicShader);
    }

    /// <summary>
    /// Restarts the current clip from the crop start and restores the list selection to the last
    /// track played from the list.
    /// </summary>
    void onCancelUpload(){
        PlayByCrop();
        m_commonPage.contentList.selectedIndex = m_curPlayIndex;

    }

    void onUploadPath(string _audioPath){
        DebugHelper.LogWarning("[MusicPage.onUploadPath]获取本地音乐"+_audioPath);
        // Only paths whose extension is exactly ".mp3" are accepted; the comparison is
        // case-sensitive, so ".MP3" is treated as a cancel.
        if(string.IsNullOrEmpty(_audioPath) || System.IO.Path.GetExtension(_audioPath) != ".mp3")
        {
            onCancelUpload();
            return;
        }
        m_isSelect = true;
        // The file plays locally right away, while the upload and server registration run in the
        // background.
        playLocalAudio(_audioPath);
        var name = System.IO.Path.GetFileName(_audioPath).ToString();
        // On a successful upload, the url and name are posted to the server. On code "200", the
        // returned id becomes musicID and an item with the local path is added to the show
        // manager's list. Any other result resets to no music and shows a tip.
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.audio, "VirtualRecorder", name,_audioPath, (_isSucc,_url) =>
        {
            if(_isSucc)
            {
                var login = new Dictionary<string, string>();
                login.Add("url", _url);
                login.Add("name", name);

                HttpClient.instance.ReqPostHttp("/material/music/add", login, (json) =>
                {
                    DebugHelper.Log(json);
                    JsonData jd = JsonMapper.ToObject(json);
                    if (jd["code"].ToString() == "200")
                    {
                        int _musicId = int.Parse(jd["data"].ToString());
                        AvatarManager.Manager<FantasticShowManager>().musicID = _musicId;
                        MusicItem item = new MusicItem();
                        item.localPath = AvatarManager.Manager<WebAudioManager>().GetLocalPath(_audioPath);
                        item.id = _musicId;
                        AvatarManager.Manager<FantasticShowManager>().mMusicItemList.Add(item);
                    }
                    else
                    {
                        NoneMusic();
                        Tips.Ins.Show("本地音频上传失败！");
                    }
                });
                
            }else
            {
                NoneMusic();
                Tips.Ins.Show("本地音频上传失败！");
                DebugHelper.LogError("[MusicPage.onUploadPath]本地音频上传失败");
            }
        });
    }

    void PlayMusic()
    {
        // List cells are offset by the two fixed buttons.
        var index = curMusicIndex - 2;

        var url = itemDatas[index].value;
        // Records the latest request, so a clip that arrives after the user picked another track
        // is dropped in the callback.
        m_curPlayUrl = url;
        AvatarManager.Manager<WebAudioManager>().GetAudioClip(url, (_clip) =>
        {
            if (_clip == null || musicPlayer == null || m_curPlayUrl != url) return;

            AvatarManager.Manager<FantasticShowManager>().musicID = itemDatas[index].id;

            m_commonPage.SetMusicTitle(itemDatas[index].name);

            musicPlayer.clip = _clip;

            // Six samples per second of audio; a 30-second clip gives 180 samples.
            int sampleCount = (int)(6f * _clip.length);

            musicCrop.PlayMusic(AudioClipHelper.GetSamples(_clip, sampleCount));

            PlayByCrop();
        });
    }
    void playLocalAudio(string _path)
    {
        AvatarManager.Manager<WebAudioManager>().GetAudioClip(_path, (_clip) =>
        {
            if (_clip == null ) return;


            m_commonPage.SetMusicTitle(System.IO.Path.GetFileName(_path));

            musicPlayer.clip = _clip;

            int sampleCount = (int)(6f * _clip.length);

            musicCrop.PlayMusic(AudioClipHelper.GetSamples(_clip, sampleCount));

            PlayByCrop();
        });
    }

    /// <summary>
    /// Returns null when no URL-based track is set, for example after choosing "none".
    /// </summary>
    public string GetCurMusicLocalPath()
    {
        if (!string.IsNullOrEmpty(m_curPlayUrl))
        {
            return AvatarManager.Manager<WebAudioManager>().GetLocalPath(m_curPlayUrl);
        }
        return null;
    }

    /// <summary>
    /// The mode control is shown only when a clip is loaded and the Mix tab is selected. Playback
    /// starts at getPlayStartTime, and the marker jumps to the crop's left edge.
    /// </summary>
    public void PlayByCrop()
    {
        musicCrop.miniCrop.musicMode.visible = !IsNoneMusic() && m_commonPage.IsSelectPage((int)EContentList.Mix);
        musicPlayer.time = getPlayStartTime();
        musicPlayer.Play();
        musicCrop.miniCrop.playIndex.x = musicCrop.miniCrop.LeftDrag_X;
    }

    public bool IsPlaying()
    {
        return musicPlayer.isPlaying;
    }

    public bool IsNoneMusic()
    {
        // Uses Unity's object-to-bool conversion, so this is true when no clip is assigned.
        return !musicPlayer.clip;
    }

    public float getPlayStartTime()
    {
        // Seconds from the left drag offset plus 15 seconds scaled by LeftVal; with offset 10 and
        // LeftVal 0.2 this gives 13. A negative time gives 0. A time past the clip length gives 0,
        // but with no clip only the negative check applies, because comparing with a null length
        // is false.
        float time = musicCrop_left + 15f * musicCrop.miniCrop.LeftVal;
        return time < 0 || time > musicPlayer.clip?.length ? 0 : time;
    }

    public float getRecordStartTime()
    {
        // recordIndex.value is read as a percentage, so 50 adds 7.5 seconds to the left offset;
        // the same range rule applies as in getPlayStartTime.
        float time = musicCrop_left + 15f * Convert.ToSingle(musicCrop.miniCrop.recordIndex.value / 100f);
        return time < 0 || time > musicPlayer.clip?.length ? 0 : time;
    }
    bool m_isSelect;
    private void PlayRandomMusic()
    {
        if (itemDatas.Count == 0) return;
        // Range's upper bound is exclusive, so the index runs from 2 to Count+1, which matches the
        // list cells.
        int index = UnityEngine.Random.Range(0, itemDatas.Count) + 2;
        curMusicIndex = index;
        m_curPlayIndex = index;
        PlayMusic();
    }
    public void SetMusicCropLeft(MusicCropLeftDragEnd _data)
    {
        // Drag ends are ignored on the Mix tab and when no clip is loaded.
        if (m_commonPage.IsSelectPage((int)EContentList.Mix))
            return;
        if (!musicPlayer.clip) return;
        // The drag value is a fraction of the clip; 0.25 of a 120-second clip starts playback at
        // 30 seconds.
        musicCrop_left = _data.val * musicPlayer.clip.length;
        Debug.LogWarning("start time" + musicCrop_left);

        PlayByCrop();
    }

    public override void Clear()
    {
        EventManager.instance.RemoveListener<MusicCropLeftDragEnd>(SetMusicCropLeft);
        if (musicPlayer != null)
        {
            musicPlayer.Stop();
            // Both the host object and the component are destroyed, and the field is nulled so the
            // null check above prevents a second teardown.
            Object.Destroy(musicPlayer.gameObject);
            Object.Destroy(musicPlayer);
            musicPlayer = null;
        }

        base.Clear();

        // The shared audio cache is cleared after the page's own cleanup.
        AvatarManager.Manager<WebAudioManager>().ClearAudioCache();

    }

    public void Pause()
    {
        musicPlayer.Pause();
    }

    public void UnPause()
    {
        musicPlayer.UnPause();
    }

    public void UnPauseByRecord()
    {
        if (musicPlayer.clip)
            musicPlayer.time = getRecordStartTime();
        musicPlayer.UnPause();
    }

    private void RequestMusicList()
    {

        var param = new Dictionary<string, string>();
        // Requests the first page of up to 200 items of type MUSIC for module 2.
        param.Add("moduleId", "2");
        param.Add("type", "MUSIC");
        param.Add("page", "1");
        param.Add("limit", "200");

        HttpClient.instance.ReqPostHttp("/material/list/v1", param, (json) =>
        {
            DebugHelper.Log(json);
            JsonData jd = JsonMapper.ToObject(json);
            if (jd["code"].ToString() == "200" && jd["data"].Count > 0)
            {
                MusicItem[] items = JsonMapper.ToObject<MusicItem[]>(jd["data"].ToJson());
                for (int i = 0; i < items.Length; i++)
                {
                    // Only .mp3 entries are kept. Each one gets its local path resolved and is
                    // added to both this page's list and the show manager's list.
                    if (System.IO.Path.GetExtension(items[i].value) == ".mp3")
                    {
                        items[i].localPath = AvatarManager.Manager<WebAudioManager>().GetLocalPath(items[i].value);
                        itemDatas.Add(items[i]);
                        AvatarManager.Manager<FantasticShowManager>().mMusicItemList.Add(items[i]);
                    }

                }
            }
            else
            {
                Tips.Ins.Show("获取音乐列表失败！");
            }
        });

    }

    /// <summary>
    /// Plain data shape that LitJson fills by field name from the server's item JSON; localPath is
    /// set locally rather than by the server.
    /// </summary>
    public class MusicItem
    {
        public int def;
        public string icon;
        public int id;
        public string name;
        public int order;
        public int status;
        public string type;
        public string value;

        public string localPath;
    }

}
