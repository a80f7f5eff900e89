// Stand-in for UnityEngine.Animations: src imports the namespace and calls none of it; a namespace needs a type to
// be seen from another assembly.
namespace UnityEngine.Animations
{
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
