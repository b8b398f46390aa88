/*
 * Plays background music and sound effects. LevelAudioConfig maps each effect type to candidate
 * clip names per level; each request picks one name at random and loads it asynchronously through
 * GameResourcesManager. Music uses one lazily created looping AudioSource. Effects use a pool of
 * sources that grows when all of them are playing. Every source sits under a root kept across
 * scene loads. SysEnter must run before playback, since it fetches the resource manager and
 * selects level 1.
 */
using CyviRio;
using System.Collections.Generic;
using UnityEngine;

namespace BumperCar
{
    public class LevelAudioConfig
    {
        public LevelAudioData[] data;

        public LevelAudioConfig()
        {
            // One entry per level, indexed by level number minus one; ChangeLevel(1) selects this
            // single entry at index 0.
            data = new LevelAudioData[]
            {
                new LevelAudioData
                {//Level_1
                    config=new Dictionary<E_AudioEffect, string[]>
                    {
                        { E_AudioEffect.Bgm,new string[]{ "BGM_01" }},
                        { E_AudioEffect.BtnClick,new string[]{ "ClickButton"}},
                        { E_AudioEffect.LeftFoot,new string[]{ "Donut_Lfoot"}},
                        { E_AudioEffect.RightFoot,new string[]{ "Donut_Rfoot"}},
                        { E_AudioEffect.Attack,new string[]{ "Hi_01","Hi_03","Hi_07","Hi_12","Hi_15"}},
                    }
                }
            };
        }
    }

    public class LevelAudioData
    {
        /// <summary>
        /// Lookups use the indexer, so every effect that is played needs an entry in this map.
        /// </summary>
        public Dictionary<E_AudioEffect, string[]> config;
    }

    /// <summary>
    /// 音频负责系统
    /// </summary>
    public class AudioManager : CGameSystem
    {
        //高频的机关音效等管理
        const string commonAudioPath = "GameSounds/";

        //根据当前关卡索引
        List<AudioSource> audioPlayers;
        LevelAudioConfig audioConfig;
        GameResourcesManager resMgr;
        AudioSource mBgmPlayer;

        AudioSource BgmPlayer
        {
            get
            {
                // Created on first access and parented under audioRoot, so SysInitial must have
                // run first.
                if (mBgmPlayer == null)
                {
                    var goBgmPlayer = new GameObject();
                    mBgmPlayer = goBgmPlayer.AddComponent<AudioSource>();
                    goBgmPlayer.transform.SetParent(audioRoot.transform);
                }
                return mBgmPlayer;
            }
        }

        Transform audioRoot;

        //关卡索引从0开始
        int curLevelIndex = 0;

        public override void SysInitial()
        {
            base.SysInitial();
            audioPlayers = new List<AudioSource>();
            audioConfig = new LevelAudioConfig();
            audioRoot = new GameObject("Game Audio").transform;
            // DontDestroyOnLoad keeps the root and its sources alive across scene changes;
            // SysFinalize destroys it explicitly.
            GameObject.DontDestroyOnLoad(audioRoot);
        }

        public override bool SysEnter()
        {
            resMgr = GameManager.GetGameSystem<GameResourcesManager>();
            ChangeLevel(1);
            return base.SysEnter();
        }

        //根据当前关卡更新当前播放音频配置
        public void ChangeLevel(int level)
        {
            // Level numbers start at 1, so level 1 maps to index 0.
            curLevelIndex = level - 1;
        }

        public void PlayBgm(float volume = 1)
        {
            var audioList = audioConfig.data[curLevelIndex].config[E_AudioEffect.Bgm];
            //随机在配置中找一个平均概率播放声音
            var index = Random.Range(0, audioList.Length);

            var audio = audioList[index];
            // The music name is loaded without the commonAudioPath prefix that effects use.
            resMgr.LoadResAsync(EGameResType.E_Audio, audio, (gameRes) =>
            {
                BgmPlayer.clip = gameRes.Res as AudioClip;
                BgmPlayer.loop = true;
                // The volume argument is captured by the callback and applied only when loading
                // completes.
                BgmPlayer.volume = volume;
                BgmPlayer.Play();
            });
        }

        public void StopBgm()
        {
            //Stop
            BgmPlayer.Stop();
        }

        public void PlayEffect(E_AudioEffect e_AudioEffect, float volume = 1)
        {
            var audioList = audioConfig.data[curLevelIndex].config[e_AudioEffect];
            //随机在配置中找一个平均概率播放声音
            var index = Random.Range(0, audioList.Length);

            // Effects load from the GameSounds/ folder, for example GameSounds/Hi_03.
            var audio = commonAudioPath + audioList[index];

            resMgr.LoadResAsync(EGameResType.E_Audio, audio, (gameRes) =>
            {
                // A failed or empty load is dropped without playing anything.
                if (gameRes == null || gameRes.Res == null)
                {
                    return;
                }
                // A free source is chosen when the clip arrives, not when the request is made.
                AudioSource player = GetFreeAudio();
                player.loop = false;
                player.clip = gameRes.Res as AudioClip;
                player.volume = volume;
                player.Play();
                // The loaded resource is handed back to the resource manager once the clip is
                // assigned and playback has started.
                GameManager.GetGameSystem<GameResourcesManager>().Release(gameRes);
            });
        }

        public void StopAllAudio()
        {
            int length = audioPlayers.Count;
            for (int i = 0; i < length; i++)
            {
                audioPlayers[i].Stop();
            }
        }

        /// <summary>
        /// Scans for a source that is not playing. If all are busy, it creates a new one and adds
        /// it. The pool therefore grows to the peak number of overlapping effects and is not
        /// trimmed.
        /// </summary>
        AudioSource GetFreeAudio()
        {
            int len = audioPlayers.Count;
            for (int i = 0; i < len; i++)
            {
                if (!audioPlayers[i].isPlaying)
                {
                    return audioPlayers[i];
                }
            }
            var go = new GameObject();
            AudioSource newAudio = go.AddComponent<AudioSource>();
            go.transform.SetParent(audioRoot.transform);
            audioPlayers.Add(newAudio);
            // playOnAwake is off, so a new source waits for the caller's Play.
            newAudio.playOnAwake = false;
            return newAudio;
        }

        public override void SysLeave()
        {
            base.SysLeave();
        }

        public override void SysFinalize()
        {
            // Destroying the root destroys every pooled source and the music source parented under
            // it; the list is cleared so it holds no destroyed sources.
            Object.Destroy(audioRoot.gameObject);
            audioPlayers.Clear();
        }
    }
}
