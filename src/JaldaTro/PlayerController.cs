/*
 * Declares a PlayerController component with no fields or behaviour.
 */
using UnityEngine;
using Sirenix.OdinInspector;

    namespace JaldaTro
    {
        public class PlayerController : MonoBehaviour
        {
            
        }
    
    }
