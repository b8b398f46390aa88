/*
 * Abstract base for the per-module bone-data assets. Its constructor sizes the bone array and then
 * calls the subclass's InitBoneDataArr. That override therefore runs before any subclass
 * constructor body and may rely only on the array.
 */
using System.Collections;
using UnityEngine;


namespace  AvatarProject
{
    public abstract class PFBaseData:ScriptableObject,IEnumerable
    {
        [SerializeField]
        protected BoneData[] mBoneDatas;

        public BoneData[] BoneDatas
        {
            get { return mBoneDatas; }
        }

        protected PFBaseData(int len)
        {
            mBoneDatas = new BoneData[len];
            InitBoneDataArr();
        }

        public abstract void CopyFrom(PFBaseData source);

        public abstract IEnumerator GetEnumerator();

        protected abstract void InitBoneDataArr();
    }
}
