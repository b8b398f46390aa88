/*
 * Event payload classes for the face-pinching editor, each derived from AvatarEvent and holding
 * only public fields. A sender fills the fields and raises the object through the event manager,
 * and handlers read them. Some events carry Action delegates, so the handler can report a result
 * to the sender or ask it to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AvatarProject
{
    public class PF_ShowPointerEvent : AvatarEvent
    {
        public EModuleDataType DataType;
    }
    public class PF_OnBeginTouch : AvatarEvent
    {
        public Vector2 ScreenPos;
        public GameObject HandlePoint;
    }
    public class PF_OnTouchMove : AvatarEvent
    {
        public Vector2 Delta;
    }
    public class PF_OnEndTouch : AvatarEvent
    {
        public GameObject HandlePoint;
    }

    public class PF_SetPointsEvent : AvatarEvent ///原先是setupevent,实际上是设置点事件
    {
        public Vector3[] Position;
        public BoneData[] Bones;
        public BoneHandlePoint[] CommonDatas;
        public Dictionary<string, BoneHandlePoint> PointInfo;
        public List<KeyValuePair<string, float>> list;
    }
    public class PF_DragPointerEvent : AvatarEvent
    {
        public string Name;
        public Vector2 Delta;
        public float SliderValue;
    }

    public class PF_RecordDragEvent : AvatarEvent
    {
        public EModuleDataType DataType;
        /// <summary>
        /// Hides the base Clone with `new`. MemberwiseClone makes a shallow copy, and the only
        /// declared field here is an enum, so a queued record can keep its own DataType after the
        /// original is reused.
        /// </summary>
        public new PF_RecordDragEvent Clone()
        {
            return (PF_RecordDragEvent)MemberwiseClone();
        }
    }

    public class PF_RedoBtnVisableEvent : AvatarEvent
    {
        public bool IsRedoBtnVisable;
        public bool IsUndoBtnVisable;
    }

    public class PF_ViewDirChangeEvent : AvatarEvent
    {
        public EShowType ShowType;
        /// <summary>
        /// The delegates let a handler tell the sender that the view direction changed, and ask it
        /// to refresh its points.
        /// </summary>
        public Action OnViewDirChanged;
        public Action UpdatePoints;
    }

    public class PF_ChangeModCmdEvent : AvatarEvent /// 发布一个改变data命令(比如镜像运算),由其他的逻辑计算后，自己发布callback函数
    {
        public string Path;
        public EModuleDataType DataType;
    }

    public class PF_ChangeModEvent : AvatarEvent /// 发布一个改变data命令(比如镜像运算),由其他的逻辑计算后，自己发布callback函数
    {
        public EModuleDataType DataType;
        public PFBaseData Data;
    }

    public class PF_SaveDataToSvrEvent : AvatarEvent
    {
        public EUploadDataType type;
        /// <summary>
        /// The two string fields start empty rather than null; bgStr and CallBack stay null unless
        /// the sender sets them.
        /// </summary>
        public string FaceDataUrl = "";
        public string JsonData = "";
        public string bgStr;
        public Action<bool> CallBack;
    }

    public class PF_ReadBoneDataFromJson : AvatarEvent
    {
        public TextAsset JsonData;
        /// <summary>
        /// Callback typed to take the parsed bone set and the handle point array for the given JSON
        /// asset.
        /// </summary>
        public Action<BoneDataSet, HandlePointInfo[]> Action;
    }

    public class AutoPF_OnPFFinshedEvent : AvatarEvent
    {
        public STFaceAttributes Attributes;
        public STFaceFeatures Features;
        public GameObject Avatar;

    }

    public class EnterCustomPF : AvatarEvent
    {
    }
    public class ExitCustomPF : AvatarEvent
    {
        public bool isExitScene;
    }

    public class SelfBSDataChanged : AvatarEvent
    {
        public float[] exArray;
    }

}
