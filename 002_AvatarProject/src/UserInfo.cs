/*
 * Serializable profile data. UserInfoMat records the chosen material name per avatar part plus a
 * background id, and UserInfo wraps it with account and profile fields. UserInfo is filled from a
 * server PersonInfoS2CData through CopyFrom and prints itself as JSON through JsonUtility.
 */
using System;
using UnityEngine;

[Serializable]
public class UserInfoMat
{
    public int bgId;
    public string bgVal;
    public string blush;
    public string blushColor;
    public string eye;
    public string eyebrow;
    public string eyebrowColor;
    public string eyelash;
    public string eyelashColor;
    public string eyelid;
    public string eyeshadow;
    public string eyeshadowColor;
    public string face;
    public string glasses;
    public string hair;
    public string hairColor;
    public string headwear;
    public string lentigo;
    public string lipstick;
    public string lipstickColor;
    public string nose;
    public string pants;
    public string pose;
    public string pupil;
    public string shirt;
    public string shoes;
    public string skinColor;
    public string socks;
    public string suit;
    public string hat;//新增头饰
    public string beard;
    public string beardColor;
    public string ornament;//勋章
    public string mask;//面具
    public int uid;

    /// <summary>
    /// True only when suit, shirt and pants are all null or empty; any one of them set makes it
    /// non-empty.
    /// </summary>
    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(suit) && string.IsNullOrEmpty(shirt) && string.IsNullOrEmpty(pants);
    }

    /// <summary>
    /// Only skinColor is checked.
    /// </summary>
    public bool TexEmpty()
    {
        return string.IsNullOrEmpty(skinColor);
    }

    /// <summary>
    /// Maps a dress slot to its field; BgColor returns bgId as text, e.g. 12 gives "12". hat and
    /// mask are never returned, since Hair reads hair and Glasses reads glasses, and any slot
    /// without a case gives an empty string.
    /// </summary>
    public string GetVal(DressType dressType)
    {
        switch (dressType)
        {
            case DressType.Shirt:
                return shirt;
            case DressType.Pants:
                return pants;
            case DressType.Suit:
                return suit;
            case DressType.Headwear:
                return headwear;
            case DressType.Hair:
                return hair;
            case DressType.Shoes:
                return shoes;
            case DressType.Socks:
                return socks;
            case DressType.Glasses:
                return glasses;
            case DressType.Eye:
                return pupil;
            case DressType.BgColor:
                return bgId.ToString();
            case DressType.Baldric:
                return ornament;
            default:
                return string.Empty;
        }
    }
}

[Serializable]
public class UserInfo
{
    public UserInfoMat material;
    public string bgColor;
    public int birth;
    public string city;
    /// <summary>
    /// 个性简介（签名）
    /// </summary>
    public string desc;
    public string dress;
    public string face;
    public string tex;
    public int gender;
    public string icon;
    public string name;
    public string pose;
    public string figure;
    public string portrait;
    public string province;
    public string refreshToken;
    public long refreshTokenExpiredTs;
    public string sign;
    public string signalToken;
    public string tag;
    public string token;
    public long tokenExpiredTs;
    public int uid;
    public int initState;
    public string mzName; // 盲盒名
    public int fansCount; // 粉丝数	
    public int focusCount; // 关注数
    public bool followed; // 是否已关注

    public override string ToString()
    {
        // JsonUtility writes the public fields, including the nested material.
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// 用PersonInfoS2CData赋值大部分属性
    /// </summary>
    /// <param name="data"></param>
    public void CopyFrom(AvatarProject.PersonInfoS2CData data)
    {
        material = data.material;
        //不为空，忽略bgcolor字段
        if (material != null && !string.IsNullOrEmpty(material.bgVal))
        {
            // A non-empty material.bgVal wins; otherwise data.bgColor is used, including when
            // material is null.
            bgColor = material.bgVal;
        }
        else
        {
            bgColor = data.bgColor;
        }
        // Tokens and their expiry times, portrait, signalToken, mzName, the fan and follow counts
        // and followed are not assigned here and keep their previous values.
        birth = data.birth;
        city = data.city;
        desc = data.desc;
        dress = data.dress;
        face = data.face;
        tex = data.tex;
        gender = data.gender;
        icon = data.icon;
        name = data.name;
        pose = data.pose;
        figure = data.figure;
        province = data.province;
        sign = data.sign;
        tag = data.tag;
        // int.Parse throws FormatException on a non-numeric uid and ArgumentNullException on null.
        uid = int.Parse(data.uid);
        initState = data.initState;
    }
}
