/*
 * Generates CreatCount randomized robot avatars and writes each one into its own numbered folder
 * under RobotData, next to the data folder. Save first runs Init, which clones one avatar,
 * collects its named bones, maps enum names to menu types and builds the change context. A
 * coroutine then reuses that single clone for every robot. Each robot gets random dress entries,
 * colors and textures from the Robot config, then face bone data. The coroutine saves bone data, a
 * head icon, a pose image path and a Data.json of the choices, yielding frames between steps.
 */
using AvatarProject;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CreatRobot
{
    /// <summary>
    /// With dicStartIndex 1, folders are numbered 1 to 500.
    /// </summary>
    private int CreatCount = 500;
    private int dicStartIndex = 1;
    /// <summary>
    /// Lets config itemName strings be turned into EMenuType values. Init adds every enum value
    /// with Add, which throws on duplicate keys, so Init can run only once per instance.
    /// </summary>
    private Dictionary<string, EMenuType> menuType = new Dictionary<string, EMenuType>();
    /// <summary>
    /// This map is static, so all instances share it. ChangeFaceModuleData looks names up with the
    /// indexer, which throws for any bone not collected here.
    /// </summary>
    public static Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
    private GameObject avatarClone;
    Dictionary<string, Color> colorDic = new Dictionary<string, Color>();
    ChangeContext context;
    RobotAnimCom robotAni;
    WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    void Init()
    {
        avatarClone = AvatarManager.Manager<AvatarCreater>().GetAvatar(Vector3.one * 9999, null, new Vector3(0, -180, 0));
        avatarClone.name = "robot";
        avatarClone.tag = "Player";
        // Bones must be collected before the coroutine applies face data.
        SetBones();
        //设置机器人动画
        robotAni = avatarClone.AddComponent<RobotAnimCom>();

        var keys = Enum.GetValues(typeof(EMenuType)) as EMenuType[];
        for (int i = 0; i < keys.Length; i++)
        {
            menuType.Add(keys[i].ToString(), keys[i]);
        }
        context = new ChangeContext(avatarClone);
    }

    public void Save()
    {
        Init();
        // Init must come first, because the coroutine relies on avatarClone, context, robotAni and
        // menuType.
        Coroutines.Run(CreatRobotData());
    }

    IEnumerator CreatRobotData()
    {
        var config = Resources.Load<RobotConfig>("Robot");
        // Holds per-robot texture records keyed by menu type and is cleared for each robot. Color
        // steps create entries, while texture steps only fill entries that already exist.
        var dic = new Dictionary<EMenuType, TextureData>();
        DressDataInfo[] dressDataInfos = config.dressData;
        MixedColorInfo[] faceColors = config.faceColors;
        TextureInfo[] textureInfos = config.texConfig;
        FaceDataInfo[] faceDataInfos = config.faceBones;
        MixedColorInfo[] bgConfig = config.bgColors;
        var actions = config.actionData[0].actionInfos;
        Material[] materials = null;

        for (int i = 0; i < CreatCount; i++)
        {
            ServerData serverData = new ServerData();
            dic.Clear();
            string headPath = Application.dataPath + $"/../RobotData/{i + dicStartIndex}";
            if (!Directory.Exists(headPath))
            {
                //新建文件夹
                Directory.CreateDirectory(headPath);
            }


            #region 换装部分
            List<DressDataEntry> dressDataEntries = new List<DressDataEntry>();
            for (int j = 0; j < dressDataInfos.Length; j++)
            {
                DressDataInfo data = dressDataInfos[j];
                var itms = data.dressInfos;
                // Integer Random.Range excludes its upper bound, so the index is always valid for
                // a non-empty array.
                var index = UnityEngine.Random.Range(0, itms.Length);
                DressDataEntry dressDataEntry = new DressDataEntry();
                var target = itms[index];
                dressDataEntry.partName = data.itemName;
                dressDataEntry.specificModel = target;
                dressDataEntries.Add(dressDataEntry);
                // Each choice is spread over its own frame, as are most steps below.
                yield return waitForEndOfFrame;
            }
            DressAgent dress = new DressAgent(dressDataEntries.ToArray());
            serverData.dress = dress;

            context.DressByEntry(dressDataEntries.ToArray());
            #endregion

            #region 换肤部分
            //fieldColor
            for (int j = 0; j < faceColors.Length; j++)
            {
                MixedColorInfo faceColor = faceColors[j];
                var type = menuType[faceColor.itemName];
                string color;
                // Body colors use the weighted pick in GetBodyColor, and other types pick
                // uniformly.
                if (type == EMenuType.body)//身体
                {
                    Color _color = GetBodyColor(faceColor, out color);
                    AvatarTexture.ChangeColor(avatarClone, type, _color);
                }
                else
                {
                    var itms = faceColor.ColorInfos;
                    var index = UnityEngine.Random.Range(0, itms.Length);
                    color = itms[index];
                    ColorUtility.TryParseHtmlString(color, out Color _color);
                    if (type == EMenuType.hair)//头发
                    {
                        // The hair materials are also kept for reading the hair color back when
                        // the JSON is built, so the config must include a hair entry.
                        materials = DressDataMgr.Instance.DressDic["hair"].GetComponentInChildren<SkinnedMeshRenderer>().materials; //直接使用current.material  会产生意想不到的错误
                        for (int k = 0; k < materials.Length; k++)
                        {
                            var material = materials[k];
                            material.color = _color;
                        }
                    }
                    else
                    {
                        AvatarTexture.ChangeColor(avatarClone, type, _color);
                    }
                }
                // Only the first color recorded for a type is kept.
                SetTextureColor(dic, type, color);
                yield return waitForEndOfFrame;
            }

            //fieldTexture
            for (int j = 0; j < textureInfos.Length; j++)
            {
                var tex = textureInfos[j];
                var type = menuType[tex.itemName];
                var itms = tex.texInfos;
                var index = UnityEngine.Random.Range(0, itms.Length);
                var texture = itms[index];
                // A null texture slot falls back to the first texture in the list.
                if (texture == null)
                {
                    texture = itms[0];
                }
                AvatarTexture.ChangeTexture(avatarClone, type, texture);
                // Fills the name only if a color step has already created this type's record.
                SetTextureName(dic, type, texture.name);
                yield return waitForEndOfFrame;
            }
            #endregion

            #region 微调部分
            avatarClone.transform.position = Vector3.one * 9999;//微调之前归位
            for (int j = 0; j < faceDataInfos.Length; j++)
            {
                // Only the first data set of each face entry is applied.
                var data = faceDataInfos[j].dataInfos[0];
                ChangeFaceModuleData(data);
            }
            #endregion
            yield return waitForEndOfFrame;
            string bytePath = headPath + "/STJsonByteData.bd";
            PFDataManager.SaveBoneDataToPath(avatarClone.transform, bytePath);
            yield return waitForEndOfFrame;

            #region 生成背景、头像和动作数据
            var bgIndex = UnityEngine.Random.Range(0, bgConfig.Length);
            var bg = bgConfig[bgIndex].ColorInfos;

            // Needs at least two colors. For example, "#FFFFFF" and "#000000" are stored as
            // "#FFFFFF-#000000".
            serverData.bgColor = bg[0] + "-" + bg[1];
            //截取头部截图
            var texture2D = RobotTexture.GetHeadTexture(avatarClone.transform);
            var iconPath = $"{headPath}/HeadIcon.png";
            PFDataManager.WriteBytesToFile(texture2D.EncodeToPNG(), iconPath);
            yield return waitForEndOfFrame;

            //构建json数据
            var _hairColor = "#" + ColorUtility.ToHtmlStringRGB(materials[0].color);

            if (_hairColor != dic[EMenuType.hair].color)
            {
                dic[EMenuType.hair].color = _hairColor;
            }
            TexAgent texAgent = new TexAgent(DicToTexData(dic));
            serverData.tex = texAgent;
            var actionName = actions[0];
            serverData.pose = actionName;
            //网站图片
            var headPicPath = $"{headPath}/Pose.png";

            // posePath has to be set before PlayAnimForShots. The fixed two-second wait then holds
            // the loop before Data.json is written.
            robotAni.posePath = headPicPath;
            robotAni.PlayAnimForShots(actionName, 25);
            yield return new WaitForSeconds(2);

            string jsonContent = JsonMapper.ToJson(serverData);
            File.WriteAllText(headPath + "/Data.json", jsonContent);
            yield return waitForEndOfFrame;
            #endregion

            // Frees assets left unreferenced by this robot before the next one is generated.
            Resources.UnloadUnusedAssets();
        }
    }

    void SetTextureName(Dictionary<EMenuType, TextureData> dic, EMenuType eMenuType, string texName)
    {
        if (dic.TryGetValue(eMenuType, out var data))
        {
            data.textureName = texName;
        }
    }

    void SetTextureColor(Dictionary<EMenuType, TextureData> dic, EMenuType eMenuType, string color)
    {
        if (!dic.ContainsKey(eMenuType))
        {
            // Texture names start empty and are filled in later by SetTextureName.
            dic.Add(eMenuType, new TextureData(eMenuType, "", color));
        }
    }

    TextureData[] DicToTexData(Dictionary<EMenuType, TextureData> dic)
    {
        List<TextureData> dat = new List<TextureData>();
        foreach (var item in dic)
        {
            dat.Add(item.Value);
        }
        return dat.ToArray();
    }

    void SetBones()
    {
        // Stores each transform returned for the three suffix arguments, keyed by name. A later
        // transform with the same name overwrites the earlier one.
        var dib = avatarClone.transform.FindChildsEndWithPatName("p_R", "p_L", "p_N");
        for (int i = 0; i < dib.Length; i++)
        {
            bones[dib[i].name] = dib[i];
        }
    }
    private void ChangeFaceModuleData(PFBaseData data)
    {
        // Each entry replaces the bone's local position and scale, and converts the stored Euler
        // angles to a rotation.
        foreach (var item in data)
        {
            var bone = bones[item.Name];
            bone.localPosition = item.LocalPosition.ToVec3();
            bone.localScale = item.LocalScale.ToVec3();
            bone.localRotation = Quaternion.Euler(item.LocalRotation.ToVec3());
        }
    }

    /// <summary>
    /// Parsed colors are cached by their string. A string that fails to parse is never added, so
    /// the final lookup throws KeyNotFoundException.
    /// </summary>
    Color GetColor(string color)
    {
        if (!colorDic.ContainsKey(color))
        {
            if (ColorUtility.TryParseHtmlString(color, out var _color))
            {
                colorDic.Add(color, _color);
            }
        }
        return colorDic[color];
    }


    List<string> normalColor = null;
    List<string> specialColor = null;
    /// <summary>
    /// The palette is split only once, from the first MixedColorInfo passed in. Positions 5 to 12
    /// are special colors and the rest are normal. For example, 20 colors give 8 special and 12
    /// normal.
    /// </summary>
    Color GetBodyColor(MixedColorInfo mixedColorInfo, out string outputColor)
    {
        string color = "";
        if (normalColor == null)
        {
            normalColor = new List<string>(); specialColor = new List<string>();
            var itms = mixedColorInfo.ColorInfos;
            // The Select lambda receives the element first and the index second, so i is the color
            // string and v is its position.
            foreach (var item in itms.Select((i, v) => (i, v)))
            {
                if (item.v >= 5 && item.v <= 12)
                {
                    specialColor.Add(item.i);
                }
                else
                {
                    normalColor.Add(item.i);
                }
            }
        }
        // num ranges from 1 to 10, so num <= 2 picks a special color about 20% of the time.
        var num = UnityEngine.Random.Range(1, 11);
        if (num <= 2)
        {
            var index1 = UnityEngine.Random.Range(0, specialColor.Count);
            color = specialColor[index1];
        }
        else
        {
            var index = UnityEngine.Random.Range(0, normalColor.Count);
            color = normalColor[index];
        }
        ColorUtility.TryParseHtmlString(color, out Color _color);

        outputColor = color;
        return _color;
    }
}
