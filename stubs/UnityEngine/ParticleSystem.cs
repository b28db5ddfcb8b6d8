/* Stands in for Unity's ParticleSystem: nothing is emitted here; it keeps whether it plays. */
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public float duration { get; set; } = 5f;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren)
            {
                foreach (Transform child in transform)
                {
                    ParticleSystem ps = child.gameObjectField.FindComponent(typeof(ParticleSystem)) as ParticleSystem;
                    ps?.Play(true);
                }
            }
        }

        public void Stop()
        {
            playing = false;
            foreach (Transform child in transform)
            {
                ParticleSystem ps = child.gameObjectField.FindComponent(typeof(ParticleSystem)) as ParticleSystem;
                ps?.Stop();
            }
        }
    }
}
