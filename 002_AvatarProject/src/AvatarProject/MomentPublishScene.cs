/*
 * Builds and sends a moment post made of text, up to nine photos or one video, and a location.
 * Open resets the form, asks for location permission, fetches GPS data and loads any album items
 * passed in. Gallery picks feed AddVideoAndPhoto, which fills imgList and the imagePaths or
 * videoPath state. Publishing uploads local files through uploadImages, then posts the form with
 * the returned URLs and closes the panel. The static textCache, AlbuCache and isClearCache outlive
 * one scene instance, so text and picks survive a trip to the virtual recorder and back.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DateTime = System.DateTime;
using UnityEngine.Android;
using System;
using LitJson;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

namespace AvatarProject
{
    public class MomentPublishScene : BaseScene
    {
        /// <summary>
        /// Static, so Clear can save the typed text here and AddAlbumResBean can put it back when
        /// the scene opens again.
        /// </summary>
        private static string textCache;

        private static List<AlbumResBean> AlbuCache = new List<AlbumResBean>();
        /// <summary>
        /// Set false just before leaving for the virtual recorder, so the next AddAlbumResBean
        /// appends to AlbuCache instead of replacing it; it is set back to true after each use.
        /// </summary>
        private static bool isClearCache = true;

        public class MomentPublishParam : SceneParam
        {
            public AlbumResBean[] Paths;
        }

        private const int MAX_PHOTO_COUNT = 9;

        GList imgList;
        GTextInput gTextInput;
        GObject gInput_bg;
        GTextField location_TF;
        GButton publish_btn;

        private List<string> imagePaths = new List<string>();
        /// <summary>
        /// Pixel size for each local file path, read by uploadImages to prefix the upload file
        /// name; for a video only the frame image has an entry.
        /// </summary>
        Dictionary<string, Vector2Int> imageSizes = new Dictionary<string, Vector2Int>();

        private string videoPath;
        string gpsInfo;
        string addressInfo;
        GObject addPhoto;
        string videoFramePath;

        bool isKeyboard;

        float lastHeight;

        bool isSending;//避免重复发送
        float videoRotate;
        int cameraType;

        public override void SelfInit()
        {
            DebugHelper.Log("*********************************************************");
            CurrentCom.MakeFullScreen();
            addPhoto = UIPackage.CreateObject("MomentPublish", "addPhoto");
            publish_btn = CurrentCom.GetChild("publist_Btn").asButton;
            publish_btn.onClick.Add(onClick_Publish_Btn);
            addPhoto.onClick.Set(onClickAddPhoto);
            imgList = CurrentCom.GetChild("imglist").asList;
            gTextInput = CurrentCom.GetChild("input_TF").asTextInput;
            EmojiManager.emojiManagers.InputField(gTextInput);
            gInput_bg = CurrentCom.GetChild("input_bg");
            location_TF = CurrentCom.GetChild("location_TF").asTextField;
            // The add tile sits in the same list as the thumbnails and is kept as the last child
            // while photos are added.
            imgList.AddChild(addPhoto);

            gTextInput.inputTextField.onSend.Add(onSend);
            CurrentCom.GetChild("location_bg").onClick.Add(onClickLocation);
            base.SelfInit();
        }

        /// <summary>
        /// Parsed location reply kept by getGPSInfo and passed to LocationSelect so it can list
        /// places without a new query; set to null on each Open.
        /// </summary>
        LitJson.JsonData location_jd;
        public override void Open(SceneParam sceneParam)
        {
            DebugHelper.LogWarning("Open************************");
            location_TF.text = "定位中....";
            imagePaths.Clear();
            imageSizes.Clear();
            videoPath = null;
            location_jd = null;
            getPermission();
            setImgListHeight();
            base.Open(sceneParam);
            // Album items passed by the caller are added only after base.Open has run.
            MomentPublishParam param = sceneParam as MomentPublishParam;
            if (param != null)
                AddAlbumResBean(param.Paths);
        }

        public void AddAlbumResBean(AlbumResBean[] paths)
        {
            DebugHelper.LogWarning($"<color='#00aa00'>AddAlbumResBean {isClearCache},{paths},{imagePaths.Count}</color>");
            // Fresh entry: the text cache is dropped and the album cache holds just the passed items.
            if (isClearCache)
            {
                textCache = "";

                AlbuCache.Clear();
                if (paths != null)
                    AlbuCache.AddRange(paths);

                AddVideoAndPhoto(paths);
            }
            else//补充显示
            {
                // Coming back from the recorder: the new items join the cached ones and the whole
                // cache is passed on for display.
                if (paths != null)
                    AlbuCache.AddRange(paths);
                AddVideoAndPhoto(AlbuCache.ToArray());
            }

            // Set back every time, so only the one call right after a recorder trip appends.
            isClearCache = true;

            gTextInput.text = textCache;
        }

        void onSend()
        {
            onClick_Publish_Btn();
        }

        public override void Clear()
        {
            // Typed text is saved on close so it can be shown again, but a cached video drops both
            // the cache and the text.
            textCache = gTextInput.text;

            if(AlbuCache.Count > 0 && !string.IsNullOrEmpty(AlbuCache[0].videoPath))
            {
                AlbuCache.Clear();
                textCache = "";
            }

            base.Clear();
        }

        void onClickAddPhoto()
        {
            // With nothing picked yet the picker offers videos and images; once a photo exists it
            // offers images only. The limit is nine minus the photos already shown, e.g. 7 after
            // picking 2.
            if (imagePaths.Count == 0)
                NativeGallery.GetVideosAndImageFromGallery((openType) =>
                 {
                     // Leaving for the recorder, so the flag makes the return path keep what is
                     // cached.
                     isClearCache = false;
                     PublishVideoHandle.ToVirtualRecorder(openType);
                 }, (Paths) =>
                {
                    // Picks are cached before display; when the first pick is a video,
                    // AddVideoAndPhoto replaces the cache with just that bean.
                    AlbuCache.AddRange(Paths);
                    AddVideoAndPhoto(Paths);

                }, 9 - imagePaths.Count, () =>
                {
                    // This callback passes null, which AddVideoAndPhoto ignores.
                    AddVideoAndPhoto(null);
                }, false);
            else// 去图库
                NativeGallery.GetImagesFromGallery((openType) =>
                {
                    isClearCache = false;
                    PublishVideoHandle.ToVirtualRecorder(openType);
                }, (Paths) =>
                {
                    AlbuCache.AddRange(Paths);
                    AddVideoAndPhoto(Paths);

                }, 9 - imagePaths.Count, () =>
                {
                    AddVideoAndPhoto(null);
                },false);
        }

        /// <summary>
        /// Only the first entry decides the mode. A video there replaces everything with one video
        /// tile and hides the add tile; otherwise each png, jpg or jpeg path becomes a thumbnail
        /// until nine are shown.
        /// </summary>
        void AddVideoAndPhoto(AlbumResBean[] Paths)
        {
            if (Paths == null || Paths.Length == 0)
                return;
            //设置视频和先隐藏选择视频
            if (!string.IsNullOrEmpty(Paths[0].videoPath))
            {
                // Clears both the list and the cache, so the bean is added again right after and
                // the cache holds only this video.
                clearVideoAndPhoto(true);
                AlbumResBean abean = Paths[0];
                AlbuCache.Add(abean);
                
                videoPath = abean.videoPath;
                videoFramePath = abean.imagePath;
                videoRotate = abean.videoRoration;
                cameraType = abean.cameraType;

                var item = imgList.AddItemFromPool().asCom;
                item.GetChild("play").visible = true;
                // Deleting the video clears everything and brings the add tile back.
                item.GetChild("del_Btn").asButton.onClick.Set(() =>
                {
                    clearVideoAndPhoto();
                });
                var img = STAssetsModelHelper.LoadIMG(videoFramePath);
                // The frame's size is stored under its path so uploadImages can put it in the
                // upload name.
                imageSizes[videoFramePath] = new Vector2Int(img.width, img.height);
                var loader = item.GetChild("img").asCom.GetChild("rawImg").asLoader;
                if (loader.texture != null)
                {
                    loader.texture = null;
                }
                loader.texture = new NTexture(img);
            }
            else
            {
                addPhoto.visible = true;

                for (int i = 0; i < Paths.Length; i++)
                {
                    AlbumResBean arb = Paths[i];
                    string path = arb.imagePath;
                    // Paths without an image extension are skipped.
                    if (hasImage(path))
                    {
                        imagePaths.Add(path);
                        GComponent item = imgList.AddItemFromPool().asCom;
                        // Moves the add tile to the last index so new thumbnails appear before it.
                        imgList.SetChildIndex(addPhoto, imgList.numItems - 1);
                        item.GetChild("play").visible = false;
                        // The closure captures this item's bean, path and row, so deleting removes
                        // only this photo and shows the add tile again.
                        item.GetChild("del_Btn").asButton.onClick.Set(() =>
                        {
                            AlbuCache.Remove(arb);
                            imagePaths.Remove(path);
                            imgList.RemoveChildToPool(item);
                            addPhoto.visible = true;
                            setImgListHeight();
                        });
                        var img = STAssetsModelHelper.LoadIMG(path);
                        imageSizes[path] = new Vector2Int(img.width, img.height);
                        var loader = item.GetChild("img").asCom.GetChild("rawImg").asLoader;
                        if (loader.texture != null)
                        {
                            loader.texture = null;
                        }
                        loader.texture = new NTexture(img);

                        // Reaching nine hides the add tile and stops the loop, so later paths in
                        // this batch are not shown.
                        if (imagePaths.Count >= 9)
                        {
                            addPhoto.visible = false;
                            break;
                        }
                    }
                }
            }
            setImgListHeight();
        }

        /// <summary>
        /// With _isHideAdd true the add tile is removed, for when a video takes the whole list;
        /// otherwise the list is left holding only the add tile.
        /// </summary>
        void clearVideoAndPhoto(bool _isHideAdd = false)
        {
            DebugHelper.LogWarning($"clearVideoAndPhoto {_isHideAdd}");
            imagePaths.Clear();
            imageSizes.Clear();            
            videoPath = null;
            imgList.RemoveChildrenToPool();
            if (!_isHideAdd)
                imgList.AddChild(addPhoto);
            else
                imgList.RemoveChild(addPhoto);
            AlbuCache.Clear();
            setImgListHeight();
        }

        void setImgListHeight()
        {
            // Three items per row, at most three rows: 4 items give ceil(4/3) = 2 rows, so the
            // height is 2 × tile height + 1 line gap; 10 items still give 3 rows.
            int lineCount = Mathf.CeilToInt(imgList.numItems / 3.0f);
            if (lineCount > 3)
                lineCount = 3;
            imgList.height = lineCount * addPhoto.height + (lineCount - 1) * imgList.lineGap;
        }

        void onClickLocation(EventContext context)
        {
            // Without location permission a tap asks for it instead of opening the picker; with
            // GPS off it shows a tip.
            if (!Permission.HasUserAuthorizedPermission(Permission.FineLocation))
            {
                getPermission();
                return;
            }

            if (!UnityEngine.Input.location.isEnabledByUser)
            {
                Tips.Ins.Show("请开启GPS服务!", 1);
                return;
            }
            LocationSelect location = new LocationSelect();
            GRoot.inst.ShowPopup(location);
            // Passes the cached reply, which stays null until getGPSInfo has parsed one;
            // LocationSelect then runs its own query.
            location.Open(locationSelectHandle, location_jd);

        }

        private void getPermission()
        {
            DebugHelper.LogWarning(Permission.HasUserAuthorizedPermission(Permission.FineLocation));
            if (!Permission.HasUserAuthorizedPermission(Permission.FineLocation))
            {
                // The state in the callback decides the step: 2 opens the PermissionWindow for
                // location and 0 fetches GPS data. The GPS-off tip is checked for every state.
                PermissionsUtil.RequestPermission(Permission.FineLocation, (state) =>
                {
                    if (state == 2)
                    {
                        var perWin = new PermissionWindow();
                        GRoot.inst.ShowPopup(perWin);
                        perWin.Open(PermissionWindow.Permission.Location);
                    }
                    if (state == 0)
                    {
                        getGPSInfo();
                    }

                    if (!UnityEngine.Input.location.isEnabledByUser)
                    {
                        Tips.Ins.Show("请开启GPS服务!", 1);
                        return;
                    }
                });
                return;
            }

            // Permission is already granted, so GPS data is fetched only when location services
            // are on.
            if (!UnityEngine.Input.location.isEnabledByUser)
            {
                Tips.Ins.Show("请开启GPS服务!", 1);
                return;
            }
            getGPSInfo();
        }

        private void locationSelectHandle(LocationItemData obj)
        {
            // The location string is split later at the comma, with part 0 sent as longitude and
            // part 1 as latitude.
            gpsInfo = obj.location;
            addressInfo = obj.name;
            location_TF.text = addressInfo;
        }

        void onClick_Publish_Btn()
        {
            // isSending blocks a second publish until a request callback clears it.
            if (isSending)
            {
                Tips.Ins.Show("发送中！！！", 1);
                return;
            }

            // Text made only of whitespace is rejected even when photos or a video are attached.
            if (!string.IsNullOrEmpty(gTextInput.text) && string.IsNullOrEmpty(Regex.Replace(gTextInput.text, "\\s", "")))
            {
                Tips.Ins.Show("请输入有效内容", 1);
                return;
            }

            // A post with no video, no photos and no text is rejected.
            if (string.IsNullOrEmpty(videoPath) && imagePaths.Count == 0 && string.IsNullOrEmpty(gTextInput.text))
            {
                Tips.Ins.Show("请输入有效内容", 1);
                return;
            }

            WWWForm form = new WWWForm();
            form.AddField("token", MonoSingleton<AvatarManager>.instance.UserInfo.token);
            // Without GPS data the form still sends 0 for both coordinates.
            if (!string.IsNullOrEmpty(gpsInfo))
            {
                form.AddField("longitude", gpsInfo.Split(',')[0]);
                form.AddField("latitude", gpsInfo.Split(',')[1]);
            }
            else
            {
                form.AddField("longitude", "0");
                form.AddField("latitude", "0");
            }
            // Without a chosen place the form sends a fixed failure label as the location.
            if (!string.IsNullOrEmpty(addressInfo))
            {
                form.AddField("location", addressInfo);
            }
            else
            {
                form.AddField("location", "定位失败！");
            }

            // Text-only posts go straight to the publish request; otherwise files are uploaded
            // first and their URLs are added to the form.
            if (string.IsNullOrEmpty(videoPath) && imagePaths.Count == 0)
            {
                form.AddField("text", gTextInput.text);
                HttpClient.instance.ReqPostHttp("/moment/publish", form, (_json) =>
                 {
                     isSending = false;
                     backMomentScene();
                 });
            }
            else
            {
                if (!string.IsNullOrEmpty(gTextInput.text))
                {
                    form.AddField("text", gTextInput.text);
                }
                if (string.IsNullOrEmpty(videoPath))
                {
                    Coroutines.Run(uploadImages(
                        imagePaths.ToArray(),
                        (_success, _urls) =>
                        {
                            if (_success)
                            {
                                DebugHelper.Log($"_urls.Length={_urls.Length}");


                                for (int i = 0; i < _urls.Length; i++)
                                {
                                    // Each URL is added as a repeated images field.
                                    form.AddField("images", _urls[i]);
                                }

                                HttpClient.instance.ReqPostHttp("/moment/publish", form, (_json) =>
                                {
                                    isSending = false;
                                    backMomentScene();
                                });
                            }
                            else
                                isSending = false;
                        }));
                }
                else
                {
                    Coroutines.Run(uploadImages(
                        new string[] { videoFramePath, videoPath },
                        (_success, _urls) =>
                        {
                            if (_success)
                            {
                                string video = "";
                                string image = "";
                                // Upload results come back in completion order, not path order, so
                                // the .mp4 extension decides which URL is the video and which is
                                // the frame.
                                if (Path.GetExtension(_urls[0]).Equals(".mp4"))
                                {
                                    video = _urls[0];
                                    image = _urls[1];
                                }
                                else
                                {
                                    video = _urls[1];
                                    image = _urls[0];
                                }                                
                                form.AddField("video", video);
                                form.AddField("images", image);

                                HttpClient.instance.ReqPostHttp("/moment/publish", form, (_json) =>
                                {
                                    isSending = false;
                                    backMomentScene();
                                });
                            }
                            else
                                isSending = false;
                        }));
                }
            }
            // Set after the requests start; each success callback clears it, and so does a failed
            // upload.
            isSending = true;
        }

        /// <summary>
        /// Starts one upload per existing file, then waits a frame at a time until every path is
        /// counted. A path that is not a local file is treated as an existing URL and added as it
        /// is. The callback reports success only when every path produced a URL.
        /// </summary>
        private IEnumerator uploadImages(string[] _paths, Action<bool, string[]> _callback)
        {
            int uploadImageCount = 0;
            List<string> imgUrls = new List<string>();
            for (int i = 0; i < _paths.Length; i++)
            {
                string size = "";
                if (imageSizes.ContainsKey(_paths[i]))
                    size = $"{imageSizes[_paths[i]].x}_{imageSizes[_paths[i]].y}g";
                string fileName = "";
                var fileType = OssManager.EFileType.image;
                if (!File.Exists(_paths[i]))
                {
                    imgUrls.Add(_paths[i]);
                    uploadImageCount++;
                }
                else
                {
                    // The name is size prefix + file MD5 + extension, so the same file always maps
                    // to the same name.
                    fileName = size + MD5Code.GetMD5HashFromFile(_paths[i]) + Path.GetExtension(_paths[i]);
                    // In a two-path upload whose other path is an .mp4, the frame's name gets
                    // rotation and camera type before the g: 1080_1920g<md5>.jpg becomes
                    // 1080_1920_<rotation>_<cameraType>_g<md5>.jpg.
                    if (_paths.Length == 2)
                    {
                        string otherPath = "";
                        if (i == 0)
                            otherPath = _paths[1];
                        else
                            otherPath = _paths[0];
                        if (Path.GetExtension(otherPath).Equals(".mp4"))
                        {
                            int indexG = fileName.IndexOf("g");
                            fileName = $"{fileName.Substring(0, indexG)}_{videoRotate}_{cameraType}_{fileName.Substring(indexG, fileName.Length - indexG)}";
                        }
                    }
                    // An .mp4 extension switches the upload type to video.
                    if (Path.GetExtension(fileName).Equals(".mp4"))
                    {
                        fileType = OssManager.EFileType.video;
                    }
                    AvatarManager.Manager<OssManager>().PushFileAsync(
                        fileType,
                        "Moment",
                        fileName,
                        _paths[i],
                        (_success, _url) =>
                        {
                            // Failures are counted too, so the wait below still ends, but they add
                            // no URL.
                            uploadImageCount++;
                            if (_success)
                            {
                                imgUrls.Add(_url);
                            }
                        });
                }
            }

            while (uploadImageCount != _paths.Length)
            {
                yield return new WaitForEndOfFrame();
            }

            _callback(uploadImageCount == imgUrls.Count, imgUrls.ToArray());

        }

        void onFocusIn(EventContext _context)
        {
            isKeyboard = true;
        }

        void onFocusOut(EventContext _context)
        {
            isKeyboard = false;
        }

        float getKeyboardHeight()
        {
            return AvatarManager.Manager<SingnaleManager>().GetKeyboardHeight();
        }

        private void getGPSInfo()
        {
            MonoSingleton<Location_Info>.instance.GetLocationInfo((_gps, _info) =>
            {
                // gpsInfo is set even when the address reply is empty.
                gpsInfo = _gps;
                if (!string.IsNullOrEmpty(_info))
                {
                    location_jd = JsonMapper.ToObject(_info);
                    // The first POI's name becomes the default place shown until the user picks
                    // one.
                    string address = location_jd["pois"][0]["name"].ToString();
                    addressInfo = address;
                    location_TF.text = address;
                }
            });
        }

        private void backMomentScene()
        {
            // Compose state is cleared once the post is published.
            imgList.RemoveChildrenToPool();
            imagePaths.Clear();
            videoPath = null;
            gTextInput.text = "";
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);

        }

        bool hasImage(string _path)
        {

            // Checks whether the extension occurs in this string, e.g. .jpg matches and .mp4 does
            // not.
            return ".png.jpg.jpeg".IndexOf(Path.GetExtension(_path)) != -1;
        }
    }
}
