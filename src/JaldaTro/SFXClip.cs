/*
 * An asset-menu ScriptableObject that holds the settings for one sound effect. The sound can be a
 * single clip, a list of clips, or timed steps that point at other SFXClip assets. The other
 * settings are looping, volume, pitch, pan and spatial blend with random variation amounts,
 * trimming, fades, the sound space, a mixer group, distance limits and a sensor radius. It stores
 * settings only and has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    [CreateAssetMenu(menuName = "JaldaTro/SFX/Clip", fileName = "SFXClip", order = 1)]
    public class SFXClip : ScriptableObject
    {     
        [Space]   
        public SFXClipType sfxType;
        public AudioClip clip;
        public List<AudioClip> clips;
        public List<SFXClipStep> clipSteps;
        public bool loop;

        /// <summary>
        /// Range attributes only limit the inspector sliders; values set from code are not clamped.
        /// </summary>
        [Range(0, 1)]
        public float volume = 1;
        [Range(0f, 0.2f)]
        public float volumeVariation = 0.05f;

        [Range(0, 2)]
        public float pitch = 1;
        [Range(0f, 0.2f)]
        public float pitchVariation = 0.05f;

        public bool trim;        
        public float trimStartDuration;        
        public float trimEndDuration;
        
        public bool fadeIn;
        public bool fadeOut;
        public float fadeInDuration = 1;
        public float fadeOutDuration = 1;
        
        public SFXSpace soundSpace = SFXSpace.GameWorld;
        [Range(-1, 1)]
        public float pan;
        [Range(0f, 0.2f)]
        public float panVariation = 0.05f;

        [Range(0, 1)]
        public float spatialBlend;
        [Range(0f, 0.2f)]
        public float spatialBlendVariation = 0.05f;

        public AudioMixerGroup audioMixerChannel;

        public bool removeOnSceneChange;

        public float minDistance = 3;
        public float maxDistance = 100;

        public bool sensorDetection = true;

        [Range(0,100)]
        public float soundRadius = 2;

        
        
    }
    /// <summary>
    /// One entry of a sequence: another SFXClip and the time at which it starts, so sequences can
    /// nest.
    /// </summary>
    [System.Serializable]
    public class SFXClipStep
    {        
        public SFXClip clip;
        public float startTime;
    }
}
