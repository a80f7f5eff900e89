using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    /// <summary>
    /// The stock the arena store gets at an intermission.
    /// </summary>
    [CreateAssetMenu(fileName = "ArenaStoreConfig", menuName = "JaldaTro/ArenaStoreConfig", order = 7)]
    public class ArenaStoreConfig : ScriptableObject
    {
        public List<ItemBase> items = new List<ItemBase>();
    }
}
