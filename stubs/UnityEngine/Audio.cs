// Stand-in for UnityEngine and UnityEngine.Audio: AudioSource, AudioClip, AudioMixerGroup. Nothing is heard; a source
// records what it plays (host side: Played) and counts its clip's time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Stores only the name and the length in seconds; no sample data, channel count or
        /// frequency is kept, while Unity's clip holds them.
        /// </summary>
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
        public float time;

        public bool isPlaying { get; private set; }

        /// Host side: every clip started on this source, in order.
        public List<AudioClip> Played = new List<AudioClip>();

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            Played.Add(clip);
            isPlaying = true;
            time = 0f;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            time += Time.unscaledDeltaTime * pitch;
            if (clip == null || time >= clip.length)
            {
                if (loop && clip != null && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
