/*
 * Asset holding a body mesh, its selectable materials and the rig name SkinRigger compares against
 * when choosing a skin rig.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "ModelData", menuName = "JaldaTro/ModelData", order = 6)]
    public class ModelData : SerializedScriptableObject
    {
        public ModelType modelType;
        public Mesh mesh;
        public List<Material> materials;
        public string skinRig = "Rig 1";
    }
}
