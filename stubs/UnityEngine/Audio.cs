// Stand-in for UnityEngine and UnityEngine.Audio: AudioSource, AudioClip, AudioMixerGroup as plain data; nothing is heard.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public float panStereo;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioMixerGroup outputAudioMixerGroup;

        public void Play() { }

        public void Stop() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
