using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.Networking;

namespace AvatarProject
{
    /// <summary>
    /// The local user's makeup: one AvatarTextureInfo (texture, colour, saved json part) per menu
    /// type. The screens read and change the entries and apply them to the model themselves;
    /// SetAvatarTextures applies all of them at once through the decorations of a
    /// ComponentTextureConfig, SetDefaultColor the default colours through a DefaultTextureConfig.
    /// The saved form is the user's "tex" json (a TextureInfoDataList).
    /// </summary>
    public class AvatarTextureManager : MonoSingleton<AvatarTextureManager>, IManager
    {
        /// <summary>
        /// The types with a decoration, in the order they are applied.
        /// </summary>
        public static readonly EMenuType[] DecorationTypes =
        {
            EMenuType.face, EMenuType.faceshadow, EMenuType.eyebrow, EMenuType.eyelash, EMenuType.eyelid,
            EMenuType.eyeshadow, EMenuType.blush, EMenuType.lentigo, EMenuType.lipstick, EMenuType.pupil,
            EMenuType.hair, EMenuType.bgcolor,
        };

        public const string DefaultBgColor = "#3045FF-#C9EFFF";
        public const string DefaultHairColor = "#95766E";
        public const string ColorPalettesResource = "AvatarColorPalettes";

        private readonly Dictionary<EMenuType, AvatarTextureInfo> mInfos = new Dictionary<EMenuType, AvatarTextureInfo>();
        private Dictionary<string, Color[]> mPalettes;

        /// <summary>
        /// The model the manager's entries belong to (the local user's avatar).
        /// </summary>
        public GameObject Avatar { get; set; }

        /// <summary>
        /// True once the entries' textures have been applied to a model.
        /// </summary>
        public bool IsReady { get; private set; }

        public AvatarTextureInfo this[EMenuType type]
        {
            get { return GetTextureInfo(type); }
        }

        public AvatarTextureInfo GetTextureInfo(EMenuType type)
        {
            AvatarTextureInfo info;
            if (!mInfos.TryGetValue(type, out info) || info == null)
            {
                info = new AvatarTextureInfo(type.ToString(), GetDefaultColor(type));
                mInfos[type] = info;
            }
            return info;
        }

        public void SetTextureInfo(EMenuType type, AvatarTextureInfo info)
        {
            mInfos[type] = info;
        }

        public Texture2D GetTexture(EMenuType type)
        {
            return this[type].Texture;
        }

        public void SetTexture(EMenuType type, Texture2D tex)
        {
            this[type].Texture = tex;
        }

        public void SetColor(EMenuType type, Color col)
        {
            this[type].Color = col;
        }

        public void SetHexFmtColor(EMenuType type, string hexColor)
        {
            this[type].HexFmtColor = hexColor;
        }

        public static string GetDefaultColor(EMenuType type)
        {
            switch (type)
            {
                case EMenuType.face:
                    return TextureConfig.DefaultFaceColor;
                case EMenuType.faceshadow:
                    return TextureConfig.DefaultFaceShadowColor;
                case EMenuType.lipstick:
                    return TextureConfig.DefaultLipstickColor;
                case EMenuType.blush:
                    return TextureConfig.DefaultBlushColor;
                case EMenuType.eyeshadow:
                    return TextureConfig.DefaultEyeshadowColor;
                case EMenuType.eyebrow:
                    return TextureConfig.DefaultEyebrowColor;
                case EMenuType.eyelash:
                    return TextureConfig.DefaultEyelashColor;
                case EMenuType.hair:
                    return DefaultHairColor;
                case EMenuType.bgcolor:
                    return DefaultBgColor;
                default:
                    return "#FFFFFF";
            }
        }

