// Stand-in for the Unity engine: placeholder until the engine core lands.
namespace UnityEngine { }
