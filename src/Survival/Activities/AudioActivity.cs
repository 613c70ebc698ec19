/*
 * Base for activities that play tool sounds. A subclass calls UpdateAudioData with a tool uid to
 * fetch that arm's clip lists from ArmsData. The PlayRandom methods then pick one clip name
 * uniformly and play it through AudioPlayer. Before the first update, or when a list is null or
 * empty, nothing plays.
 */
using Survival.Models;
using UnityEngine;

namespace Survival.Activities
{
    /// <summary>
    /// Действие со звуками инструмента.
    /// </summary>
    public abstract class AudioActivity
    {
        private readonly ArmsData _armsData;
        private readonly Other.AudioPlayer _audioPlayer;
        private ArmsData.Arm _arm;

        protected AudioActivity(ArmsData armsData, Other.AudioPlayer audioPlayer)
        {
            _armsData = armsData;
            _audioPlayer = audioPlayer;
        }

        protected void UpdateAudioData(string uid)
        {
            _arm = _armsData.Get(uid);
        }

        protected void PlayRandomInAudio()
        {
            PlayRandom(_arm?.InAudio);
        }

        protected void PlayRandomOutAudio()
        {
            PlayRandom(_arm?.OutAudio);
        }

        protected void PlayRandomActionAudio()
        {
            PlayRandom(_arm?.ActionAudio);
        }

        private void PlayRandom(string[] clips)
        {
            if (clips == null || clips.Length == 0) return;
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
            // Length - 1.
            _audioPlayer.Play(clips[Random.Range(0, clips.Length)]);
        }
    }
}
