/*
 * Keeps a single GlobalManager across scene loads. The instance getter lazily finds one in the
 * scene with FindObjectOfType and caches it; it logs an error and returns null when none exists.
 * Awake destroys the GameObject of any second copy and marks its own GameObject DontDestroyOnLoad.
 */
using JaldaTro.MaxRaider;
using UnityEngine;

namespace JaldaTro
{
    public class GlobalManager : MonoBehaviour
    {
        #region Singleton

        private static GlobalManager globalManager;

        public static GlobalManager instance
        {
            get
            {
                if (!globalManager)
                {
                    globalManager = FindObjectOfType (typeof (GlobalManager)) as GlobalManager;
 
                    if (!globalManager)
                    {
                        Debug.LogError ("There need to one active GlobalManager script on the scene.");
                
                        return null;
                    }
                }
 
                return globalManager;
            }
        }

        #endregion

        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }
    }
}
