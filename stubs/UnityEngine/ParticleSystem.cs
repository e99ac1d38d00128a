// Stand-in for UnityEngine.ParticleSystem: no particles, only the playing state, which ends by itself after duration seconds.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        public float startSize = 1f;
        public Color startColor = Color.white;

        private float playedTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playedTime = 0;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            playedTime += Time.deltaTime;
            // Playback always stops once duration has passed, because this stub has no looping; a
            // Unity system loops by default and keeps playing.
            if (playedTime >= duration)
            {
                Stop();
            }
        }
    }
}
