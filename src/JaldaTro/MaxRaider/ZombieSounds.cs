/*
 * Plays zombie attack, injury and death sounds through SoundController, passing the "Enemies"
 * argument. Attack sounds follow the character's "-AnimationHit" event. Injury and death sounds
 * come from global damage events, filtered to this object's DamageController. One injury clip is
 * chosen in Start and reused, and injuries make a sound at most once per 1.5 seconds.
 */
using System.Collections.Generic;
using JaldaTro.Events;
using JaldaTro.Utilities;
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    public class ZombieSounds : MonoBehaviour
    {
        public CharacterController character;
        public DamageController damageController;

        public List<AudioClip> attackSounds = new List<AudioClip>();
        public List<AudioClip> injurySounds = new List<AudioClip>();
        public List<AudioClip> deathSounds = new List<AudioClip>();
        public List<AudioClip> idleSounds = new List<AudioClip>();
        public List<AudioClip> enemySounds = new List<AudioClip>();

        float injuryCounter;
        AudioClip injurySound;

        private void Start()
        {
            // injurySounds must hold at least one clip, or this index throws.
            injurySound = injurySounds[Random.Range(0, injurySounds.Count)];
        }

        void OnEnable()
        {
            // The event name is built from character.unique_name, so character must be assigned
            // before the component is enabled.
            GenericEvents.StartListening(character.unique_name + "-AnimationHit", OnAttack);
            DamageEvents.OnDamage += OnDamage;
            DamageEvents.OnDeath += OnDeath;
        }

        void OnDisable()
        {
            GenericEvents.StopListening(character.unique_name + "-AnimationHit", OnAttack);
            DamageEvents.OnDamage -= OnDamage;
            DamageEvents.OnDeath -= OnDeath;
        }

        void Update()
        {
            injuryCounter += Time.deltaTime;
        }

        void OnAttack()
        {
            SoundController.EmmitSound(attackSounds[Random.Range(0, attackSounds.Count)], transform.position, 1.0f, 3.0f, "Enemies");
        }

        void OnDamage(DamageData damageData)
        {
            // The counter starts at zero, so damage in the first 1.5 s is silent. After an injury
            // sound it restarts: hits at 2.0 s and 3.0 s produce only one sound. Damage to other
            // controllers does not reset it.
            if (injuryCounter < 1.5f)
            {
                return;
            }
            if (damageData.damageController == damageController)
            {
                injuryCounter = 0;
                SoundController.EmmitSound(injurySound, transform.position, 1.0f, 3.0f, "Enemies");
            }
        }

        void OnDeath(DamageController damageController, CharacterController killedBy)
        {
            // DamageEvents.OnDeath is global, so only a death of this object's own
            // DamageController plays a sound.
            if (damageController == this.damageController)
            {
                SoundController.EmmitSound(deathSounds[Random.Range(0, deathSounds.Count)], transform.position, 1.0f, 3.0f, "Enemies");
            }
        }
    }
}
