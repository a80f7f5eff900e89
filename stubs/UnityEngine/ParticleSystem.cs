// Stand-in for UnityEngine: ParticleSystem as plain data (no particles are simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant) { constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [System.Serializable]
        public class Settings
        {
            public float duration = 5f;
            public MinMaxCurve startLifetime = 5f;
        }

        /// Unity's MainModule is a view on the system's settings.
        public struct MainModule
        {
            internal Settings s;
            public float duration => s.duration;
            public MinMaxCurve startLifetime => s.startLifetime;
        }

        public Settings settings = new Settings();
        public MainModule main => new MainModule { s = settings };

        /// <summary>
        /// Play, Stop and Clear do nothing here, while Unity's start, stop and clear emission.
        /// </summary>
        public void Play(bool withChildren = true) { }

        public void Stop(bool withChildren = true) { }

        public void Clear(bool withChildren = true) { }
    }
}
