/*
 * A persistent scene singleton. The instance property finds and caches the active JaldaTro on
 * first use, and logs and returns null if there is none. Awake destroys duplicates and keeps the
 * surviving object across scene loads.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class JaldaTro : MonoBehaviour
    {
        public static JaldaTro instance
        {
            get
            {
                if (!JaldaTro.jaldaTro)
                {
                    JaldaTro.jaldaTro = FindObjectOfType(typeof(JaldaTro)) as JaldaTro;
                    if (!JaldaTro.jaldaTro)
                    {
                        Debug.LogError("There need to one active JaldaTro script on the scene.");
                        return null;
                    }
                    
                }

                return JaldaTro.jaldaTro;
            }
        }
        private static JaldaTro jaldaTro;

        void Awake ()
        {
            // The getter caches the first object found, so any later copy destroys its whole
            // GameObject.
            if (instance != null && instance !=this)            
                Destroy (this.gameObject);
            
            DontDestroyOnLoad (this.gameObject);
        }
    }
}
