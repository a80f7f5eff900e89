/*
 * At Start, calls Initialize on each listed Faction, filling the runtime relation lists that
 * Faction.IsEnemy reads.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace JaldaTro
{
    public class FactionsManager : SerializedMonoBehaviour
    {
        public List<Faction> factions = new List<Faction>();

        private void Start()
        {
            foreach (Faction faction in factions)
            {
                faction.Initialize();
            }
        }
    }
}
