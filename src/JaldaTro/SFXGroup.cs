using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    /// <summary>
    /// Sound per physics material name, e.g. the hit sound of a weapon on wood or metal.
    /// </summary>
    [CreateAssetMenu(menuName = "JaldaTro/SFX/Group", fileName = "SFXGroup", order = 2)]
    public class SFXGroup : SerializedScriptableObject
    {
        public Dictionary<string, SFXClip> clips = new Dictionary<string, SFXClip>();

        public void Play(PhysicMaterial material, Vector3 position)
        {
            string name = material.name.Replace(" (Instance)", "");
            if (clips.TryGetValue(name, out SFXClip clip))
            {
                SoundController.EmmitSound(clip, position);
            }
        }
    }
}