        /// <summary>
        /// The face shadow that goes with a skin colour: the default shadow scaled by the skin
        /// colour, so the default skin (white) gives the default shadow.
        /// </summary>
        public Color FaceColorToFaceShadowColor(Color faceColor)
        {
            Color shadow;
            ColorUtility.TryParseHtmlString(TextureConfig.DefaultFaceShadowColor, out shadow);
            return new Color(faceColor.r * shadow.r, faceColor.g * shadow.g, faceColor.b * shadow.b, faceColor.a);
        }

        /// <summary>
        /// A menu type by its name as saved in the json (any case); an unknown name gives the
        /// enum's default value (face).
        /// </summary>
        public EMenuType ConvertEMenuType(string type)
        {
            EMenuType menuType;
            if (!string.IsNullOrEmpty(type) && Enum.TryParse(type, true, out menuType))
                return menuType;
            return default(EMenuType);
        }

        /// <summary>
        /// The avatar's own material of its body mesh that holds the type's texture, where its
        /// colour goes too: eyelash, eyebrow and eyelid on the face-changer material, the other
        /// makeup on the body-normal one (the first material when there is none).
        /// </summary>
        public Material GetFaceTextureInMat(GameObject avatar, EMenuType type)
        {
            if (avatar == null)
                return null;
            var body = avatar.transform.Find(AvatarTexture.AvatarBodyMeshName);
            var renderer = body == null ? null : body.GetComponent<SkinnedMeshRenderer>();
            if (renderer == null)
                return null;
            var mats = renderer.materials;
            if (mats == null || mats.Length == 0)
                return null;
            var shaders = MonoSingleton<AvatarManager>.instance.shaderPreloader;
            int shader = type == EMenuType.eyelash || type == EMenuType.eyebrow || type == EMenuType.eyelid ? 16 : 8;
            if (shaders != null && shaders.Count > shader && shaders[shader] != null)
            {
                foreach (var mat in mats)
                {
                    if (mat != null && mat.shader != null && mat.shader.name == shaders[shader].name)
                        return mat;
                }
            }
            return mats[0];
        }

        #region json

        public TextureInfoDataList GetJsonList()
        {
            var list = new TextureInfoDataList();
            foreach (var type in DecorationTypes)
                list.textureDatas.Add(this[type].JsonData);
            if (mInfos.ContainsKey(EMenuType.beard))
                list.textureDatas.Add(this[EMenuType.beard].JsonData);
            return list;
        }

        /// <summary>
        /// The entries as saved ("tex"); the local user's info takes the same text.
        /// </summary>
        public string ToJson()
        {
            string json = JsonUtility.ToJson(GetJsonList());
            var user = MonoSingleton<AvatarManager>.instance.UserInfo;
            if (user != null)
                user.tex = json;
            return json;
        }

        /// <summary>
        /// Reads the local user's saved "tex" into the entries.
        /// </summary>
        public void FromJson()
        {
            var user = MonoSingleton<AvatarManager>.instance.UserInfo;
            FromJson(user == null ? null : user.tex);
        }

        public void FromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
                return;
            TextureInfoDataList list = null;
            try
            {
                list = JsonUtility.FromJson<TextureInfoDataList>(json);
            }
            catch (Exception e)
            {
                DebugHelper.LogWarning("AvatarTextureManager: bad tex json " + e.Message);
            }
            ChangeJsonData(list);
        }

        /// <summary>
        /// Takes the colours and texture names of a saved list; a texture whose name changed is
        /// dropped until it is loaded again.
        /// </summary>
        public void ChangeJsonData(TextureInfoDataList list)
        {
            if (list == null || list.textureDatas == null)
                return;
            foreach (var data in list.textureDatas)
            {
                if (data == null || string.IsNullOrEmpty(data.type))
                    continue;
                var info = this[ConvertEMenuType(data.type)];
                if (!string.IsNullOrEmpty(data.color))
                    info.HexFmtColor = data.color;
                if (info.TextureName != data.textureName)
                {
                    info.TextureName = data.textureName;
                    if (info.Texture != null && info.Texture.name != data.textureName)
                        info.Texture = null;
                }
            }
            IsReady = false;
        }

        #endregion

        #region apply

