/*
 * Listens to damage and heal events for the character whose unique_name is player-character_. It
 * adds the amounts to the DamageTaken and HealedHitpoints statistics. The public fields keep their
 * own running totals, which resetting the statistics does not touch.
 */
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    public class StatisticsDamage : MonoBehaviour
    {
        public int damageTaken;
        public int healedhitpoints;

        private void OnEnable()
        {
            DamageEvents.OnDamage += OnDamage;
            DamageEvents.OnHeal += OnHeal;
        }

        private void OnDisable()
        {
            DamageEvents.OnDamage -= OnDamage;
            DamageEvents.OnHeal -= OnHeal;
        }

        /// <summary>
        /// Called when player gets damage
        /// </summary>
        void OnDamage(DamageData damageData)
        {
            // Events for any other character are ignored; the name must match exactly, trailing
            // underscore included.
            if (damageData.damageController.character.unique_name == "player-character_")
            {
                Statistics.GetData("DamageTaken").AddInteger(damageData.damage);
                damageTaken += damageData.damage;
            }
        }

        /// <summary>
        /// Called when player gets healing
        /// </summary>
        void OnHeal(DamageController damageController, int hp)
        {
            if (damageController.character.unique_name == "player-character_")
            {
                Statistics.GetData("HealedHitpoints").AddInteger(hp);
                healedhitpoints += hp;
            }
        }
    }
}
