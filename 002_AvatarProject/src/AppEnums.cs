using System;

/// <summary>
/// Outfit parts, in the order of DressDataModel.parts and of the dress joint slots
/// (Headwear 3, Hair 4, Glasses 7).
/// </summary>
public enum DressType
{
    Shirt,
    Pants,
    Suit,
    Headwear,
    Hair,
    Shoes,
    Socks,
    Glasses,
    Eye,
    BgColor,
    Baldric,
    Count
}

/// <summary>
/// DressType indexes of the parts the dress request names differently.
/// </summary>
public enum EDressTypeKind
{
    Pupil = DressType.Eye,
    BG = DressType.BgColor,
    Ornament = DressType.Baldric,
}

/// <summary>
/// Material kinds; the names are the server's type strings (Enum.Parse of BackData.type).
/// </summary>
public enum SERVERMATTYPE
{
    NONE,
    SHIRT,
    PANTS,
    SUIT,
    HAT,
    HEADWEAR,
    HAIR,
    SHOES,
    SOCKS,
    GLASSES,
    ORNAMENT,
    MASK,
    FACE,
    EYE,
    NOSE,
    MOUTH,
    EYEBROW,
    EYEBROWFACE,
    EYELASH,
    EYELID,
    EYESHADOW,
    LIPSTICK,
    BLUSH,
    LENTIGO,
    PUPIL,
    BEARD,
}

/// <summary>
/// Material list modules of the server.
/// </summary>
public enum MODULETYPE
{
    NONE,
    DRESS,
}

public enum EAvatarType
{
    APP_AVATAR,
    GAME_AVATAR,
}

/// <summary>
/// What an expression avatar takes from the driving data.
/// </summary>
public enum EExpAvatarType
{
    None,
    OnlyBS,
    OnlyRotation,
    RotationAndBS,
}

public enum EBoneTransform
{
    Head,
    Neck,
    Body,
}

/// <summary>
/// Parts driven by face tracking; flags, combined with |. SelfPlat drives all of them.
/// </summary>
[Flags]
public enum DrivenType
{
    None = 0,
    Head = 1,
    Neck = 2,
    Body = 4,
    Expression = 8,
    DepthField = 16,
    SelfPlat = Head | Neck | Body | Expression | DepthField,
}

/// <summary>
/// Video recorder states.
/// </summary>
public enum REC_STATE
{
    State_NONE,
    State_Default,
    State_Playback,
    State_Recording,
    State_Remixing,
    State_Remixed,
    State_Remixed_Music,
}

/// <summary>
/// Analytics event ids sent to the host (UserAnalysisData.eventId).
/// </summary>
public enum EAnalysisType
{
    InOutScene,
    ClickPitchFaceMenu,
    OnDressComplete,
    AvatarChangeDressClick,
    AvatarChangeDressSave,
    AvatarMemeClick,
    AvatarMemeExposure,
    MemeShare,
    ARrecordClick,
    ARtoChangeDress,
    BlindBoxClick,
    BlindBoxExposure,
    BoxPrizeClick,
    BoxPrizeExposure,
    LoginSceneGoDressClick,
    LoginSceneGoMainClick,
    VirtualRecorderOpen,
    VirtualRecorderComplete,
    WonderCamBGClick,
    WonderCameraRecord,
}

/// <summary>
/// Which snapshots SaveCaptureTexEvent asks for.
/// </summary>
public enum ECaptureTexType
{
    Pose,
    HeadAndPose,
}

/// <summary>
/// Indexes into Change.joints (the hair and glasses joint slots).
/// </summary>
public enum BoneType
{
    Zs_hair_5 = DressType.Hair,
    Zs_eg_zhantou_5 = DressType.Glasses,
}

/// <summary>
/// Indexes into AvatarManager.shaderPreloader.
/// </summary>
public enum ShaderName
{
    SKIN_PBR_HUMAN_CARTOON,
}

namespace AvatarProject
{
    /// <summary>
    /// Pinch-face menus. The value picks the click handler (ItemClickDispatcher): below 4 a face
    /// module, 4 to 19 a texture (EPFChangeTexType), 20 to 32 a dress part (EPFDressUpType), 33 and
    /// above the background; 70 to 78 are the material maps (ELlluminationType). Decorations report
    /// their value as the texture key (face 0, hair 30, bgcolor 50).
    /// </summary>
    public enum EMenuType
    {
        face = 0,
        nose = 1,
        mouth = 2,
        eye = 3,
        eyebrowface = 4,
        faceshadow = 5,
        nevus = 6,
        body = 7,
        eyebrow = 10,
        eyelid = 11,
        eyelash = 12,
        lentigo = 13,
        lipstick = 14,
        blush = 15,
        eyeshadow = 16,
        pupil = 17,
        beard = 18,
        hair = 30,
        glasses = 31,
        bgcolor = 50,
        dressMask = 70,
        matcap = 71,
        specularGloss = 72,
        bump = 73,
        parallax = 74,
        occlusion = 75,
        emission = 76,
        detailMask = 77,
        detailNormal = 78,
    }

    /// <summary>
    /// Texture menus, with the values of EMenuType; max means "not a texture".
    /// </summary>
    public enum EPFChangeTexType
    {
        nevus = EMenuType.nevus,
        eyebrow = EMenuType.eyebrow,
        eyelid = EMenuType.eyelid,
        eyelash = EMenuType.eyelash,
        lentigo = EMenuType.lentigo,
        lipstick = EMenuType.lipstick,
        blush = EMenuType.blush,
        eyeshadow = EMenuType.eyeshadow,
        pupil = EMenuType.pupil,
        beard = EMenuType.beard,
        max = 20,
    }

    /// <summary>
    /// Dress menus, with the values of EMenuType; max is 33.
    /// </summary>
    public enum EPFDressUpType
    {
        hair = EMenuType.hair,
        glass = EMenuType.glasses,
        max = 33,
    }
}