        private class ManagerTextureConfig : ComponentTextureConfig
        {
            public AvatarTextureInfo GetInfo(EMenuType type)
            {
                TextureDecoration decoration;
                return mDecorationDic.TryGetValue((int)type, out decoration) ? decoration.TextureInfo : null;
            }
        }

        /// <summary>
        /// Applies every entry to the avatar (the manager's Avatar when null); the textures named
        /// in the entries are loaded, and the entries then hold them. The background is built only
        /// with isSetBg.
        /// </summary>
        public void SetAvatarTextures(Action onComplete, GameObject avatar, bool isSetBg)
        {
            if (avatar == null)
                avatar = Avatar;
            if (avatar == null)
            {
                onComplete?.Invoke();
                return;
            }
            Avatar = avatar;
            ApplyList(avatar, GetJsonList(), isSetBg, config =>
            {
                foreach (var type in DecorationTypes)
                {
                    var applied = config.GetInfo(type);
                    if (applied == null)
                        continue;
                    var info = this[type];
                    info.Texture = applied.Texture;
                    info.TextureName = applied.TextureName;
                    if (type != EMenuType.bgcolor || isSetBg)
                        info.HexFmtColor = applied.HexFmtColor;
                }
                IsReady = true;
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Applies a saved list to any user's avatar; the manager's entries are not changed.
        /// </summary>
        public void SetAvatarTextures(string uid, EAvatarType avatarType, GameObject avatar, TextureInfoDataList list,
            Action onComplete)
        {
            if (avatar == null || list == null)
            {
                onComplete?.Invoke();
                return;
            }
            ApplyList(avatar, list, false, config => onComplete?.Invoke());
        }

        private void ApplyList(GameObject avatar, TextureInfoDataList list, bool isSetBg,
            Action<ManagerTextureConfig> onComplete)
        {
            var config = new ManagerTextureConfig();
            config.Avatar = avatar;
            var datas = new List<KeyValuePair<EMenuType, TextureInfoJsonData>>();
            foreach (var type in DecorationTypes)
            {
                if (type == EMenuType.bgcolor && !isSetBg)
                    continue;
                TextureInfoJsonData data = null;
                foreach (var item in list.textureDatas)
                {
                    if (item != null && ConvertEMenuType(item.type) == type && !string.IsNullOrEmpty(item.type))
                        data = item;
                }
                if (data == null)
                    data = new TextureInfoJsonData {type = type.ToString(), color = GetDefaultColor(type)};
                datas.Add(new KeyValuePair<EMenuType, TextureInfoJsonData>(type, data.Clone() as TextureInfoJsonData));
            }

            int left = datas.Count;
            bool finished = false;
            config.SetTexProgressHandler = () =>
            {
                left--;
                if (left <= 0 && !finished)
                {
                    finished = true;
                    onComplete(config);
                }
            };
            foreach (var pair in datas)
            {
                if (pair.Key == EMenuType.hair && MonoSingleton<AvatarManager>.instance.UserInfo?.material == null)
                {
                    // The hair decoration reads the user's saved hair colour; without saved
                    // material the entry's colour is set directly.
                    config.SetTextureDecoration(pair.Key, pair.Value);
                    config.SetTexProgressHandler();
                    continue;
                }
                config.InitTextureDecoration(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// The model's own textures become the entries' textures (no texture names).
        /// </summary>
        public void GetDefaultTexture()
        {
            foreach (var type in DecorationTypes)
            {
                if (type == EMenuType.bgcolor || type == EMenuType.hair || type == EMenuType.face ||
                    type == EMenuType.faceshadow)
                    continue;
                var info = this[type];
                info.Texture = AvatarTexture.GetDefaulatTexture(type);
                info.TextureName = string.Empty;
            }
        }

        /// <summary>
        /// Puts the default colours in the entries and applies them to the avatar (the manager's
        /// Avatar when null).
        /// </summary>
        public void SetDefaultColor(GameObject avatar = null)
        {
            if (avatar == null)
                avatar = Avatar;
            var config = new DefaultTextureConfig();
            config.Avatar = avatar;
            foreach (var type in new[]
                     {
                         EMenuType.eyebrow, EMenuType.hair, EMenuType.pupil, EMenuType.lipstick, EMenuType.face,
                         EMenuType.eyelash, EMenuType.bgcolor, EMenuType.faceshadow
                     })
            {
                var info = this[type];
                info.HexFmtColor = GetDefaultColor(type);
                if (type == EMenuType.bgcolor && info.Texture == null)
                    info.Texture = AvatarTexture.CreateTextureGradient(512, 1024, info.HexFmtColor);
                config.SetTextureDecoration(type,
                    new TextureInfoJsonData {type = type.ToString(), color = info.HexFmtColor});
            }
            if (avatar != null)
                config.ApplyTextureConfig(avatar);
        }

        public void ForceReady()
        {
            IsReady = true;
        }

        /// <summary>
        /// Shows a background on a loader: the local user's (its texture, or the gradient of its
        /// colours) when bgVal is null, else bgVal: a picture address or a "#colour-#colour"
        /// gradient.
        /// </summary>
        public void SetBg(GLoader bg, string bgVal = null)
        {
            if (bg == null)
                return;
            if (string.IsNullOrEmpty(bgVal))
            {
                var info = this[EMenuType.bgcolor];
                if (info.Texture == null)
                    info.Texture = AvatarTexture.CreateTextureGradient(512, 1024, info.HexFmtColor);
                bg.texture = new NTexture(info.Texture);
                return;
            }
            if (bgVal.StartsWith("#"))
            {
                bg.texture = new NTexture(AvatarTexture.CreateTextureGradient(512, 1024, bgVal));
                return;
            }
            Coroutines.Run(LoadBg(bg, bgVal));
        }

        private IEnumerator LoadBg(GLoader bg, string url)
        {
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    DebugHelper.LogWarning("AvatarTextureManager SetBg: " + uwr.error);
                    yield break;
                }
                bg.texture = new NTexture(DownloadHandlerTexture.GetContent(uwr));
            }
        }

        /// <summary>
        /// The colour palette of a menu type (hair, face, faceshadow, lipstick …), from the
        /// palettes shipped in Resources.
        /// </summary>
        public Color[] GetColors(string type)
        {
            if (mPalettes == null)
                LoadPalettes();
            Color[] colors;
            if (type != null && mPalettes.TryGetValue(type, out colors))
                return colors;
            return new Color[0];
        }

        [Serializable]
        private class PaletteList
        {
            public List<Palette> MenuColorInfos = new List<Palette>();
        }

        [Serializable]
        private class Palette
        {
            public string itemName;
            public string[] ColorInfos;
        }

        private void LoadPalettes()
        {
            mPalettes = new Dictionary<string, Color[]>();
            var asset = Resources.Load<TextAsset>(ColorPalettesResource);
            if (asset == null)
                return;
            var list = JsonUtility.FromJson<PaletteList>(asset.text);
            if (list == null || list.MenuColorInfos == null)
                return;
            foreach (var palette in list.MenuColorInfos)
            {
                if (palette == null || palette.itemName == null || palette.ColorInfos == null)
                    continue;
                var colors = new Color[palette.ColorInfos.Length];
                for (int i = 0; i < colors.Length; i++)
                    ColorUtility.TryParseHtmlString(palette.ColorInfos[i], out colors[i]);
                mPalettes[palette.itemName] = colors;
            }
        }

        #endregion

        // IManager members, explicit so they are not taken for the engine's MonoBehaviour messages.
        void IManager.Init()
        {
        }

        void IManager.Update()
        {
        }

        void IManager.LatedUpdate()
        {
        }

        void IManager.Clear()
        {
        }

        void IManager.Reset()
        {
            mInfos.Clear();
            Avatar = null;
            IsReady = false;
        }
    }
}
