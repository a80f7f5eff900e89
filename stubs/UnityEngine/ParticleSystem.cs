// Stand-in for UnityEngine: ParticleSystem as plain data (no particles are simulated; Emit counts them).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
            public float constant { get => constantMax; set => constantMax = value; }

            public MinMaxCurve(float constant) { constantMin = 0f; constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [System.Serializable]
        public class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public bool playOnAwake = true;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
        }

        /// Unity's MainModule is a view on the system: a copy of it still sets the system's values.
        public struct MainModule
        {
            internal Settings s;
            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
        }

        public Settings settings = new Settings();
        public MainModule main => new MainModule { s = settings };
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;
        public int particleCount { get; private set; }

        private void Awake()
        {
            if (settings.playOnAwake)
            {
                Play();
            }
        }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            isPlaying = isPaused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                particleCount = 0;
            }
        }

        public void Pause(bool withChildren = true)
        {
            isPaused = isPlaying;
            isPlaying = false;
        }

        public void Clear(bool withChildren = true) { particleCount = 0; }

        public void Emit(int count) { particleCount += count; }
    }
}
