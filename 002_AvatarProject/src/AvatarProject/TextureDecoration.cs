/*
 * Base class for every avatar decoration. Each subclass holds one menu type, its config and an
 * AvatarTextureInfo, and implements how init data, new textures and apply calls reach the avatar.
 * Init goes through InitTextureInfoInternal, which normalizes JSON via the SpecialHandlerJsonInfo
 * hook, stores texture, color and name, and reports TexInfo to Config.InitTextureProgressHandler,
 * often after an asynchronous load. Later edits go through SetTextureInfo(data), which loads the
 * texture and hands it to the subclass override. ApplyColorInternal and ApplyTextureInternal push
 * the stored values to Config.Avatar through AvatarTexture.
 */
using UnityEngine;

namespace AvatarProject
{
    public abstract class TextureDecoration
    {
        protected EMenuType Type;
        protected TextureConfig Config;
        protected AvatarTextureInfo TexInfo;
        public abstract void InitTextureInfo(TextureInfoJsonData data);
        public abstract void SetTextureInfo(string hexCol, Texture2D tex);
        public abstract void ApplyTexture();
        public abstract void ApplyColor();
        public abstract void ApplyTextureInfo();
        public AvatarTextureInfo TextureInfo => TexInfo;

        public TextureDecoration(TextureConfig config)
        {
            Config = config;
        }
        
        public void SetTextureInfo(TextureInfoJsonData data)
        {
            if (data == null)
            {
                DebugHelper.LogWarning("the data you want to apply is null");
                return;
            }

            // 没有贴图时加载默认贴图
            if (string.IsNullOrEmpty(data.textureName))
            {
                var tex =  AvatarTexture.GetTexture(Config.Avatar,Type, false, false);
                SetTextureInfo(data.color,tex);
                return;
            }
            
            AvatarManager.Manager<ResourcesManager>().LoadAsset<Texture2D>(data.textureName, (obj, str) =>
            {
                var texture = obj;
                // Renaming the loaded texture lets overrides that copy tex.name into TextureName
                // record the requested asset name.
                texture.name = data.textureName;
                SetTextureInfo(data.color, texture);
            }, ELoadType.Async, false, "App", EResMode.ENoIns);
        }


        protected void ApplyColorInternal()
        {
            AvatarTexture.ChangeColor(Config.Avatar,Type,TexInfo.Color);
        }

        protected void ApplyTextureInternal()
        {
            AvatarTexture.ChangeTexture(Config.Avatar,Type,TexInfo.Texture);
        }

        protected void ApplyTextureInfoInternal()
        {
            // Calls the virtual overrides, so a subclass with an empty ApplyColor or ApplyTexture
            // skips that step. The texture goes first, then the color.
            ApplyTexture();
            ApplyColor();
        }

        protected void InitTextureInfoInternal(TextureInfoJsonData data)
        {
                // Null data returns before the progress handler is called, so no report is made
                // for this decoration.
                if(data == null)
                {
                    DebugHelper.LogWarning("data used to init textureinfo is null");
                    return;
                }

                // The hook may rewrite name and color before either branch below is chosen.
                data = SpecialHandlerJsonInfo(data);
                
                DebugHelper.Log("SpecialHanderInfo:"+JsonUtility.ToJson(data));
                if (string.IsNullOrEmpty(data.textureName))
                {
                    Texture2D tex = AvatarTexture.GetDefaulatTexture(Type);
                    DebugHelper.Log($"{Type} have no custom texture,so get avatar deafult : {tex?.name}");
                    // These three types get no fallback texture: with an empty name they store
                    // null instead of the type default.
                    if (Type == EMenuType.blush || Type == EMenuType.eyeshadow || Type == EMenuType.eyelid)
                    {
                        tex = null;
                    }
                    TexInfo.Texture = tex;
                    TexInfo.HexFmtColor = data.color;
                    TexInfo.TextureName =  null;
                    // Only stores and reports; nothing is pushed to the avatar here.
                    Config.InitTextureProgressHandler((int)Type,TexInfo);
                }
                else
                {
                    AvatarManager.Manager<ResourcesManager>()
                        .LoadAsset<Texture2D>(data.textureName, (obj, str) =>
                        {
                            DebugHelper.Log("加载了texture:" + data.textureName);
                            DebugHelper.Log($"type: {Type}  texture: {data.textureName}");
                            TexInfo.Texture =obj;
                            TexInfo.HexFmtColor = data.color;
                            TexInfo.TextureName = data.textureName;
                            DebugHelper.Log("complete LoadAssetAsyn" + data.textureName);
                            // On this path the report runs in the load callback, after this method
                            // has already returned.
                            Config.InitTextureProgressHandler((int)Type,TexInfo);
                        }, ELoadType.Async, false, "App", EResMode.ENoIns);
                }
        }

        protected virtual TextureInfoJsonData SpecialHandlerJsonInfo(TextureInfoJsonData data)
        {
            return data;
        }

        protected string HandlerTextureZero(string textureName)
        {
            if (!string.IsNullOrEmpty(textureName))
            {
                if (textureName.EndsWith("_000"))
                {
                    // Example: "blush_000" becomes empty and "blush_001" stays; null and empty
                    // names are returned as they are.
                    textureName = string.Empty;
                } 
            }
            return textureName;
        }
    }
}
