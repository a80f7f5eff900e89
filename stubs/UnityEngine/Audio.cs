// Stand-in for UnityEngine and UnityEngine.Audio: AudioSource, AudioClip, AudioMixer, AudioMixerGroup. Nothing is heard;
// a source records what it plays (host side: Played, and the static PlayedAtPoint) and counts its clip's time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float panStereo;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioMixerGroup outputAudioMixerGroup;
        public float time;
        bool paused;
        float delay;

        public bool isPlaying { get; private set; }

        /// Host side: every clip started on this source (Play and PlayOneShot), in order.
        public List<AudioClip> Played = new List<AudioClip>();

        /// Host side: every clip given to PlayClipAtPoint, with its position.
        public static List<(AudioClip clip, Vector3 position)> PlayedAtPoint = new List<(AudioClip, Vector3)>();

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            Played.Add(clip);
            isPlaying = true;
            paused = false;
            time = 0f;
            delay = 0f;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            this.delay = delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                Played.Add(clip);
            }
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
            time = 0f;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = paused;
            paused = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            PlayedAtPoint.Add((clip, position));
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime * pitch;
            if (delay > 0f)
            {
                delay -= dt;
                return;
            }
            time += dt;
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
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// Host side: the mixer's groups, searched by FindMatchingGroups.
        public List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.FindAll(g => g.name.Contains(subPath)).ToArray();
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
