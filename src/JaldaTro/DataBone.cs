using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Saved world pose of one bone, matched by name.
    /// </summary>
    [System.Serializable]
    public class DataBone
    {
        public string name;
        public Vector3 position;
        public Quaternion rotation;

        public DataBone(string name, Vector3 position, Quaternion rotation)
        {
            this.name = name;
            this.position = position;
            this.rotation = rotation;
        }
    }
}
