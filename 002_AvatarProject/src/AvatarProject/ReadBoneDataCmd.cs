/*
 * Loads the stored bone file and rebuilds one BoneData per saved bone, keyed by name. It then
 * fills a new BoneDataSet whose five module assets copy their values from that dictionary. Finally
 * it hands the set and the saved handle-point infos to the caller's action. A missing file only
 * logs and returns without calling the action.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;


namespace AvatarProject
{
    public class ReadBoneDataCmd:ICommand
    {
        public void Execute(object body)
        {
            
            // Any body that is not a PF_ReadBoneDataFromJson with a non-null Action becomes null
            // here, and the final invoke then throws.
            var data = body as PF_ReadBoneDataFromJson;

            byte[] bytes = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
            if(bytes == null)
            {
                DebugHelper.Log("ReadBoneDataCmd 本地的捏脸文件为空，没有下载");
                return;
            }
            PFSenseTimeJsonData jsonData = PFDataManager.ReadProtoBufferData(bytes);
            
            RepeatedField<SenseTimeBoneData> boneDatas = jsonData.BoneCustomDataList;
            
            Dictionary<string,BoneData> boneDic = new Dictionary<string, BoneData>();
            for (int i = 0; i < boneDatas.Count; i++)
            {
                BoneData boneData = new BoneData(boneDatas[i].BoneName);
                boneData.LocalPosition = boneDatas[i].PositionValue;
                boneData.LocalRotation = boneDatas[i].RotationValue;
                boneData.LocalScale = boneDatas[i].ScaleValue;
                // Dictionary.Add throws on a duplicate bone name, so the file must name each bone
                // once.
                boneDic.Add(boneData.Name,boneData);
            }
            CreateBoneDataSet(jsonData,boneDic, data);
        }

        public void Vec3Copy(ref Vector3 des,JsonVec3 source)
        {
            des.Set(source.X, source.Y, source.Z);
        }

        private void CreateBoneDataSet(PFSenseTimeJsonData jsonData, Dictionary<string, BoneData> bones, PF_ReadBoneDataFromJson arg)
        {
            BoneDataSet boneDataSet = ScriptableObject.CreateInstance<BoneDataSet>();
            boneDataSet.EyebrowModuleData = ScriptableObject.CreateInstance<EyebrowData>();
            boneDataSet.EyeModuleData = ScriptableObject.CreateInstance<EyeData>();
            boneDataSet.FaceModuleData = ScriptableObject.CreateInstance<FaceData>();
            boneDataSet.MouthModuleData = ScriptableObject.CreateInstance<MouthData>();
            boneDataSet.NoseModuleData = ScriptableObject.CreateInstance<NoseData>();

            // Walks modules 0 to 4 through BoneDataSet's index lookup, and each inner foreach
            // yields that module's BoneData entries.
            for (int i = 0; i < boneDataSet.Count; i++)
            {
                foreach (BoneData childBoneData in boneDataSet[i])//遍历一个部位，有几块骨骼
                {
                    // Each bone name a module creates must be in the file, or this lookup throws
                    // KeyNotFoundException.
                    childBoneData.CopyFrom(bones[childBoneData.Name]);
                }
                
            }
            
            HandlePointInfo[] tempHandlePointInfos = new HandlePointInfo[jsonData.HandlePointInfoes.Count];
            jsonData.HandlePointInfoes.CopyTo(tempHandlePointInfos,0);
            
            arg.Action.Invoke(boneDataSet,tempHandlePointInfos);
        }
    }
}
