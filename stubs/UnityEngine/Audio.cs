/* Stands in for Unity's AudioSource and AudioClip. The sound itself is the device's: a source
   keeps what it plays, its volume and loop, and whether it is playing. */
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void UnPause()
        {
            playing = clip != null;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /* A one-shot plays beside the source's clip and does not change isPlaying. */
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
