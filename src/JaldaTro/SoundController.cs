using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Plays sounds at a point through a temporary AudioSource. An SFXClip with sensorDetection also
    /// leaves a SoundEmitter of its soundRadius there, which SensorHearing hears.
    /// </summary>
    public static class SoundController
    {
        public static void EmmitSound(SFXClip sfxClip, Vector3 position)
        {
            if (sfxClip == null)
                return;

            AudioClip clip = sfxClip.clip;
            if (clip == null && sfxClip.clips.Count > 0)
                clip = sfxClip.clips[Random.Range(0, sfxClip.clips.Count)];

            if (clip != null)
            {
                AudioSource source = CreateSource(clip, position, sfxClip.name);
                source.volume = sfxClip.volume + Random.Range(-sfxClip.volumeVariation, sfxClip.volumeVariation);
                source.pitch = sfxClip.pitch + Random.Range(-sfxClip.pitchVariation, sfxClip.pitchVariation);
                source.panStereo = sfxClip.pan + Random.Range(-sfxClip.panVariation, sfxClip.panVariation);
                source.spatialBlend = 0f;
                if (sfxClip.soundSpace == SFXSpace.GameWorld)
                    source.spatialBlend = sfxClip.spatialBlend + Random.Range(-sfxClip.spatialBlendVariation, sfxClip.spatialBlendVariation);
                source.minDistance = sfxClip.minDistance;
                source.maxDistance = sfxClip.maxDistance;
                source.outputAudioMixerGroup = sfxClip.audioMixerChannel;
                source.loop = sfxClip.loop;
                Play(source, clip);
            }

            if (sfxClip.sensorDetection)
            {
                GameObject emitter = new GameObject("SoundEmitter " + sfxClip.name);
                // On "Ignore Raycast", so the sound's sphere is heard by sensors but not hit by the mouse ray.
                emitter.layer = 2;
                emitter.transform.position = position;
                SphereCollider sphere = emitter.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = sfxClip.soundRadius;
                emitter.AddComponent<SoundEmitter>();
            }
        }

        /// <summary>
        /// Plays a plain clip; mixerGroup names the group the sound belongs to.
        /// </summary>
        public static void EmmitSound(AudioClip clip, Vector3 position, float volume, float minDistance, string mixerGroup)
        {
            if (clip == null)
                return;

            AudioSource source = CreateSource(clip, position, mixerGroup);
            source.volume = volume;
            source.minDistance = minDistance;
            source.spatialBlend = 1f;
            Play(source, clip);
        }

        private static AudioSource CreateSource(AudioClip clip, Vector3 position, string group)
        {
            GameObject sourceObject = new GameObject("SFX " + group + " " + clip.name);
            sourceObject.transform.position = position;
            AudioSource source = sourceObject.AddComponent<AudioSource>();
            source.clip = clip;
            return source;
        }

        private static void Play(AudioSource source, AudioClip clip)
        {
            source.Play();
            // Looping sounds stay until their object is removed.
            if (!source.loop)
                Object.Destroy(source.gameObject, clip.length);
        }
    }
}
