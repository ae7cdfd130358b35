// Stand-in for GameFramework's sound module: sounds loaded and played into named groups; with no audio device, what plays is kept in a list and logged.
using System.Collections.Generic;
using GameFramework;
using GameFramework.Sound;
using UnityEngine;

namespace GameFramework.Sound
{
    public sealed class PlaySoundParams
    {
        /// <summary>
        /// This stub keeps only Loop; GameFramework's params also carry priority, volume, pitch,
        /// fade-in and other settings, and Create takes them from its reference pool.
        /// </summary>
        public bool Loop { get; set; }

        public static PlaySoundParams Create()
        {
            return new PlaySoundParams();
        }
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A sound plays from the resource component's next Update until it is stopped; one that does
    /// not loop ends in this component's next Update, as the blank clips here have no length.
    /// </summary>
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private sealed class PlayingSound
        {
            public int SerialId;
            public string AssetName;
            public bool Loop;
        }

        [SerializeField]
        private string[] m_SoundGroupNames = new string[] { "Music", "Sound" };

        private readonly HashSet<int> m_SoundsBeingLoaded = new HashSet<int>();
        private readonly List<PlayingSound> m_PlayingSounds = new List<PlayingSound>();
        private int m_Serial;

        /// <summary>
        /// This stub ignores priority and userData; GameFramework uses the priority when choosing a
        /// sound agent and passes userData on to its events.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, int priority, PlaySoundParams playSoundParams, object userData)
        {
            if (string.IsNullOrEmpty(soundAssetName))
            {
                throw new GameFrameworkException("Sound asset name is invalid.");
            }
            int serialId = ++m_Serial;
            if (System.Array.IndexOf(m_SoundGroupNames ?? new string[0], soundGroupName) < 0)
            {
                // A missing group only logs a warning in this stub; GameFramework also fires a
                // PlaySoundFailure event.
                Log.Warning("Play sound '{0}' failure, sound group '{1}' is not exist.", soundAssetName, soundGroupName);
                return serialId;
            }
            PlaySoundParams soundParams = playSoundParams ?? PlaySoundParams.Create();
            m_SoundsBeingLoaded.Add(serialId);
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(soundAssetName, asset =>
            {
                if (!m_SoundsBeingLoaded.Remove(serialId))
                {
                    return;
                }
                AudioClip audioClip = asset as AudioClip;
                if (audioClip == null)
                {
                    Log.Warning("Play sound '{0}' failure, the asset is not an audio clip.", soundAssetName);
                    return;
                }
                PlayingSound sound = new PlayingSound();
                sound.SerialId = serialId;
                sound.AssetName = soundAssetName;
                sound.Loop = soundParams.Loop;
                m_PlayingSounds.Add(sound);
                Log.Info("[Sound] play {0} '{1}' in group '{2}'{3}", serialId.ToString(), soundAssetName, soundGroupName, sound.Loop ? " (loop)" : string.Empty);
            }, errorMessage =>
            {
                m_SoundsBeingLoaded.Remove(serialId);
                Log.Warning("Play sound '{0}' failure, error message '{1}'.", soundAssetName, errorMessage);
            });
            return serialId;
        }

        public bool StopSound(int serialId)
        {
            if (m_SoundsBeingLoaded.Remove(serialId))
            {
                return true;
            }
            PlayingSound sound = m_PlayingSounds.Find(s => s.SerialId == serialId);
            if (sound == null)
            {
                return false;
            }
            Stop(sound);
            return true;
        }

        public void StopAllLoadingSounds()
        {
            m_SoundsBeingLoaded.Clear();
        }

        public void StopAllLoadedSounds()
        {
            foreach (PlayingSound sound in m_PlayingSounds.ToArray())
            {
                Stop(sound);
            }
        }

        private void Update()
        {
            m_PlayingSounds.RemoveAll(s => !s.Loop);
        }

        private void Stop(PlayingSound sound)
        {
            m_PlayingSounds.Remove(sound);
            Log.Info("[Sound] stop {0} '{1}'", sound.SerialId.ToString(), sound.AssetName);
        }
    }
}
