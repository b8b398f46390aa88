/*
 * Handler whose set and reset calls do nothing, leaving the bone unchanged.
 */
namespace AvatarProject
{
    public class BoneNoChange : ISetBoneTransform
    {
        public void ResetBoneTransform(BoneData data,BoneData origin)
        {
        }

        public void SetBoneTransform(SetBoneTransParams args)
        {
        }
    }
}
