/*
 * Plays the game's music and sounds, and is kept across scene loads. One looping source plays the
 * background music; each sound name gets its own source on first use, so a sound can be stopped by
 * name. Clips are loaded from Resources/Sound by name. The music volume applies to the music source
 * and the sound volume to every sound source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class AudioManger : MonoSingletonBase<AudioManger>
    {
        public enum SoundName
        {
            G_Attack1,
            G_Attack2,
            G_Attack3,
            G_Attack3_Exert,
            G_BeHurt_Boy,
            G_BeHurt_Girl,
            G_CountDown,
            G_EnterSpace,
            G_GetCoin,
            G_GetGold,
            G_GetHightScore,
            G_GetScore,
            G_HightJump,
            G_Jump,
            G_MoneyLash,
            G_Roll,
            G_SecondJump,
            G_SecondJump_Exert,
            G_ShiXiang,
            G_ShieldBreak,
            Mons_BJX_Act,
            Mons_BJX_Die,
            Mons_Boss_BeHurt,
            Mons_Boss_Come,
            Mons_Boss_Die,
            Mons_CacTi_Die,
            Mons_Slime_Die,
            Role_Dub_Bianshen,
            Role_Dub_Changecoin,
            Role_Dub_Citie,
            Role_Dub_Die,
            Role_Dub_Hole,
            Role_Dub_Laud1,
            Role_Dub_Laud2,
            Role_Dub_Laud3,
            Role_Dub_Laud4,
            Role_Dub_Renwu,
            UI_GetReward,
            UI_Lose,
            UI_PassLast,
            UI_Win,

            // The button sounds, numbered as UISoundType 常规, 关闭 and 挑战.
            UI_Click = 101,
            UI_Close = 102,
            UI_Challenge = 103,
        }

        public enum MusicName
        {
            BG_UI,
            BG_Game,
            BG_Battle_BIG,
            BG_Game_Boss,
        }

        private const string ClipPath = "Sound/";

        private AudioSource musicSource;
        private Dictionary<string, AudioSource> soundSources = new Dictionary<string, AudioSource>();
        private float musicVolume = 1f;
        private float soundVolume = 1f;

        void Awake()
        {
            Init();
            DontDestroyOnLoad(gameObject);
        }

        public override void Init()
        {
            if (musicSource == null)
            {
                musicSource = gameObject.AddComponent<AudioSource>();
                musicSource.loop = true;
                musicSource.volume = musicVolume;
            }
        }

        public float MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                musicSource.volume = value;
            }
        }

        public float SoundVolume
        {
            get { return soundVolume; }
            set
            {
                soundVolume = value;
                foreach (AudioSource source in soundSources.Values)
                {
                    source.volume = value;
                }
            }
        }

        /// <summary>
        /// Plays the named music in a loop. The same music already playing goes on, as when the
        /// Loading scene starts BG_UI and the UI scene asks for it again.
        /// </summary>
        public void PlayMusic(MusicName name)
        {
            if (musicSource.isPlaying && musicSource.clip != null && musicSource.clip.name == name.ToString())
            {
                return;
            }
            musicSource.clip = Resources.Load<AudioClip>(ClipPath + name);
            musicSource.Play();
        }

        public void StopMusic()
        {
            musicSource.Stop();
        }

        public void PauseMusic()
        {
            musicSource.Pause();
        }

        public void UnpauseMusic()
        {
            musicSource.UnPause();
        }

        public void PlaySound(SoundName name)
        {
            PlaySoundByName(name.ToString());
        }

        public void StopSound(SoundName name)
        {
            StopSoundByName(name.ToString());
        }

        /// <summary>
        /// Plays the sound from its start; if it was still playing, it starts over.
        /// </summary>
        public void PlaySoundByName(string name)
        {
            GetSoundSource(name).Play();
        }

        public void StopSoundByName(string name)
        {
            AudioSource source;
            if (soundSources.TryGetValue(name, out source))
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Plays the sound once more without cutting off the same sound already playing, so two
        /// quick level-ups give two sounds.
        /// </summary>
        public void PlaySoundWithOut(string name)
        {
            AudioSource source = GetSoundSource(name);
            source.PlayOneShot(source.clip);
        }

        public void StopAll()
        {
            musicSource.Stop();
            foreach (AudioSource source in soundSources.Values)
            {
                source.Stop();
            }
        }

        private AudioSource GetSoundSource(string name)
        {
            AudioSource source;
            if (!soundSources.TryGetValue(name, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.clip = Resources.Load<AudioClip>(ClipPath + name);
                source.volume = soundVolume;
                soundSources.Add(name, source);
            }
            return source;
        }
    }
}
