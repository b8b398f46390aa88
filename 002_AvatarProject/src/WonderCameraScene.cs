/*
 * Runs a camera scene that renders the user's avatar into a RenderImage over a chosen background
 * and records video of it. Open wires up the buttons and then starts three things in InitData:
 * loading the avatar, requesting the background list from the server, and asking native code for
 * the newest album item to use as a thumbnail. OnCheckData stores the list and loads the first
 * entry as the background. List items then load their textures on demand into bgList. A background
 * is a downloaded image, a gradient built from colour strings, or a GIF asset bundle that Update
 * plays frame by frame. Downloads are cached under GifCache by file name, recording goes through
 * ARVideoRecorder on its own camera, and Reset undoes what Open set up.
 */
using System.Collections;
using System.Collections.Generic;
using AvatarProject;
using static AvatarProject.SceneData;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

[SceneHandler(ESceneName.WonderCameraScene, "WonderCamera", "Main", SceneMode.DontUseCommoneScene | SceneMode.DontUseLoading)]
public class WonderCameraScene : BaseScene
{
	// UI组件
	GLoader mBG;
	/// <summary>
	/// Background picker. List item 0 is the album "add" button, and item i+1 shows data[i].
	/// </summary>
	GList gifList;
	GTextField timeKeeping;
	GButton btnBG;
	GComponent btnAlbum;
	GButton btnRecord;
	GButton btnClose;

	RenderImage render;

	//网络数据
	private BgTexInfo[] bgList;
	/// <summary>
	/// Server entries in response order. bgList runs parallel to it and holds a loaded BgTexInfo
	/// for each entry, or null until that entry's texture arrives.
	/// </summary>
	private VtBgData[] data;
	
	//配置相关
	private int initBgID;
	private int bgIndex = -1;
	private BgTexInfo initBgTex;
	private VtBgRetult virtualBgRetult;

	//GIF资源
	private string cachePath = Application.persistentDataPath + "/GifCache/";
	private string mCurrentGifPath;
	private VirtualVideo virtualVideo;
	/// <summary>
	/// Bundle behind cacheGifTex. It stays loaded while its frames play and is unloaded in
	/// ClearGif.
	/// </summary>
	private AssetBundle oldBundle;
	private NTexture[] cacheGifTex;
	/// <summary>
	/// Next GIF frame to show. A value of -1 means no frames are ready yet.
	/// </summary>
	private int gifIndex = -1;
	private bool isPlayGif = false;
	private float lastTime;
	/// <summary>
	/// Seconds between GIF frames, which gives 1 / 0.125 = 8 frames per second.
	/// </summary>
	private const float deltaTime = 0.125f;
	/// <summary>
	/// Name of the last chosen list item. OnClickBGItem ignores a repeat click on this name.
	/// </summary>
	private string oldClickBtn = string.Empty;
	private Coroutine firstCoroutine;

	//UI信息
	bool isRecording = false;
	/// <summary>
	/// GIF bundle requests already sent. Each new GIF load aborts all of them first, so only the
	/// newest choice keeps downloading.
	/// </summary>
	private List<UnityWebRequest> requestList = new List<UnityWebRequest>();
	/// <summary>
	/// Paths with a GIF download in flight. LoadBgGifAb returns early for a path already listed
	/// here.
	/// </summary>
	private List<string> mLoadingTasks = new List<string>();
	
	//录制相关
	private string mImagePath;

	//实例化对象
	private GameObject avatar;
	/// <summary>
	/// Property id of _MainTex, looked up once. Update uses it to push each GIF frame onto the
	/// recording background material.
	/// </summary>
	private int id = Shader.PropertyToID("_MainTex");
	private const string DefaultActionName = "FBX-A0000-1";
	private Vector2 DepthValue = new Vector2(0.1f, 1.7f);

	public override void SelfInit()
	{
		base.SelfInit();
		mBG = CurrentCom.GetChild("Bg").asLoader;
		gifList = CurrentCom.GetChild("colorList").asList;
		timeKeeping = CurrentCom.GetChild("timeKeeping").asTextField;
		btnBG = CurrentCom.GetChild("btnBG").asButton;
		btnAlbum = CurrentCom.GetChild("btnShow").asCom;
		btnRecord = CurrentCom.GetChild("btnRecord").asButton;
		btnClose = CurrentCom.GetChild("btnClose").asButton;

		// The loading screen also has an auto-hide fallback. Normally InitAnimToIdle hides it once
		// the avatar is ready.
		AvatarManager.Manager<LoadingManager>().Show(autoHideFrame: 5000); //avatar加载完隐藏
		EventManager.instance.AddListener<DressOverEvent>(OnDressOver);
	}

