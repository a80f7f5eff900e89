/*
 * Keeps its GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

namespace Sydetec
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        [HideInInspector()]
        public static GameObject instance;

        private void Awake()
        {
            DontDestroyOnLoad( this.gameObject );
        }
    }
}
