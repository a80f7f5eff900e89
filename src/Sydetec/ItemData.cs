using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// Saved state of one world item, keyed by id in DataManager; isLoaded tells whether the item
    /// currently exists in its scene.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        public int id;
        public bool isLoaded;
        public string scene;
        public string name;
        public int quantity;
        public Vector3 position;
        public Quaternion rotation;
    }
}
