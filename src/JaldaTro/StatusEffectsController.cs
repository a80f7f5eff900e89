using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Holds the active status effects and updates each one every frame.
    /// </summary>
    public class StatusEffectsController : MonoBehaviour
    {
        public List<IStatusEffect> statusEffects = new List<IStatusEffect>();

        public void Add(IStatusEffect statusEffect)
        {
            if (statusEffect == null)
            {
                Debug.LogError("statusEffect cannot be null");
                return;
            }

            statusEffects.Add(statusEffect);
            // Added to the list before Start runs, so the effect is already registered when it
            // starts. Adding the same instance twice updates it twice per frame.
            statusEffect.Start(this);
        }

        public void Remove(IStatusEffect statusEffect)
        {
            statusEffects.Remove(statusEffect);
        }

        void Update()
        {

            // A copy of the list is walked, so an effect that removes itself during Update does not
            // make the next one miss its frame.
            foreach (IStatusEffect statusEffect in statusEffects.ToArray())
            {
                statusEffect.Update();
            }
        }
    }
}
