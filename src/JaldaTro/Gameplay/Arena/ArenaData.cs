/*
 * Scriptable asset listing rounds in play order; ArenaController reads entry round - 1. Each round
 * names a rule and holds an action list stored by reference, so differing IArenaAction types
 * survive serialization.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro.Gameplay.Arena
{
    [CreateAssetMenu(fileName = "ArenaData", menuName = "JaldaTro/ArenaData", order = 6)]
    public class ArenaData : SerializedScriptableObject
    {
        public List<ArenaRoundData> rounds = new List<ArenaRoundData>();

    }

    [System.Serializable]
    public class ArenaRoundData
    {
        private string Property { get; set; }

        public string name = "Round ?";
        public ArenaRoundType roundRule;
        [SerializeReference]
        public List<IArenaAction> arenaActions = new List<IArenaAction>();
    }
}
