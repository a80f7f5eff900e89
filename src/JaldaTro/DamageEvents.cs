using System;

namespace JaldaTro
{
    /// <summary>
    /// Damage, death and heal messages raised by DamageController.
    /// </summary>
    public class DamageEvents
    {
        public static event Action<DamageData> OnDamage;
        /// <summary>
        /// The character is the killer, or null when unknown.
        /// </summary>
        public static event Action<DamageController, CharacterController> OnDeath;
        public static event Action<DamageController, int> OnHeal;

        public static void DamageEvent(DamageData damageData)
        {
            if (OnDamage != null)
                OnDamage(damageData);
        }

        public static void DeathEvent(DamageController damageController, CharacterController killedBy)
        {
            if (OnDeath != null)
                OnDeath(damageController, killedBy);
        }

        public static void HealEvent(DamageController damageController, int value)
        {
            if (OnHeal != null)
                OnHeal(damageController, value);
        }
    }
}
