// Stand-in for Sirenix Odin Inspector: the serialized base classes src derives from (plain Unity classes here).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }

    public abstract class SerializedScriptableObject : ScriptableObject { }
}
