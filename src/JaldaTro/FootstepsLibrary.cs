/*
 * Maps the two keys Dirt and Concrete to clip lists. GetSounds returns the stored list itself for
 * a known key and a new empty list otherwise. GetRandomSound picks one clip uniformly and returns
 * null for any other key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "footsteps", menuName = "JaldaTro/Footsteps Library", order = 2)]
    public class FootstepsLibrary : ScriptableObject
    {
        public List<AudioClip> dirtSounds = new List<AudioClip>();
        public List<AudioClip> concreteSounds = new List<AudioClip>();

        public List<AudioClip> GetSounds(string key)
        {
            if (key == "Dirt")
                return dirtSounds;
            if (key == "Concrete")
                return concreteSounds;
            return new List<AudioClip>();
        }

        public AudioClip GetRandomSound(string key)
        {
            // The chosen list must not be empty, or indexing at 0 fails.
            if(key == "Dirt")
                return dirtSounds[Random.Range(0, dirtSounds.Count)];
            if (key == "Concrete")
                return concreteSounds[Random.Range(0, concreteSounds.Count)];
            return null;
        }
    }
}
