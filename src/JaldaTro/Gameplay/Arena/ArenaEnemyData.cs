/*
 * Pairs a random character template with its score cost for wave budgets.
 */
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    [System.Serializable]
    public class ArenaEnemyData
    {
        public CharacterRandom template;
        public int score = 50;

    }
}
