/*
 * Keeps only one UI root alive. The first UiController to start records its GameObject in the
 * static field, and any later one destroys its own GameObject.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class UiController : MonoBehaviour
    {
        [HideInInspector] public static GameObject instance;

        void Start()
        {
            if (instance == null)
            {
                instance = gameObject;
            }
            else
            {
                if (instance != this)
                {
                    Debug.Log("UI already loaded, destroying " + gameObject.name);
                    Destroy(gameObject);
                }
            }
        }
    }
}
