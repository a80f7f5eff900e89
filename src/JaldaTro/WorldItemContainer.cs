/*
 * Pairs an ItemContainer with its MeshRenderer, and detaches the object to the scene root on
 * Start.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class WorldItemContainer : MonoBehaviour
    {        
        public ItemContainer itemContainer;
        public MeshRenderer meshRenderer;
        void Start ()
        {
            transform.parent = null;
        }
    }
    
}
