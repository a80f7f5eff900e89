// Stand-in for UnityEngine: renderers, meshes, materials, textures, sprites and gizmos as plain data (nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// Rendering types as plain fields, with methods that only copy arrays, create bare objects or
    /// do nothing.
    /// </summary>
    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        // No per-renderer copies: material and sharedMaterial are both the first slot.
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set
            {
                if (sharedMaterials.Length == 0)
                {
                    sharedMaterials = new Material[1];
                }
                sharedMaterials[0] = value;
            }
        }

        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];

        /// Copies the shared mesh's data into mesh (the pose is not applied).
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh == null || mesh == sharedMesh)
            {
                return;
            }
            mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
            mesh.triangles = (int[])sharedMesh.triangles.Clone();
        }
    }

    public class MeshFilter : Component
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public class Shader : Object
    {
        /// Any name is found.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader argument is ignored, unlike Unity, where the new material uses it.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored, unlike Unity, whose texture takes that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored here, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { name = texture != null ? texture.name : "" };
    }

    /// Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
