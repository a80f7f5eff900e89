// Stand-in for the Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): plain data; nothing is rendered.
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : ScriptableObject
    {
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
