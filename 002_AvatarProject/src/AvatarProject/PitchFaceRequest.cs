/*
 * Builds the form for saving an edited avatar to AVATAR_EDIT. Setters write icon, face, face data,
 * dress parts, background, and texture and color entries into formDic before Request is called.
 * Dress parts come from DressDataMgr, and when the user already has material, only parts that
 * differ from the current model are sent. Texture names and colors come either from
 * AvatarTextureManager through the GetTextureType index table or from a supplied
 * TextureInfoDataList. GetFormDicInfo returns the collected form as JSON.
 */
using System;
using LitJson;

namespace AvatarProject
{
    public class PitchFaceS2CDataNew : S2CBaseData
    {
        public S2CCommonData data;
    }

    public class PitchFaceRequest : Client2ServerRequest<PitchFaceS2CDataNew>
    {
        protected override string url => HttpURL.AVATAR_EDIT;

        #region 设置参数信息

        public void SetIcon(string icon)
        {
            formDic["icon"] = icon;
        }

        public void SetFace(string face)
        {
            formDic["face"] = face;
        }

        /// <summary>
        /// Setting faceData also refreshes every texture and color entry from AvatarTextureManager.
        /// </summary>
        public void SetFaceData(string faceData)
        {
            formDic["faceData"] = faceData;
            SetTexInfo();
        }

        public void SetDressData()
        {
            DressDataEntry[] datas = DressDataMgr.Instance.DressModel.GetDressPartData();
            SetDressData(datas);
            SetTexInfo();
        }

        /// <summary>
        /// BG parts and unknown parts (index -1) are skipped, Pupil and Ornament use fixed keys,
        /// and any other part uses its own partName. formDic.Add throws ArgumentException on a key
        /// that is already present, for example when this runs twice on one request.
        /// </summary>
        public void SetDressData(DressDataEntry[] datas)
        {
            string partName = null;
            for (int i = 0; i < datas.Length; i++)
            {
                int index = DressDataMgr.Instance.DressModel.GetTypeIndex(datas[i].partName);
                if(index == (int)EDressTypeKind.BG || index == -1)
                {
                    continue;
                }
                else if(index == (int)EDressTypeKind.Pupil)
                {
                    partName = "pupil";
                }
                else if(index == (int)EDressTypeKind.Ornament)
                {
                    partName = "ornament";
                }
                else
                {
                    partName = datas[i].partName;
                }
            
                // When the user has material, a part is sent only if its specificModel differs
                // from CurPartName for that index, so unchanged parts are left out of the form.
                if (AvatarManager.instance.UserInfo.material != null)
                {
                    var model = DressDataMgr.Instance.DressModel.CurPartName(index, AvatarManager.instance.UserInfo.material);
                    if (!string.Equals(datas[i].specificModel, model))
                    {
                        formDic.Add(partName, datas[i].specificModel);
                    }
                    continue;
                }
                formDic.Add(partName, datas[i].specificModel);
            }
        }
        /// <summary>
        /// SetFaceData calls SetTexInfo itself, so texture entries are filled after the dress
        /// parts.
        /// </summary>
        public void SetFaceAndDressData(string faceData)
        {
            DressDataEntry[] datas = DressDataMgr.Instance.DressModel.GetDressPartData();
            SetDressData(datas);
            SetFaceData(faceData);
        }
        public void SetBgInfo(string bgVal)
        {
            formDic["bgVal"] = bgVal;

        }

        /// <summary>
        /// Fills texture names for indices 10–18 and colors for indices 0–7 through GetTextureType.
        /// For example, i=10 gives "eyebrow", so formDic["eyebrow"] gets that texture name; i=7
        /// gives "face", which is sent as "skinColor".
        /// </summary>
        private void SetTexInfo()
        {
            AvatarTextureManager uninativeManager = AvatarTextureManager.instance;
            uninativeManager.ToJson();
            //提交保存时，需要把所有贴图与颜色数据传给后台（不然后台无法区分下载）
            //10~18 texture
            int findType = 19;
            for (int i = 10; i < findType; i++)
            {
                string type = GetTextureType(i);
                if (type == null)
                {
                    continue;
                }
                EMenuType menuType;
                Enum.TryParse<EMenuType>(type, out menuType);
                formDic[type] = uninativeManager[menuType].JsonData.textureName;
            }

            //0~7 color
            int findColorType = 8;
            for (int i = 0; i < findColorType; i++)
            {
                string type = GetTextureType(i);
                if (type == null)
                {
                    continue;
                }
                EMenuType menuType;
                Enum.TryParse<EMenuType>(type, out menuType);
                // The face slot's color is sent under the key "skinColor" rather than "faceColor".
                type = menuType == EMenuType.face ? "skin" : type;
                formDic[type + "Color"] = uninativeManager[menuType].JsonData.color;
            }
        }

        /// <summary>
        /// Skips bgcolor entries. A type that parses as a texture type writes its texture name, and
        /// one that parses as a color type writes type+"Color"; a single entry can write both.
        /// </summary>
        public void SetTexInfo(TextureInfoDataList list)
        {
            for (int i = 0; i < list.textureDatas.Count; i++)
            {
                TextureInfoJsonData data = list.textureDatas[i];
                EMenuType menuType;
                Enum.TryParse<EMenuType>(data.type, out menuType);
                if (menuType == EMenuType.bgcolor)
                {
                    continue;
                }

                // max stands for "not a texture type"; a failed parse is treated as max.
                EPFChangeTexType changeType = EPFChangeTexType.max;
                if (!Enum.TryParse<EPFChangeTexType>(data.type, out changeType)) changeType = EPFChangeTexType.max;
                if (changeType != EPFChangeTexType.max)
                {
                    formDic[data.type] = data.textureName;
                }

                EPFChangeColorType colorType = EPFChangeColorType.max;
                if (!Enum.TryParse<EPFChangeColorType>(data.type, out colorType)) colorType = EPFChangeColorType.max;
                if (colorType != EPFChangeColorType.max)
                {
                    // This rewrites data.type on the list item itself, so later readers of the
                    // list see "skin" for the face entry.
                    data.type = menuType == EMenuType.face ? "skin" : data.type;
                    formDic[data.type + "Color"] = data.color;
                }
            }
        }

        /// <summary>
        /// Indices 0–7 are color slots and 10–18 are texture slots, and several names appear in
        /// both ranges (0 and 10 both map to "eyebrow"). Any other index returns null, which the
        /// callers skip.
        /// </summary>
        private string GetTextureType(int index)
        {
            switch (index)
            {
                case 0:
                case 10:
                    return "eyebrow";
                case 1:
                case 12:
                    return "eyelash";
                case 11:
                    return "eyelid";
                case 2:
                case 16:
                    return "eyeshadow";
                case 3:
                case 14:
                    return "lipstick";
                case 13:
                    return "lentigo";
                case 4:
                case 15:
                    return "blush";
                case 17:
                    return "pupil";
                case 5:
                case 18:
                    return "beard";
                case 7:
                    return "face";
                case 6:
                    return "hair";
            }
            return null;
        }

        /// <summary>
        /// Serializes whatever entries the setters have written so far, using LitJson.
        /// </summary>
        public string GetFormDicInfo()
        {
            string jsonStr = JsonMapper.ToJson(formDic);
            return jsonStr;
        }
        #endregion
    }
}
