using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Base of the character behaviours (BehaviorZombie, BehaviorCharacter).
    /// </summary>
    public class BehaviorBase : MonoBehaviour
    {
    }
}
