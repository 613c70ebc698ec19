/*
 * Loads the clip Audio/name from Resources and plays it once through _source; PlayOneShot lets
 * overlapping calls play together.
 */
using UnityEngine;

namespace Other
{
    public class AudioPlayer : MonoBehaviour
    {
        [SerializeField] private AudioSource _source;

        public void Play(string clip)
        {
            _source.PlayOneShot(Resources.Load<AudioClip>("Audio/" + clip));
        }
    }
}
