/*
 * Detaches its object to the scene root on Start, keeping its world transform.
 */
using UnityEngine;

namespace JaldaTro
{
    public class MoveToRoot : MonoBehaviour
    {
        void Start()
        {
            this.transform.SetParent(null, true);
        }
    
    }
}
