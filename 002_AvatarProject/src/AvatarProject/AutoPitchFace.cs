/*
 * Pinches an avatar's face automatically. It resolves a fixed list of face bones, sends an image
 * to STHumanActionManager.PinchFace, and applies the per-bone offsets that call returns. Init
 * registers the finished command and resolves the bones, and AutoPinch must come after it because
 * the buffer and bone count come from mBoneNameList. Bone names, bone transforms and rest-pose
 * matrices are parallel lists that share one index, and that index also selects a bone's 9-float
 * block in the PinchFace output. On failure OnAutoPFFailedHandler fires; on success the bones move
 * and then AutoPFCompleteHandler gets the attributes and features.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace AvatarProject
{
    public class AutoPitchFace
    {
        /// <summary>
        /// Called once after the bone offsets are applied, with the attributes and features
        /// PinchFace returned.
        /// </summary>
        public Action<STFaceAttributes, STFaceFeatures> AutoPFCompleteHandler;
        public Action OnAutoPFFailedHandler;

        /// <summary>
        /// Index i in these three lists is the same bone. A bone that is not found keeps its slot,
        /// holding null and identity, so the indices stay aligned with the PinchFace output.
        /// </summary>
        List<string> mBoneNameList;
        List<Transform> mBoneTransformList;
        List<Matrix4x4> mBoneLocalTransform;
        Transform mAvatar;
        /// <summary>
        /// Filled by ref in PinchFace. kFeatureNum is a const, so using it here, above its
        /// declaration, is valid.
        /// </summary>
        private int[] feature_ids = new int[kFeatureNum];
        private const int kFeatureNum = 6;
        private const int kEyebrowFeatureIdx = 4;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="avatar"></param>
        public void Init(Transform avatar)
        {
            // Unregistering first removes any registration left by an earlier Init before the
            // command is registered again.
            EventManager.instance.UnregisterCommand<AutoPF_OnPFFinshedEvent, AutoPFFinshedCmd>();
            EventManager.instance.RegisterCommand<AutoPF_OnPFFinshedEvent, AutoPFFinshedCmd>();
            InitBoneNameList(avatar);
        }

        public void InitBoneNameList(Transform avatar)
        {
            // List order fixes each bone's index. ApplyFaceBoneTranform treats indices 1–28
            // (cheeks, eyes, eyebrows) and 31–36 (jaw) specially, and skips 53, 54, 57 and 58
            // (nose_p_N, nose_d_p_N, nose_d_01_p_N, nose_d_02_p_N). Inserting or reordering names
            // changes which bones get those cases. The list holds 61 names.
            mBoneNameList = new List<string>();
            mAvatar = avatar;
            mBoneNameList.Add("head_all_p_N");
            mBoneNameList.Add("Cheek_p_L");
            mBoneNameList.Add("Cheek_01_p_L");
            mBoneNameList.Add("Cheek_02_p_L");
            mBoneNameList.Add("Cheek_03_p_L");
            mBoneNameList.Add("Cheek_p_R");
            mBoneNameList.Add("Cheek_01_p_R");
            mBoneNameList.Add("Cheek_02_p_R");
            mBoneNameList.Add("Cheek_03_p_R");
            mBoneNameList.Add("eye_p_L");
            mBoneNameList.Add("eye_01_p_L");
            mBoneNameList.Add("eye_02_p_L");
            mBoneNameList.Add("eye_03_p_L");
            mBoneNameList.Add("eye_04_p_L");
            mBoneNameList.Add("eyeball_p_L");
            mBoneNameList.Add("eye_p_R");
            mBoneNameList.Add("eye_01_p_R");
            mBoneNameList.Add("eye_02_p_R");
            mBoneNameList.Add("eye_03_p_R");
            mBoneNameList.Add("eye_04_p_R");
            mBoneNameList.Add("eyeball_p_R");
            mBoneNameList.Add("eyebrow_p_L");
            mBoneNameList.Add("eyebrow_01_p_L");
            mBoneNameList.Add("eyebrow_02_p_L");
            mBoneNameList.Add("eyebrow_03_p_L");
            mBoneNameList.Add("eyebrow_p_R");
            mBoneNameList.Add("eyebrow_01_p_R");
            mBoneNameList.Add("eyebrow_02_p_R");
            mBoneNameList.Add("eyebrow_03_p_R");
            mBoneNameList.Add("head_up_N");
            mBoneNameList.Add("head_up_p_N");
            mBoneNameList.Add("jaw_p_N");
            mBoneNameList.Add("jaw_01_p_L");
            mBoneNameList.Add("jaw_01_p_R");
            mBoneNameList.Add("jaw_02_p_L");
            mBoneNameList.Add("jaw_02_p_R");
            mBoneNameList.Add("jaw_03_p_N");
            mBoneNameList.Add("mouth_p_N");
            mBoneNameList.Add("mouth_01_p_L");
            mBoneNameList.Add("mouth_01_p_R");
            mBoneNameList.Add("mouth_low_p_N");
            mBoneNameList.Add("mouth_low_03_p_L");
            mBoneNameList.Add("mouth_low_03_p_N");
            mBoneNameList.Add("mouth_low_03_p_R");
            mBoneNameList.Add("mouth_m_p_N");
            mBoneNameList.Add("mouth_m_02_p_L");
            mBoneNameList.Add("mouth_m_02_p_N");
            mBoneNameList.Add("mouth_m_02_p_R");
            mBoneNameList.Add("mouth_up_N");
            mBoneNameList.Add("mouth_up_p_N");
            mBoneNameList.Add("mouth_up_01_p_L");
            mBoneNameList.Add("mouth_up_01_p_N");
            mBoneNameList.Add("mouth_up_01_p_R");
            mBoneNameList.Add("nose_p_N");
            mBoneNameList.Add("nose_d_p_N");
            mBoneNameList.Add("nose_01_p_L");
            mBoneNameList.Add("nose_01_p_R");
            mBoneNameList.Add("nose_d_01_p_N");
            mBoneNameList.Add("nose_d_02_p_N");
            mBoneNameList.Add("nose_up_N");
            mBoneNameList.Add("nose_up_p_N");
            mBoneTransformList = new List<Transform>();
            mBoneLocalTransform = new List<Matrix4x4>();

            // The result includes the avatar's own transform. When two transforms share a name,
            // the one later in the array overwrites the dictionary entry.
            Transform[] allChildren = avatar.GetComponentsInChildren<Transform>();
            Dictionary<string, Transform> dict = new Dictionary<string, Transform>();
            foreach (Transform item in allChildren)
            {
                dict[item.name] = item;
            }

            foreach (string boneName in mBoneNameList)
            {
                if (dict.ContainsKey(boneName))
                {
                    Transform tmp = dict[boneName];
                    mBoneTransformList.Add(tmp);
                    // Records the bone's local pose at Init time as a TRS matrix. Each pinch
                    // composes onto this saved pose, so offsets from successive pinches do not add
                    // up.
                    mBoneLocalTransform.Add(Matrix4x4.TRS(tmp.localPosition, tmp.localRotation, tmp.localScale));
                }
                else
                {
                    DebugHelper.LogWarning("ERROR！！！：骨骼层次中没有这个骨骼: " + boneName);
                    mBoneTransformList.Add(null);
                    mBoneLocalTransform.Add(Matrix4x4.identity);
                }
            }
        }

        public void AutoPinch(ImageDataHolder.PassOnImage img)
        {
            // Each bone gets 9 floats: position xyz, rotation xyz in degrees, and scale delta xyz.
            // With 61 names the buffer holds 549 floats.
            float[] transforms = new float[mBoneNameList.Count * 9];
            for (int i = 0; i < mBoneNameList.Count * 9; i++)
            {
                transforms[i] = 0f;
            }

            STFaceAttributes attributes;
            STFaceFeatures features;
            // The stride img.w * 4 is bytes per row for 4-byte RGBA8888 pixels; for example, 640
            // pixels wide gives 2560. PinchFace overwrites transforms and feature_ids through ref.
            bool result = STHumanActionManager.Instance.PinchFace(img.data.byteArray, STPixelFormat.ST_PIX_FMT_RGBA8888,
                                                                  img.w, img.h, (img.w * 4), img.direction,
                                                                  ref transforms, mBoneNameList.Count, ref feature_ids,
                                                                  out attributes, out features);
            // On failure no bone is touched and AutoPFCompleteHandler is not called.
            if (!result)
            {
                OnAutoPFFailedHandler?.Invoke();
                DebugHelper.Log("Auto PitchFace Failed!");
            }
            else
            {
                ApplyFaceBoneTranform(transforms, features, attributes);
            }
            DebugHelper.Log("Leave AutoPinchFace");
        }

        private void ApplyFaceBoneTranform(float[] transforms, STFaceFeatures feas, STFaceAttributes attr)
        {
            for (int i = 0; i < mBoneTransformList.Count; i++)
            {
                Transform item = mBoneTransformList[i];
                if (item != null)
                {
                    // Bone i reads floats i*9 to i*9+8; for example, bone 2 uses 18–26.
                    int startIdx = i * 9;
                    // Scale is stored as a delta from 1, so 0 leaves the bone unchanged and 0.1
                    // makes it 1.1.
                    Vector3 scaleVec = new Vector3(transforms[startIdx + 6] + 1, transforms[startIdx + 7] + 1, transforms[startIdx + 8] + 1);
                    Vector3 posVec = new Vector3(transforms[startIdx + 0], transforms[startIdx + 1], transforms[startIdx + 2]);
                    // The Z rotation's sign is flipped before the rotation matrix is built.
                    Vector3 rotateVec = new Vector3(transforms[startIdx + 3], transforms[startIdx + 4], transforms[startIdx + 5] * (-1));

                    // For cheeks, eyes, eyebrows and jaw, translation and rotation are damped to
                    // 20% while scale is applied in full. For example, a position offset of 0.5
                    // becomes 0.1.
                    if ((i >= 1 && i <= 8) || (i >= 31 && i <= 36) || (i >= 9 && i <= 28))
                    {
                        posVec *= 0.2f;
                        rotateVec *= 0.2f;
                    }
                    else if (i == 58 || i == 57 || i == 54 || i == 53)
                    {
                        continue;//这些骨骼不是人脸骨骼，目前在STHumanAction.pinchFace中脸区域内找到的骨骼不用处理
                    }

                    Matrix4x4 transMat = UnityEngine.Matrix4x4.Scale(scaleVec);
                    Matrix4x4 rotateMat = CreateRotateMat(rotateVec.x, rotateVec.y, rotateVec.z);
                    // Offset is T * R * S: a point is scaled first, then rotated, then translated.
                    transMat = Matrix4x4.Translate(posVec) * rotateMat * transMat;

                    // Multiplying the rest pose on the left applies the offset inside the bone's
                    // own local frame.
                    transMat = mBoneLocalTransform[i] * transMat;

                    // Position comes from the matrix's translation column. Rotation and lossyScale
                    // are decomposed from the rest, and lossyScale is only an estimate when the
                    // matrix includes skew.
                    item.localPosition = new Vector3(transMat.m03, transMat.m13, transMat.m23);
                    item.localRotation = transMat.rotation;
                    item.localScale = transMat.lossyScale;
                }
            }

            // Fires even if every bone was null or skipped.
            AutoPFCompleteHandler?.Invoke(attr, feas);
        }

        /// <summary>
        /// Builds one rotation matrix per axis from degrees and returns Y * X * Z, so a vector is
        /// rotated about Z first, then X, then Y.
        /// </summary>
        Matrix4x4 CreateRotateMat(float RotateX, float RotateY, float RotateZ)
        {
            Matrix4x4 IdentityX = Matrix4x4.identity;
            Matrix4x4 IdentityY = Matrix4x4.identity;
            Matrix4x4 IdentityZ = Matrix4x4.identity;
            float x = RotateX * Mathf.Deg2Rad;
            float sinX = Mathf.Sin(x);
            float cosX = Mathf.Cos(x);
            float y = RotateY * Mathf.Deg2Rad;
            float sinY = Mathf.Sin(y);
            float cosY = Mathf.Cos(y);
            float z = RotateZ * Mathf.Deg2Rad;
            float sinZ = Mathf.Sin(z);
            float cosZ = Mathf.Cos(z);
            IdentityX.m11 = cosX;
            IdentityX.m12 = -sinX;
            IdentityX.m21 = sinX;
            IdentityX.m22 = cosX;
            IdentityY.m00 = cosY;
            IdentityY.m02 = -sinY;
            IdentityY.m20 = sinY;
            IdentityY.m22 = cosY;
            IdentityZ.m00 = cosZ;
            IdentityZ.m01 = -sinZ;
            IdentityZ.m10 = sinZ;
            IdentityZ.m11 = cosZ;
            return IdentityY * IdentityX * IdentityZ;
        }
    }
}
