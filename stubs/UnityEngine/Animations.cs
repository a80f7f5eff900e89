// Stand-in for UnityEngine.Animations: the namespace that src imports (no member of it is called).
namespace UnityEngine.Animations { }