	void OnDressOver(DressOverEvent e)
	{
		if (e.AvatarObj.CompareTag("Player"))
		{
			if (MIsRunning)
			{
			}
		}
	}

	/// <summary>
	/// Advances the GIF at most once per deltaTime. Each step shows the frame both in the on-screen
	/// loader and on the recording background mesh, then wraps after the last frame; with 4 frames
	/// the indices run 0, 1, 2, 3, 0.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (isPlayGif)
		{
			if (Time.time - lastTime < deltaTime)
			{
				// While a GIF plays, this return also skips the record timer until the next frame
				// step.
				return;
			}

			lastTime = Time.time;
			
			if (gifIndex >= 0)
			{
				mBG.texture = cacheGifTex[gifIndex];
				virtualVideo.recBGMeshRender.material.SetTexture(id, cacheGifTex[gifIndex].nativeTexture as Texture2D);
				gifIndex++;
				if (gifIndex >= cacheGifTex.Length)
				{
					gifIndex = 0;
				}
			}
		}
		if (mIsRecord)
		{
			UpdateRecordTime();
		}
	}

	/// <summary>
	/// Resets the per-open state and builds a fresh VirtualVideo and RenderImage. CheckServerData
	/// and GetFirstImage are started without waiting for the avatar, whose load may finish later
	/// through a callback.
	/// </summary>
	void InitData()
	{
		oldClickBtn = string.Empty;
		bgIndex = -1;
		gifIndex = -1;
		isPlayGif = false;
		bgList = new BgTexInfo[0];
		virtualVideo = new VirtualVideo(CurrentCom);
		isRecording = false;
		var avatarContainer = CurrentCom.GetChild("holder").asGraph;
		render = new RenderImage(avatarContainer, true);
		//将BG层调整到渲染RT摄像机上显示
		mBG.displayObject.gameObject.SetLayer("RT");
		if (!System.IO.Directory.Exists(cachePath))
		{
			System.IO.Directory.CreateDirectory(cachePath);
		}

		// If there is no main avatar yet, animation playback is switched off until InitAnimToIdle
		// switches it back on, and AvatarLoaded runs from the GetAvatar callback. Otherwise
		// AvatarLoaded runs at once.
		if (AvatarManager.Manager<AvatarCreater>().MainAvatar == null)
		{
			AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.IsNeedPlayAnim = false;
			AvatarManager.Manager<AvatarCreater>().GetAvatar(EAvatarType.APP_AVATAR, delegate (sAvatar savatar)
			{
				AvatarLoaded();
			}, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
		}
		else
		{
			AvatarLoaded();
		}
		
		CheckServerData();
		GetFirstImage();
	}

	void AvatarLoaded()
	{
		DebugHelper.Log("AvatarLoaded");
		avatar = AvatarManager.Manager<AvatarCreater>().MainAvatarProperty.go;
		// The avatar wrapper goes onto the same RT layer as the background, so both show up in the
		// rendered output.
		render.StartRender(avatar.transform, Vector3.zero);
		render.TargetWrapper.gameObject.SetLayer("RT");
		InitAnimToIdle();
	}

	void InitAnimToIdle()
	{
		var animComponent = avatar.GetComponent<AnimComponent>();
		DebugHelper.Log("InitAnimToIdle");
		// Once the idle animation is set up, the Animator and AnimComponent are turned off and
		// animation playback is allowed again. Driving then starts for the user's uid with the
		// SelfPlat source, and BeingDrivenUpdate is turned on later through a framer timer.
		animComponent.InitOriginIdleOnlyAnim(() =>
		{
			DebugHelper.Log("ChangeAction complete");
			SetAvatarAnim(false);
			AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.IsNeedPlayAnim = true;
			AvatarManager.Manager<AvatarCreater>().StartOrStopDriven(true, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString(),
				avatar, DepthValue, DrivenType.SelfPlat);
			DebugHelper.Log("Hide loading");
			AvatarManager.Manager<LoadingManager>().Hide();
			// Removing the callback before adding it keeps only one OnTimeUpToDriven pending if
			// this runs again.
			AvatarManager.Manager<TimerManager>().RemoveTimer(OnTimeUpToDriven);
			AvatarManager.Manager<TimerManager>().AddFramer(2, 1, OnTimeUpToDriven);
		});
	}

	private void OnTimeUpToDriven(int seq)
	{
		AvatarManager.Manager<AvatarCreater>().BeingDrivenUpdate = true;
	}

	/// <summary>
	/// InitAnimToIdle passes false here once driving starts, and Reset passes true to restore
	/// normal animation.
	/// </summary>
	void SetAvatarAnim(bool state)
	{
		AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimatorEnabled(avatar.gameObject, state);
		AvatarManager.Manager<AvatarCreater>().AvatarAnimationController.SetAnimComponentEnabled(avatar.gameObject, state);
	}

	/// <summary>
	/// 获取预览图
	/// </summary>
	void GetFirstImage()
	{
		RefreshImageCallback callback = new AvatarProject.RefreshImageCallback();
		callback.onRefreshImage = SetFirstImage;
		AvatarProject.CallNative.Instance.getLatestPhoto(callback);
	}

	/// <summary>
	/// Parses the native media JSON. mImagePath keeps the media's own path for OnShowAlbum, while
	/// the thumbnail comes from thumbPath for a video (type 1) and from path for a picture. An
	/// empty JSON string or an empty path hides the album button.
	/// </summary>
	void SetFirstImage(string jsonData)
	{
		if (string.IsNullOrEmpty(jsonData))
		{
			btnAlbum.visible = false;
			return;
		}
		RecordPanel_CO.MediaBean data = JsonUtility.FromJson<RecordPanel_CO.MediaBean>(jsonData);
		mImagePath = data.path;
		var path = data.path;
		if (data.type == 1)//1 视频，0图片
		{
			path = data.thumbPath;
		}
		DebugHelper.Log("Preview Image Path: " + path);
		if (string.IsNullOrEmpty(path))
		{
			btnAlbum.visible = false;
			DebugHelper.Log("there is no preview image in path " + path);
			return;
		}
		btnAlbum.visible = true;
		var bytes = PFDataManager.ReadBytesFromFile(path);
		// The 2x2 size is only a starting size, because LoadImage resizes the texture to the
		// decoded image.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(bytes);
		btnAlbum.GetChild("photo").asLoader.texture = new NTexture(texture);
	}

	void CheckServerData()
	{
		// Asks for the first page, with a limit of 300, of type BG materials for module 2. The
		// response goes to OnCheckData.
		Dictionary<string, string> dictParams = new Dictionary<string, string>();
		dictParams["moduleId"] = "2";
		dictParams["type"] = "BG";
		dictParams["page"] = "1";
		dictParams["limit"] = "300";
		HttpClient.instance.ReqPostHttp("/material/list/v1", dictParams, OnCheckData);
	}

	/// <summary>
	/// 从服务器获取到数据
	/// </summary>
	/// <param name="content"></param>
	void OnCheckData(string content)
	{
		virtualBgRetult = LitJson.JsonMapper.ToObject<VtBgRetult>(content);
		data = virtualBgRetult.data;
		// bgList has the same length as data so that list indexes line up. Its entries stay null
		// until a texture is loaded.
		bgList = new BgTexInfo[data.Length];
		firstCoroutine = Coroutines.Run(LoadFirstTex(virtualBgRetult));
	}

	/// <summary>
	/// Loads only data[0] as the starting background. An image is downloaded, a gradient is built
	/// locally, and any other type streams a GIF bundle. For an image or gradient the result is
	/// kept in initBgTex and initBgID, so ShowTexture reuses it instead of loading it again.
	/// </summary>
	IEnumerator LoadFirstTex(VtBgRetult vtBgRetult)
    {
		if (vtBgRetult.data == null)
        {
			yield break;
		}

		BgTexInfo tex = null;
		Texture2D tempTX = null;
		VtBgData bgData = data[0];
		bgIndex = 1;
		if (bgData.dataType == 1)
		{
			yield return GetTexture2D(bgData.value, mTex =>
			{
				if (mTex != null)
				{
					tex = new BgTexInfo(1, new NTexture(mTex));
					tempTX = mTex;
				}
			});
		}
		else if(bgData.dataType == 2)
        {
			var mTex = CreatTextureByColor(bgData.value);
			tex = new BgTexInfo(2, new NTexture(mTex));
			tempTX = mTex;
		}
        else
        {
			yield return Coroutines.Run(LoadBgGifAb(bgData.value));
		}

		if(tex != null)
        {
			initBgTex = tex;
			initBgID = bgData.id;
			if(mBG != null)
            {
				mBG.texture = tex.texture;
			}
		}
		// For a GIF entry tempTX stays null here, and the frames reach the recording background
		// through Update instead.
		virtualVideo.SetBg(tempTX);
	}

	/// <summary>
	/// Uses the cached bundle file if one exists under the same name. mCurrentGifPath records the
	/// newest requested path, and the optional complete callback gets true on success and false on
	/// error.
	/// </summary>
	IEnumerator LoadBgGifAb(string path, System.Action<bool> complete = null)
	{
		var fileName = System.IO.Path.GetFileName(path);
		var cacheAbName = cachePath + fileName;
		if (System.IO.File.Exists(cacheAbName))
		{
			path = "file:///" + cacheAbName;
		}
		mCurrentGifPath = path;
        // Aborted requests finish with an error, so each older coroutine takes the error branch
        // and removes its path from mLoadingTasks.
        for (int i = requestList.Count - 1; i >= 0; i--)
        {
			requestList[i].Abort();
			requestList.RemoveAt(i);
        }
		if (mLoadingTasks.Contains(path))
		{
			yield break;
		}
		UnityWebRequest uwr = UnityWebRequest.Get(path);
		uwr.timeout = 5;
		requestList.Add(uwr);
		mLoadingTasks.Add(path);
		yield return uwr.SendWebRequest();
		if (uwr == null)
		{
			mLoadingTasks.Remove(path);
			complete?.Invoke(false);
			yield break;
		}

		if (uwr.error != null)
		{
			DebugHelper.LogError("load ab error -------" + uwr.error);
			mLoadingTasks.Remove(path);
			complete?.Invoke(false);
		}
		else
		{
			complete?.Invoke(true);
			// The bundle is built from the downloaded bytes. The same bytes are written to the
			// cache only on the first download, so later loads read the local file.
			AssetBundle gifAssetBundle = AssetBundle.LoadFromMemory(uwr.downloadHandler.data);
			if (!System.IO.File.Exists(cacheAbName))
			{
				System.IO.File.WriteAllBytes(cacheAbName, uwr.downloadHandler.data);
			}
			// Only the bundle for the newest request is shown, after ClearGif has unloaded the one
			// before it. A bundle that arrives late for an older path is unloaded straight away.
			if (path == mCurrentGifPath)
            {
				ClearGif();
				oldBundle = gifAssetBundle;
				SetGifData(gifAssetBundle);
            }
			else
            {
				gifAssetBundle.Unload(true);
			}
			mLoadingTasks.Remove(path);
		}
	}

	/// <summary>
	/// Each sprite in the bundle becomes one frame, in the order the bundle returns them. Setting
	/// gifIndex to 0 and isPlayGif to true lets Update start playback.
	/// </summary>
	void SetGifData(AssetBundle bundle)
	{
		var sprites = bundle.LoadAllAssets<Sprite>();
		List<NTexture> textures = new List<NTexture>();
		for (int i = 0; i < sprites.Length; i++)
		{
			textures.Add(new NTexture(sprites[i]));
		}
		cacheGifTex = textures.ToArray();

		gifIndex = 0;
		textures.Clear();
		isPlayGif = true;
		// The bundle stays loaded; ClearGif unloads it together with the sprites that the
		// NTextures use.
	}

	/// <summary>
	/// Unloading with true also frees the loaded sprites that cacheGifTex points at. For that
	/// reason playback is stopped and the frame array dropped in the same step.
	/// </summary>
	void ClearGif()
	{
		if(oldBundle != null)
        {
			oldBundle.Unload(true);
		}
		isPlayGif = false;
		cacheGifTex = null;
		oldBundle = null;
		mCurrentGifPath = null;
	}

	/// <summary>
	/// Loads one entry into bgList[index] and its list button. Type 1 downloads an image from value
	/// and type 2 builds a gradient from value. Any other type shows the icon image on the button
	/// and keeps value as the GIF path, which ChangeBg later loads.
	/// </summary>
	IEnumerator ShowTexture(int index, GButton btn)
	{
		if (data == null)
		{
			yield break;
		}
		BgTexInfo bgTex = null;
		VtBgData bgData = data[index];

		// Reuses the texture that LoadFirstTex already made for the starting entry.
		if (bgData.id == initBgID)
        {
			initBgTex.id = initBgID;
			bgTex = initBgTex;
        }
        else
        {
            switch (bgData.dataType)
            {
				case 1:
					yield return GetTexture2D(bgData.value, tex =>
					{
						if (tex == null) return;
						bgTex = new BgTexInfo(1, new NTexture(tex));
						bgTex.id = bgData.id;
					});
					break;
				case 2:
					var tempTex = CreatTextureByColor(bgData.value);
					bgTex = new BgTexInfo(2, new NTexture(tempTex));
					bgTex.id = bgData.id;
					break;
				default:
					yield return GetTexture2D(bgData.icon, tex =>
					{
						if (tex == null) return;
						bgTex = new BgTexInfo(3, bgData.value, new NTexture(tex));
						bgTex.id = bgData.id;
					});
					break;
			}
        }
		

		// If the texture request fails, bgTex stays null and the item is left for a later render.
		if (bgTex == null)
		{
			yield break;
		}
		bgList[index] = bgTex;

		btn.GetChild("icon").asLoader.texture = bgTex.texture;
		// OnClickBGItem parses this name back into the bgList index.
		btn.name = index.ToString();
	}

	/// <summary>
	/// value holds colour strings joined by '-'. For example, "A-B-C" splits into three parts,
	/// which go to AvatarTexture.CreateTextureGradientNoLimitT2B to build a 180x180 texture by
	/// default.
	/// </summary>
	Texture2D CreatTextureByColor(string colorStr, int width = 180, int height = 180)
    {
		var colors = colorStr.Split('-');
		
		var texture = AvatarTexture.CreateTextureGradientNoLimitT2B(width, height, colors);
		return texture;
	}

	/// <summary>
	/// Reads from the cache file when one with the same name exists, and downloads from path
	/// otherwise. The timeout is 5 seconds and an error gives the callback null. After a successful
	/// download the bytes are written to the cache unless the file is already there.
	/// </summary>
	IEnumerator GetTexture2D(string path, System.Action<Texture2D> complete)
	{
		var fileName = System.IO.Path.GetFileName(path);
		var cacheTexName = cachePath + fileName;
		if (System.IO.File.Exists(cacheTexName))
		{
			path = "file:///" + cacheTexName;
		}

		using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(path))
		{
			uwr.timeout = 5;
			yield return uwr.SendWebRequest();
			if (uwr.error != null)
			{
				DebugHelper.LogError("Get Texure Error----" + path + "-----" + uwr.error);
				complete?.Invoke(null);
			}
			else
			{
				Texture2D texture2D = DownloadHandlerTexture.GetContent(uwr);
				complete?.Invoke(texture2D);
				if (!System.IO.File.Exists(cacheTexName))
				{
					System.IO.File.WriteAllBytes(cacheTexName, uwr.downloadHandler.data);
				}
			}
		}
	}
	
	void AddUIEvent()
	{
		// onClick.Set replaces any earlier handler, so opening the scene again does not stack
		// handlers. OnBackPress uses Add instead and is removed in Reset.
		btnBG.onClick.Set(OnShowGIFList);
		btnAlbum.onClick.Set(OnShowAlbum);
		btnClose.onClick.Set(OnClosePanel);
		btnRecord.onClick.Set(OnRecordVideo);

		gifList.itemRenderer = RenderBGList;
		gifList.onClickItem.Set(OnClickBGItem);
		NativeMsgManager.Instance.OnBackPress.Add(OnBackPressed);
	}

	/// <summary>
	/// InitRecord must run first because OnClickRecord uses the recorder and camera it creates.
	/// SetRecordUI then flips the button state to match.
	/// </summary>
	void OnRecordVideo(EventContext context)
    {
		InitRecord();
		OnClickRecord();
		SetRecordUI();
	}

	/// <summary>
	/// isRecording tracks only the button and visibility state. Recording itself is tracked by
	/// mIsRecord.
	/// </summary>
	void SetRecordUI()
    {
        if (isRecording)
        {
			isRecording = false;
			btnRecord.icon = "ui://xqrqlesyk16h1";
			btnAlbum.visible = true;
			btnBG.visible = true;
        }
        else
        {
			isRecording = true;
			btnRecord.icon = "ui://xqrqlesytvd1j";
			btnAlbum.visible = false;
			btnBG.visible = false;
		}
	}

	void SetRecrodBtnTouchable(bool enable)
    {
		btnRecord.touchable = enable;
	}

	/// <summary>
	/// The item name decides what a click does. "add" opens the album picker, and a numeric name
	/// indexes bgList; an item whose entry is still null, or whose name is not numeric, is ignored.
	/// </summary>
	void OnClickBGItem(EventContext context)
    {
        GComponent btn = context.data as GComponent;
        if (oldClickBtn == btn.name)
        {
			return;
        }
        if (btn.name == "add")
        {
			AddAlbumTex();
			bgIndex = -1;
			UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.WonderCamBGClick, (int)ESceneName.WonderCameraScene, new UserAnalysisData() { BgId = 0 }, EAnalysisPlatform.UMeng);
			return;
        }
        int index;
        if (!int.TryParse(btn.name, out index) || bgList[index] == null)
        {
			return;
        }
        ChangeBg(index);
        bgIndex = index;
		oldClickBtn = btn.name;
    }

	/// <summary>
	/// Stops any GIF, resets the scale that AdjustBG may have set, and shows the entry's texture at
	/// once (for a GIF, its icon). It then either starts the GIF bundle load or hands the still
	/// texture to the recording background.
	/// </summary>
	void ChangeBg(int index)
    {
        var bgTex = bgList[index];
		ClearGif();
		mBG.scale = Vector2.one;
		mBG.texture = bgTex.texture;
        if (!string.IsNullOrEmpty(bgTex.gifPath) && !bgTex.gifPath.Equals(""))
        {
			Coroutines.Run(LoadBgGifAb(bgTex.gifPath));
		}
        else
        {
			virtualVideo.SetBg(bgTex.texture.nativeTexture as Texture2D);
        }
		UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.WonderCamBGClick, (int)ESceneName.WonderCameraScene, new UserAnalysisData() { BgId = bgTex.id }, EAnalysisPlatform.UMeng);
	}

	void AddAlbumTex()
    {
		var callback = new RefreshImageCallback();
		callback.onRefreshImage += OnReceivePic;
		// OnReceivePic receives the path of the picked file.
		CallNative.Instance.selectImage(callback, true, true, false);
	}

	/// <summary>
	/// Ignores paths ending in .gif. Any other picture is loaded without caching, after stopping
	/// the GIF, and replaces the background both on screen and in the recording.
	/// </summary>
	void OnReceivePic(string path)
    {
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		if (!path.EndsWith(".gif"))
        {
			ClearGif();
			System.Action<Texture2D> cb = (tex) =>
			{
				if (tex == null) return;
				mBG.texture = new NTexture(tex);
				AdjustBG(tex);
				virtualVideo.SetBg(tex);
			};
			Coroutines.Run(GetTexture2DWithoutCache(path, cb));
		}
	}

	/// <summary>
	/// A picture narrower than the background area, relative to its height, is scaled up 1.2x. For
	/// example, a 1080x1920 picture (0.5625) in a 750x1000 area (0.75) gets the 1.2 scale.
	/// </summary>
	private void AdjustBG(Texture2D tex)
    {
		float texRatio = (float)tex.width / tex.height;
        float BGRatio = (float)mBG.width / mBG.height;
        if (texRatio < BGRatio)
        {
				DebugHelper.Log("Devtest BG Ratio is 1.2f!");
				mBG.scale = Vector2.one * 1.2f;
        }
        else
        {
			mBG.scale = Vector2.one;
		}
    }

	IEnumerator GetTexture2DWithoutCache(string path, System.Action<Texture2D> complete)
	{
		// System.Uri turns an absolute local path into a file URI for the request.
		using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(new System.Uri(path)))
		{
			uwr.timeout = 5;
			yield return uwr.SendWebRequest();
			if (uwr.error != null)
			{
				DebugHelper.LogError("Get Texure Error----" + path + "-----" + uwr.error);
				complete?.Invoke(null);
			}
			else
			{
				Texture2D texture2D = DownloadHandlerTexture.GetContent(uwr);
				complete?.Invoke(texture2D);
			}
		}
	}

	/// <summary>
	/// List item i &gt; 0 shows data[i-1], so item 3 shows data[2]. Item 1 starts selected,
	/// matching the first entry that LoadFirstTex shows. An entry that is still null starts
	/// ShowTexture, which fills in the button when its texture is ready.
	/// </summary>
	void RenderBGList(int index, GObject item)
	{
		GButton btn = item as GButton;
		if (index == 0)
		{
			btn.GetChild("icon").asLoader.url = "ui://xqrqlesyiyqoh";
			btn.name = "add";
			return;
		}
		if (index == 1)
		{
			btn.selected = true;
		}
		BgTexInfo bgTexture = bgList[index - 1];
		if(bgTexture == null)
        {
			Coroutines.Run(ShowTexture(index - 1, btn));
        }
        else
        {
			btn.GetChild("icon").asLoader.texture = bgTexture.texture;
			btn.name = (index - 1).ToString();
		}
	}

	/// <summary>
	/// While a recording runs, quitting is delayed. mIsNeedQuit makes OnStopRecordFinish call Quit
	/// once the recorder reports that it has stopped.
	/// </summary>
	void OnClosePanel(EventContext context)
	{
		DebugHelper.Log("Devtest Click CloseButton!");

        if (mIsRecord)
        {
			mIsNeedQuit = true;
			StopRecord();
		}
        else
        {
			Quit();
		}
	}

	void OnBackPressed()
    {
		OnClosePanel(null);
    }

    /// <summary>
    /// Returns to native only when this scene is the current open type.
    /// </summary>
    void Quit()
    {
        if (AvatarManager.Manager<SceneManager>().CurrentOpenType == ESceneName.WonderCameraScene)
        {
			NativeMsgManager.Instance.BackToNative();
		}
    }
	void OnShowAlbum(EventContext context)
    {
		CallNative.Instance.OpenPhotoPreview(mImagePath, false);
	}
	/// <summary>
	/// Toggles the list's visibility. The list is filled only when server data has entries.
	/// </summary>
	void OnShowGIFList(EventContext context)
    {
		gifList.visible = !gifList.visible;
		if (data == null || data.Length == 0)
        {
			return;
		}
		InitGIFList();
	}

	private void InitGIFList()
	{
		// The +1 is for the "add" item. numItems is reset only when the count differs.
		if (gifList.visible && gifList.numItems != data.Length + 1)
		{
			gifList.numItems = data.Length + 1;
		}
	}
	
	public override void Open(SceneParam sceneParam = null)
	{
		base.Open(sceneParam);

		CurrentCom.MakeFullScreen();
		AvatarManager.Manager<CameraMgr>().SetCameraType(CameraMgr.eSceneToCameraType.MainCameraToCameraScene);
		AddUIEvent();
		InitData();
		// Removed again in Reset, along with the back-press handler.
		EventManager.instance.AddListener(eSimpleEventID.StopCameraRecord, OnStopRecordFinish);//停止录制成功，通知按钮

	}

	public override void Reset()
	{
		base.Reset();
		UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.InOutScene, (int)ESceneName.WonderCameraScene, new UserAnalysisData() { inTime = InTime, outTime = OutTime }, EAnalysisPlatform.UMeng);
		AvatarManager.Manager<AvatarCreater>().StartOrStopDriven(false, MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());
		ClearGif();
		Coroutines.Stop(firstCoroutine);
		// data becomes empty rather than null, so a later OnShowGIFList does not fill the list.
		data = new VtBgData[0];
		bgList = null;
		//Clear virtual
		virtualVideo.Clear();
		// Open builds a new render image each time, so this one and its render texture go.
		render.Dispose();
		oldClickBtn = "";
		virtualBgRetult = null;
		EventManager.instance.RemoveListener<DressOverEvent>(OnDressOver);
		EventManager.instance.RemoveListener(eSimpleEventID.StopCameraRecord, OnStopRecordFinish);
		NativeMsgManager.Instance.OnBackPress.Remove(OnBackPressed);
		SetAvatarAnim(true);
	}

	void RequestAuthor()
    {
		AuthorizationManager.RequestForAuthorization();
    }

	/// <summary>
	/// Creates the recorder and its camera only once, and later calls reuse them. After an image
	/// refresh the recorder calls GetFirstImage, which updates the album thumbnail.
	/// </summary>
	private void InitRecord()
	{
		if (mRecorder == null)
		{
			mRecorder = new ARVideoRecorder();
			recordCam = CreateRecordCam();
			mRecorder.Init(recordCam);
			mRecorder.UpdateRTSize(540, 720);
			mRecorder.OnImageRefresh = GetFirstImage;
		}
	}

	/// <summary>
	/// An orthographic camera with a clear background. OnClickRecord and StopRecord switch it on
	/// and off.
	/// </summary>
	private Camera CreateRecordCam()
	{
		GameObject go = new GameObject("RecordCam");
		go.transform.localPosition = new Vector3(2.78f, -3.95f, 0f);
		Camera cam = go.AddComponent<Camera>();
		cam.backgroundColor = Color.clear;
		cam.cullingMask = 1280;
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.orthographic = true;
		cam.orthographicSize = 3.94f;
		cam.nearClipPlane = 0f;
		cam.farClipPlane = 2f;
		return cam;
	}
	/// <summary>
	/// Reads mIsRecord, so it must run after mIsRecord has changed. OnClickRecord sets it to true
	/// first, and StopRecord sets it to false first.
	/// </summary>
	private void RecordEventAnalysis()
	{
		var type = mIsRecord ? RecordType.rvideoshotStart : RecordType.rvideoshotEnd;//视频拍摄（1:start、2:end）
		UserBehaviorAnalysis.Instance.AnalysisUserBehaviour(EAnalysisType.WonderCameraRecord, (int)ESceneName.WonderCameraScene, new UserAnalysisData() { type = ((int)type).ToString() }, EAnalysisPlatform.UMeng);
	}

	#region Record
	private ARVideoRecorder mRecorder;
	private Camera recordCam;

	private bool mIsRecord = false;
	private System.DateTime mPreTime;
	private bool mIsNeedQuit;

	int mCurrentAspect = 2;

	/// <summary>
	/// Toggles recording. On start, the timer text is reset and mPreTime is stamped once
	/// StartRecord returns.
	/// </summary>
	void OnClickRecord()
	{
		DebugHelper.Log("OnClickRecord: " + mIsRecord.ToString());
		if (!mIsRecord)
		{
			mIsNeedQuit = false;
			mIsRecord = true;
			RecordEventAnalysis();
			recordCam.gameObject.SetActive(true);
			ResetRecordTime();
			mRecorder.StartRecord();
			mPreTime = System.DateTime.Now;
		}
		else
		{
			StopRecord();
		}
	}

	void StopRecord()
    {
		mIsRecord = false;
		// The record button stays untouchable until OnStopRecordFinish receives the
		// StopCameraRecord event.
		SetRecrodBtnTouchable(false);
		RecordEventAnalysis();
		mRecorder.StopRecord();
		timeKeeping.text = "";
		if (recordCam != null)
		{
			recordCam.gameObject.SetActive(false);
		}
	}

	void ResetRecordTime()
	{
		this.timeKeeping.text = 0.ToString("00:00:00");
	}

	void UpdateRecordTime()
	{
		// Shows the time since mPreTime as HH:MM:SS. For example, 75 seconds shows 00:01:15, and
		// Hours is only the 0–23 hours part of the span.
		System.TimeSpan ts = System.DateTime.Now - mPreTime;
		timeKeeping.text = ts.Hours.ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
	}

	void RecordDestroy()
	{
		GameObject.Destroy(recordCam);
	}

	/// <summary>
	/// Handles StopCameraRecord. It makes the record button touchable again and quits if a close
	/// was requested during recording.
	/// </summary>
	void OnStopRecordFinish(AvatarEvent e)
	{
		SetRecrodBtnTouchable(true);
		if (mIsNeedQuit)
        {
			Quit();
        }
	}

	/// <summary>
	/// A pause while recording stops the recording and flips the buttons back, the same as pressing
	/// record again.
	/// </summary>
	public void OnApplicationPause()
	{
		DebugHelper.Log("OnApplicationPause" + mIsRecord.ToString());
		if (mIsRecord)
		{
			StopRecord();
			SetRecordUI();
		}
	}

    #endregion
}
