using GameFramework.Sound;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// No music or sound table exists: an id is its asset's file name.
    /// </summary>
    public static class SoundExtension
    {
        private static int? s_MusicSerialId = null;

        /// <summary>
        /// Loops the music in group "Music", in place of any music playing.
        /// </summary>
        public static void PlayMusic(this SoundComponent soundComponent, int musicId)
        {
            if (s_MusicSerialId.HasValue)
            {
                soundComponent.StopSound(s_MusicSerialId.Value);
                s_MusicSerialId = null;
            }

            PlaySoundParams playSoundParams = PlaySoundParams.Create();
            playSoundParams.Loop = true;
            s_MusicSerialId = soundComponent.PlaySound(AssetUtility.GetMusicAsset(musicId.ToString()), "Music", Constant.AssetPriority.MusicAsset, playSoundParams, null);
        }

        /// <summary>
        /// Plays the sound once in group "Sound".
        /// </summary>
        public static void PlaySound(this SoundComponent soundComponent, int soundId)
        {
            PlaySoundParams playSoundParams = PlaySoundParams.Create();
            playSoundParams.Loop = false;
            soundComponent.PlaySound(AssetUtility.GetSoundAsset(soundId.ToString()), "Sound", Constant.AssetPriority.SoundAsset, playSoundParams, null);
        }
    }
}
