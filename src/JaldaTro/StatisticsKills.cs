/*
 * Counts player kills from death events, splitting them into EnemiesKilled and InocentsKilled by
 * whether the player's faction treats the victim's faction as an enemy. Each victim's unique_name
 * is counted once.
 */
using System.Collections.Generic;
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    public class StatisticsKills : MonoBehaviour
    {
        public List<string> charactersKilled = new List<string>();

        private void OnEnable()
        {
            DamageEvents.OnDeath += OnDeath;
        }

        private void OnDisable()
        {
            DamageEvents.OnDeath -= OnDeath;
        }

        void OnDeath(DamageController damaged, CharacterController killedBy)
        {
            // Deaths without a known killer, or without a damaged controller, are not counted.
            if (killedBy == null || damaged == null)
            {
                return;
            }

            if (killedBy.unique_name == "player-character_")
            {
                // A repeat death event for a name already in charactersKilled returns early; this
                // class never removes names, so a unique_name counts once for the object's
                // lifetime.
                for (int i = 0; i < charactersKilled.Count; i++)
                {
                    if (charactersKilled[i] == damaged.character.unique_name)
                    {
                        return;
                    }
                }
                charactersKilled.Add(damaged.character.unique_name);

                if (killedBy.faction.IsEnemy(damaged.character.faction.title))
                {
                    Statistics.GetData("EnemiesKilled").AddInteger(1);
                }
                else
                {
                    Statistics.GetData("InocentsKilled").AddInteger(1);
                }

            }
        }
    }
}
