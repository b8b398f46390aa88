/*
 * Keeps a snapshot of the avatar's eleven texture settings so they can be written back later.
 * CacheAvatar reads each EMenuType entry from the shared AvatarTextureManager and stores its
 * Clone. RefuseAvatarState writes the stored values back to the manager, then reapplies textures
 * to the given avatar through SetAvatarTextures. Release drops the snapshot.
 */
using UnityEngine;
using System;

namespace AvatarProject
{
    public class PitchFaceTextureCacher
    {
        /// <summary>
        /// One slot per EMenuType, each filled by its matching Cache method; bg holds the bgcolor
        /// entry.
        /// </summary>
        private AvatarTextureInfo eyebrow = null;
        private AvatarTextureInfo eyelash = null;
        private AvatarTextureInfo eyelid = null;
        private AvatarTextureInfo eyeshadow = null;
        private AvatarTextureInfo blush = null;
        private AvatarTextureInfo bg = null;
        private AvatarTextureInfo lipstick = null;
        private AvatarTextureInfo pupil = null;
        private AvatarTextureInfo lentigo = null;
        private AvatarTextureInfo face = null;
        private AvatarTextureInfo beard = null;

        public void CacheAvatar(GameObject avatar)
        {
            AvatarTextureManager avatarTexManager = AvatarTextureManager.instance;

            // Each Cache call stores the object returned by Clone rather than the manager's own
            // instance.
            CacheEyebrow(avatarTexManager[EMenuType.eyebrow]);
            CacheEyelash(avatarTexManager[EMenuType.eyelash]);
            CacheEyelid(avatarTexManager[EMenuType.eyelid]);
            CacheEyeshadow(avatarTexManager[EMenuType.eyeshadow]);
            CacheBlush(avatarTexManager[EMenuType.blush]);
            CacheBG(avatarTexManager[EMenuType.bgcolor]);
            CacheLipstick(avatarTexManager[EMenuType.lipstick]);
            CachePupil(avatarTexManager[EMenuType.pupil]);
            CacheLentigo(avatarTexManager[EMenuType.lentigo]);
            CacheFace(avatarTexManager[EMenuType.face]);
            CacheBeard(avatarTexManager[EMenuType.beard]);
        }

        public void RefuseAvatarState(GameObject avatar, Action onSuccess = null)
        {
            AvatarTextureManager avatarTexManager = AvatarTextureManager.instance;

            avatarTexManager.SetTextureInfo(EMenuType.eyebrow, eyebrow);
            avatarTexManager.SetTextureInfo(EMenuType.eyelash, eyelash);
            avatarTexManager.SetTextureInfo(EMenuType.eyelid, eyelid);
            avatarTexManager.SetTextureInfo(EMenuType.eyeshadow, eyeshadow);
            avatarTexManager.SetTextureInfo(EMenuType.bgcolor, bg);
            avatarTexManager.SetTextureInfo(EMenuType.lentigo, lentigo);
            avatarTexManager.SetTextureInfo(EMenuType.blush, blush);
            avatarTexManager.SetTextureInfo(EMenuType.lipstick, lipstick);
            avatarTexManager.SetTextureInfo(EMenuType.pupil, pupil);
            avatarTexManager.SetTextureInfo(EMenuType.face, face);
            avatarTexManager.SetTextureInfo(EMenuType.beard, beard);
            // Textures are reapplied only after all eleven infos are set. onSuccess is passed
            // straight through and may be null.
            avatarTexManager.SetAvatarTextures(onSuccess, avatar, false);
        }

        public void CacheBeard(AvatarTextureInfo tex)
        {
            // tex must not be null, since Clone is called on it directly. The as cast yields null
            // if Clone returns some other type. The same holds for every Cache method below.
            beard = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheEyebrow(AvatarTextureInfo tex)
        {
            eyebrow = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheEyelash(AvatarTextureInfo tex)
        {
            eyelash = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheEyelid(AvatarTextureInfo tex)
        {
            eyelid = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheEyeshadow(AvatarTextureInfo tex)
        {
            eyeshadow = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheBlush(AvatarTextureInfo tex)
        {
            blush = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheBG(AvatarTextureInfo tex)
        {
            bg = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheLipstick(AvatarTextureInfo tex)
        {
            lipstick = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheLentigo(AvatarTextureInfo tex)
        {
            lentigo = tex.Clone() as AvatarTextureInfo;
        }

        public void CachePupil(AvatarTextureInfo tex)
        {
            pupil = tex.Clone() as AvatarTextureInfo;
        }

        public void CacheFace(AvatarTextureInfo tex)
        {
            face = tex.Clone() as AvatarTextureInfo;
        }

        /// <summary>
        /// After Release, RefuseAvatarState passes null for every menu type until CacheAvatar runs
        /// again.
        /// </summary>
        public void Release()
        {
            eyebrow = null;
            eyelash = null;
            eyelid = null;
            eyeshadow = null;
            blush = null;
            bg = null;
            lipstick = null;
            pupil = null;
            lentigo = null;
            face = null;
            beard = null;
        }
    }
}
