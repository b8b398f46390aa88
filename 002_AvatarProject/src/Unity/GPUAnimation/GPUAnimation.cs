/*
 * Bakes the skinned mesh animations of one template object into textures, then draws many copies
 * through instanced drawers while hiding the original renderers. Init must run first: it bakes
 * from the first object, builds one timing entry per clip, and creates one drawer and one
 * RenderCharacter for each renderer material of every object. UpdateAnimation, run each frame,
 * advances each character's time, turns it into texture coordinates and passes them with the rig's
 * world matrix to that character's drawer. The Change methods adjust per-character speed or clip,
 * and UnInit turns the instancing keywords off, shows the original renderers again and clears the
 * per-run state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Unity.GPUAnimation
{
    public class GPUAnimation
    {
        /// <summary>
        /// Read by Init and UpdateAnimation, where Normal makes both return at once, and passed to
        /// every Draw call, so it must be set before Init.
        /// </summary>
        public ECharacterType MECharacterType
        {
            get { return mECharacterType; }
            set { mECharacterType = value; }
        }

        private ECharacterType mECharacterType = ECharacterType.DrawMesh;

        /// <summary>
        /// Replaced by Init's framerate argument and handed to the baker with the clips.
        /// </summary>
        private float Framerate = 60;

        //绘制的角色
        private Dictionary<int, InstancedSkinningDrawer> _Drawers =
            new Dictionary<int, InstancedSkinningDrawer>();

        /// <summary>
        /// Holds one entry per object, renderer and material. Each entry finds its drawer in
        /// _Drawers through skinDrawIndex.
        /// </summary>
        private List<RenderCharacter> _Characters = new List<RenderCharacter>();

        /// <summary>
        /// Set by Init, and its length fixes how many timing entries mBakedAnimationClips gets.
        /// </summary>
        private AnimationClip[] Clips;
        /// <summary>
        /// Holds one timing entry per clip, built once and shared by every character and renderer.
        /// It is set to null by UnInit so the next Init rebuilds it.
        /// </summary>
        private BakedAnimationClip[] mBakedAnimationClips;

        /// <summary>
        /// Holds the per-instance state that UpdateAnimation advances and draws.
        /// </summary>
        [Serializable]
        public class RenderCharacter
        {
            /// <summary>
            /// The material slot on the source renderer, passed to Draw.
            /// </summary>
            public int MatIndex;

            public GameObject Renderer;

            public bool ReceiveShadows;
            public ShadowCastingMode CastShadows;

            public GameObject characterRig; //角色骨骼

            /// <summary>
            /// Counts unscaled seconds since the clip last restarted. It is set back to 0 once time
            /// multiplied by Speed reaches the clip length.
            /// </summary>
            public float CurPlayTime;

            public int goIndex; //传进来的每个go的索引
            public int skinDrawIndex; //调用gpuskinning生成的索引

            public int
                CurPlayAnimationIndex; //角色播放第几个动作 做动作同步用

            /// <summary>
            /// Scales both the restart check and the normalized time in UpdateAnimation.
            /// </summary>
            public float Speed = 1;
        }

        /// <summary>
        /// Maps a clip's playback time to horizontal coordinates inside its pixel span of the baked
        /// texture strip.
        /// </summary>
        public struct BakedAnimationClip
        {
            /// <summary>
            /// These are fractions of the texture width, not pixel counts.
            /// </summary>
            internal float TextureOffset;
            internal float TextureRange;
            internal float OnePixelOffset;
            internal float TextureWidth;
            internal float OneOverTextureWidth;
            internal float OneOverPixelOffset;

            //动画长度 秒
            public float AnimationLength;
            
            public bool Looping;

            /// <summary>
            /// Only Animation0's width is used. For example, width 256, PixelStart 64 and PixelEnd
            /// 128 give OnePixelOffset 1/256, TextureOffset 0.25 and TextureRange 0.25.
            /// </summary>
            public BakedAnimationClip(AnimationTextures animTextures, KeyframeTextureBaker.AnimationClipData clipData)
            {
                float onePixelOffset = 1.0f / animTextures.Animation0.width;
                float textureOffset = clipData.PixelStart / (float) animTextures.Animation0.width;
                float textureEnd = clipData.PixelEnd / (float) animTextures.Animation0.width;

                TextureOffset = textureOffset;
                TextureRange = textureEnd - textureOffset;
                OnePixelOffset = onePixelOffset;
                TextureWidth = animTextures.Animation0.width;

                OneOverTextureWidth = 1.0f / TextureWidth;
                OneOverPixelOffset = 1.0f / OnePixelOffset;

                AnimationLength = clipData.Clip.length;

                // Only WrapMode.Loop counts as looping, and it chooses wrapping over clamping in
                // ComputeNormalizedTime.
                Looping = (clipData.Clip.wrapMode == WrapMode.Loop) ? true : false;
            }

            //根据时间获得在纹理上的坐标  normalizedTime为归一化时间 即CurPlayTime/AnimationLength
            public Vector3 ComputeCoordinate(float normalizedTime)
            {
                // With the example above and normalizedTime 0.51, x = 0.3775, x*256 = 96.64 floors
                // to 96, so frameStart is 0.375 and interpolation is about 0.64. The result holds
                // the two adjacent frame columns and the blend between them.
                float textureCoordinateX = normalizedTime * TextureRange + TextureOffset;

                float frameStart = Mathf.Floor(textureCoordinateX * TextureWidth) * OneOverTextureWidth;
                float interpolation = (textureCoordinateX - frameStart) * OneOverPixelOffset;

                float v1 = frameStart;
                float v2 = v1 + OnePixelOffset;

                return new Vector3(v1, v2, interpolation);
            }
            
            //根据当前时间 计算0-1的归一化时间状态
            public float ComputeNormalizedTime(float time)
            {
                // Looping wraps with Mathf.Repeat, so length 2 and time 5 give 1/2 = 0.5.
                // Otherwise the ratio is clamped to 0..1.
                if (Looping)
                {
                    return Mathf.Repeat(time, AnimationLength) / AnimationLength;
                }

                float normalizedTime = time / AnimationLength;
                if (normalizedTime < 0.0f)
                {
                    normalizedTime = 0.0f;
                }
                else if (normalizedTime > 1.0f)
                {
                    normalizedTime = 1.0f;
                }
                return normalizedTime;
                
            }
        }

        #region 预处理动画贴图数据

        /// <summary>
        /// Filled by BakeAllAnimation and read by Init, with keys from getBakedDataKey. Only
        /// material index 0 is used as a key here, so one entry is stored per renderer.
        /// </summary>
        Dictionary<int, KeyframeTextureBaker.BakedData> mBakedDatas =
            new Dictionary<int, KeyframeTextureBaker.BakedData>();

        /// <summary>
        /// Builds the table only while it is null, so every renderer shares the timing from the
        /// first baked data. bakedData.Animations must hold one entry per clip, in the order of
        /// Clips.
        /// </summary>
        private void newBakedAnimationClip(KeyframeTextureBaker.BakedData bakedData)
        {
            if (mBakedAnimationClips == null)
            {
                mBakedAnimationClips = new BakedAnimationClip[Clips.Length];
                for (int i = 0; i < Clips.Length; i++)
                {
                    mBakedAnimationClips[i] = new BakedAnimationClip(bakedData.AnimationTextures,
                        bakedData.Animations[i]);
                }
            }
        }

        void SetKeyword(Material m, string keyword, bool state)
        {
            if (state)
                m.EnableKeyword(keyword);
            else
                m.DisableKeyword(keyword);
        }

        /// <summary>
        /// The multiplier is at least 2, so 1 renderer gives key 0 for renderer 0, and 3 renderers
        /// give key 6 for renderer 2, material 0. Keys stay distinct while matIndex is below the
        /// multiplier.
        /// </summary>
        private int getBakedDataKey(int rendererIndex, int matIndex, int rendererLen)
        {
            return rendererIndex * (rendererLen <= 1 ? 2 : rendererLen) + matIndex;
        }

        private void BakeAllAnimation(GameObject go)
        {
            SkinnedMeshRenderer[] originalSkinnedMeshRenderer =
                go.GetComponentsInChildren<SkinnedMeshRenderer>();
            
            //这里缓存了一个复制的go 临时生成的 生成动画专用 不管什么时机播放 都不会打乱该go的动画播放进度!!!
            var tempActive = go.activeSelf;
            // Instantiate copies the active state, so deactivating first makes the clone start
            // inactive. The original's own state is put back right after.
            go.SetActive(false);
            GameObject tempGo = UnityEngine.Object.Instantiate(go, Vector3.zero,
                Quaternion.identity);
            go.SetActive(tempActive);
            // Strips the suffix Unity adds so the clone's root name matches the original's.
            tempGo.name = tempGo.name.Replace("(Clone)", "");
            // Baking runs at unit scale whatever scale the template had.
            tempGo.transform.localScale = Vector3.one;
            //这里缓存了一个复制的go 临时生成的 生成动画专用 不管什么时机播放 都不会打乱该go的动画播放进度!!!
            
            SkinnedMeshRenderer[] copySkinnedMeshRenderer =
                tempGo.GetComponentsInChildren<SkinnedMeshRenderer>(); 
            
            // The names come from the clone's renderers and go to the baker together with those
            // renderers.
            List<string> rendererNames = new List<string>();
            for (int i = 0; i < copySkinnedMeshRenderer.Length; i++)
            {
                rendererNames.Add(copySkinnedMeshRenderer[i].name);
            }

            // Each original renderer's name selects which clone renderer is baked. The result is
            // stored under that renderer's index.
            for (int rendererIndex = 0; rendererIndex < originalSkinnedMeshRenderer.Length; rendererIndex++)
            {
                var smr = originalSkinnedMeshRenderer[rendererIndex];
                var rendererName = smr.name;
                
                // All three LOD slots get the same shared mesh, so the distances change nothing
                // about the mesh used.
                LodData lod = new LodData()
                {
                    Lod1Mesh = smr.sharedMesh,
                    Lod2Mesh = smr.sharedMesh,
                    Lod3Mesh = smr.sharedMesh,
                    Lod1Distance = 0,
                    Lod2Distance = 100,
                    Lod3Distance = 10000
                };
                
                KeyframeTextureBaker.BakedData bakedData =
                    KeyframeTextureBaker.BakeClips(tempGo, rendererNames, copySkinnedMeshRenderer, Clips,
                        Framerate, lod, rendererName);

                var bakedDataKey = getBakedDataKey(rendererIndex, 0, originalSkinnedMeshRenderer.Length);
                // Replacing an existing key lets a later Init overwrite data from an earlier bake.
                if (mBakedDatas.ContainsKey(bakedDataKey))
                    mBakedDatas[bakedDataKey] = bakedData;
                else
                    mBakedDatas.Add(bakedDataKey, bakedData);
            }
            
            // Destroys the clone at once, since it was needed only for baking.
            UnityEngine.Object.DestroyImmediate(tempGo);
        }

        #endregion

        #region 实例化化骨骼动画

        /// <summary>
        /// Changes the shared material asset, so every renderer using that material is affected.
        /// </summary>
        public void EnabledInstanceKeyword(Material m, bool state)
        {
            SetKeyword(m, "UNITY_ANY_INSTANCING_ENABLED", state);
            SetKeyword(m, "UNITY_PROCEDURAL_INSTANCING_ENABLED", state);
        }

        //gos 参与渲染的go列表   clips 动画片段  framerate 帧数  speed播放速度
        public void Init(List<GameObject> gos, AnimationClip[] clips, float framerate = 30,
            float speed = 1)
        {
            // Returns before anything is stored, so later calls find no characters.
            if (MECharacterType == ECharacterType.Normal)
            {
                return;
            }

            Clips = clips;
            Framerate = framerate;

            //烘培贴图
            BakeAllAnimation(gos[0]);

            // Only gos[0] was baked, and each object looks up data by its own renderer index.
            // Every object must therefore list its renderers in the same order as the first one.
            for (int i = 0; i < gos.Count; i++)
            {
                var go = gos[i];
                SkinnedMeshRenderer[] skinnedMeshRenderer =
                    go.GetComponentsInChildren<SkinnedMeshRenderer>();

                for (int rendererIndex = 0; rendererIndex < skinnedMeshRenderer.Length; rendererIndex++)
                {
                    var smr = skinnedMeshRenderer[rendererIndex];

                    var bakedDataKey = getBakedDataKey(rendererIndex, 0,
                        skinnedMeshRenderer.Length);
                    KeyframeTextureBaker.BakedData tempBakedData = null;
                    mBakedDatas.TryGetValue(bakedDataKey, out tempBakedData);

                    // Renderers with no baked data or no clips get no drawer and no character.
                    if (tempBakedData == null || tempBakedData.Animations.Count == 0)
                        continue;

                    //把动画数据写到缓存中
                    newBakedAnimationClip(tempBakedData);

                    for (int i1 = 0; i1 < smr.sharedMaterials.Length; i1++)
                    {
                        var material = smr.sharedMaterials[i1];
                        EnabledInstanceKeyword(material, true);

                        InstancedSkinningDrawer drawer = new InstancedSkinningDrawer(material,
                            tempBakedData.NewMesh, tempBakedData.AnimationTextures,
                            i1);
                        // The drawer's index is the dictionary key, and Add throws if the same
                        // index comes back twice.
                        var skinDrawIndex = drawer.GetCurIndex();
                        _Drawers.Add(skinDrawIndex, drawer);

                        // Every character starts on clip 0 at time 0 with the speed given to Init.
                        RenderCharacter character = new RenderCharacter()
                        {
                            Renderer = smr.gameObject,
                            MatIndex = i1,
                            ReceiveShadows = smr.receiveShadows,
                            CastShadows = smr.shadowCastingMode,
                            characterRig = go,
                            CurPlayTime = 0,
                            skinDrawIndex = skinDrawIndex,
                            goIndex = i,
                            Speed = speed,
                            CurPlayAnimationIndex = 0
                        };
                        _Characters.Add(character);
                    }
                }

                //初始化时隐藏原始的动画骨骼
                SetCharacterActive(go, false);
            }
        }

        //改变index相对应的go在gpuskinning中播放速度 外部可以通过_GameObjectList初始化时的顺序获得Index
        public void ChangeSpeed(int index, float speed)
        {
            // Updates every entry of that object, one per renderer material. An index with no
            // match changes nothing.
            for (int i = 0; i < _Characters.Count; i++)
            {
                if (_Characters[i].goIndex == index)
                {
                    _Characters[i].Speed = speed;
                }
            }
        }

        //改变gpuskinning中模型的速度
        public void ChangeAllSpeed(float speed)
        {
            for (int i = 0; i < _Characters.Count; i++)
            {
                _Characters[i].Speed = speed;
            }
        }

        //同步所有模型的动作
        public void ChangeAllCharacterAnimation(int animationIndex)
        {
            // Play time is not reset, so the new clip continues from the current time. An index at
            // or past the clip count makes UpdateAnimation skip the coordinate step for those
            // characters.
            for (int i = 0; i < _Characters.Count; i++)
            {
                _Characters[i].CurPlayAnimationIndex = animationIndex;
            }
        }

        //改变index相对应的go动作播放 外部可以通过_GameObjectList初始化时的顺序获得Index
        public void ChangeAnimation(int index, int animationIndex)
        {
            // Matches by position in Init's list and, like the method above, keeps the current
            // play time.
            for (int i = 0; i < _Characters.Count; i++)
            {
                if (_Characters[i].goIndex == index)
                {
                    _Characters[i].CurPlayAnimationIndex = animationIndex;
                }
            }
        }

        //改变go相对应的动作播放
        public void ChangeAnimation(GameObject go, int animationIndex)
        {
            // Matches by reference to the rig object passed to Init rather than by index.
            for (int i = 0; i < _Characters.Count; i++)
            {
                if (_Characters[i].characterRig == go)
                {
                    _Characters[i]. CurPlayAnimationIndex = animationIndex;
                }
            }
        }

        //获得go通过索引 和外部传进来的go顺序时一样的
        public GameObject GetGameObject(int index)
        {
            // index is the go's place in the list given to Init (goIndex); an index outside the
            // list returns null instead of throwing.
            if (_Characters.Count == 0 || index < 0 || index >= _Characters.Count)
                return null;
            // Several entries share one goIndex, and Find returns the first, whose rig is the
            // object at that position.
            RenderCharacter renderCharacter = _Characters.Find(c => c.goIndex == index);

            if (renderCharacter == null)
                return null;

            return renderCharacter.characterRig;
        }

        //反初始化一定要记得调用  否则删掉了默认的go 游戏才可以运行
        public void UnInit()
        {
            // A rig with several entries is processed once per entry.
            for (int i = 0; i < _Characters.Count; i++)
            {
                var characterRig = _Characters[i].characterRig;
                // Init deactivated the children holding the renderers, so inactive ones are included.
                SkinnedMeshRenderer[] skinnedMeshRenderer =
                    characterRig.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for (int j = 0; j < skinnedMeshRenderer.Length; j++)
                {
                    for (int k = 0; k < skinnedMeshRenderer[j].sharedMaterials.Length; k++)
                    {
                        EnabledInstanceKeyword(skinnedMeshRenderer[j].sharedMaterials[k],
                            false);
                    }
                }
                //显示原始的动画骨骼
                SetCharacterActive(characterRig, true);
            }

            // After clearing, Init can run again, and mBakedDatas is kept until the next bake
            // overwrites it.
            _Characters.Clear();
            _Drawers.Clear();

            mBakedAnimationClips = null;
        }

        private void SetCharacterActive(GameObject characterRig, bool state)
        {
            // Toggles each direct child and the rig's own SkinnedMeshRenderer if it has one. A rig
            // with no children is left unchanged, including its own renderer.
            for (int i = 0; i < characterRig.transform.childCount; i++)
            {
                var render = characterRig.GetComponent<SkinnedMeshRenderer>();
                if (render != null)
                    render.enabled = state;
                characterRig.transform.GetChild(i).gameObject.CustomSetActive(state);
            }
        }

        //在update中调用
        public void UpdateAnimation()
        {
            if (MECharacterType == ECharacterType.Normal) //直接用机器解算
            {
                return;
            }

            Vector3 currentFrameCoordinate = Vector3.zero;
            for (int i = 0; i < _Characters.Count; i++)
            {
                //------------计算图片的坐标------------------
                var character = _Characters[i];
                //当前的播放时间 大于总动画时间 归0
                character.CurPlayTime += Time.deltaTime; //每个character都持有自己的播放时间

                // A clip index at or past the table length skips this block, and that character is
                // drawn with the coordinate still held in the variable.
                if (mBakedAnimationClips != null && character.CurPlayAnimationIndex < mBakedAnimationClips.Length)
                {
                    //保证最后一帧的动作能播放 即上一种情况 当每个角色上的Animation的动作播放时间不一样 一个播2帧 另一个4帧时 会出现一瞬间没有动作的情况
                    if (character.CurPlayTime * character.Speed >=
                        mBakedAnimationClips[character.CurPlayAnimationIndex]
                            .AnimationLength) //在时间轴到最后一刻
                    {
                        // The check uses scaled time, so with length 2 s and speed 2 the reset
                        // happens when CurPlayTime reaches 1 s.
                        character.CurPlayTime = 0;
                    }

                    // With a 2 s looping clip and speed 2, 0.9 s gives normalized 0.45, scaled to
                    // 0.9 below. The reset above keeps this product under 1.
                    float normalizedTime =
                        mBakedAnimationClips[character.CurPlayAnimationIndex]
                            .ComputeNormalizedTime(character.CurPlayTime);

                    currentFrameCoordinate =
                        mBakedAnimationClips[character.CurPlayAnimationIndex].ComputeCoordinate(
                            normalizedTime *
                            character.Speed);
                }
                //------------传递数据Shader------------------

                Matrix4x4 localToWorldMatrixTemp = character.characterRig.transform.localToWorldMatrix;
                InstancedSkinningDrawer drawer;
                // Characters with no drawer under their index are skipped. Draw receives the rig's
                // transform, not the renderer's.
                if (_Drawers.TryGetValue(character.skinDrawIndex, out drawer))
                {
                    drawer.Draw(currentFrameCoordinate, //动画信息
                        localToWorldMatrixTemp,
                        character.CastShadows,
                        character.ReceiveShadows, character.MatIndex, MECharacterType);
                }
            }
        }

        #endregion
    }
}
