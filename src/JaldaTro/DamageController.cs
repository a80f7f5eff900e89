/*
 * Tracks a character's hit points and armor and applies damage from bullets and from DamageEmitter
 * colliders. Both damage paths subtract armor reduced by armor piercing, lower hitPoints and raise
 * a DamageEvents damage event. If the character is still alive, they call Injury and possibly Die,
 * and both spawn a pooled hit effect. Bullet damage additionally applies distance scaling, a
 * critical roll, a per-part multiplier and a short per-bullet guard against repeat hits. Heal caps
 * hit points at the maximum and reports the amount actually gained.
 */
using QFSW.MOP2;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class DamageController : MonoBehaviour
    {
        /// <summary>
        /// Serialized starting values. A starting HP of 0 or below kills the character in Start.
        /// </summary>
        [SerializeField] private int hitPoints = 100, maxHitPoints = 100, armorPoints = 4;

        public string hitFxName = "BloodSpillFx";
        public CharacterController character;
        /// <summary>
        /// Bullets that have already damaged this controller within the last 0.5 s.
        /// </summary>
        private List<Bullet> bulletHits = new List<Bullet>();

        public int HP { get { return hitPoints; } }
        public int maxHP { get { return maxHitPoints; } }
        public int armor { get { return armorPoints; } }

        private void Start()
        {
            if (HP <= 0)
            {
                character.Die();
                // The death event is raised here with no killer.
                DamageEvents.DeathEvent(this, null);
            }
        }

        public void OnCollisionEnter(Collision collision)
        {
            Vector3 point = collision.contacts[0].point;

            // Bullet.OnCollisionEnter can also call Damage for the same bullet; the bulletHits
            // guard makes the second call return.
            if (collision.gameObject.tag == "Bullet")
            {
                Bullet bullet = collision.gameObject.GetComponent<Bullet>();
                Damage(bullet, point);
            }

            DamageEmitter damageEmitter = collision.gameObject.GetComponent<DamageEmitter>();
            // Emitters are ignored when they belong to this character or are disabled.
            if (damageEmitter != null && damageEmitter.character != character && damageEmitter.enabled == true)
            {
                Damage(damageEmitter, point);
            }
        }

        public void Damage(Bullet bullet, Vector3 point, DamagePoint damagePoint = null)
        {
            float damageMultiplier = 1f;
            if (damagePoint != null)
            {
                damageMultiplier = damagePoint.damageMultiplier;
            }

            //Do not damage myself
            if (bullet.character == character)
            {
                return;
            }

            //Avoid multiple hits
            for (int i = 0; i < bulletHits.Count; i++)
            {
                if (bulletHits[i] == bullet)
                {
                    return;
                }
            }

            // The Timer coroutine removes the entry 0.5 s later, so the same bullet can hit again
            // after that.
            bulletHits.Add(bullet);
            StartCoroutine(Timer.Start(0.5f, false, () => { bulletHits.Remove(bullet); }));

            ItemBaseFirearm weapon = (ItemBaseFirearm)bullet.firearmRef.item;
            int damage = weapon.CalculateDamage(bullet.firearmRef, bullet.startPos, point);

            // Distance is measured to the bullet's current position, not to the contact point
            // passed above.
            float distance = Vector3.Distance(bullet.startPos, bullet.transform.position);
            // Below minDistance damage gains 25% (40 becomes 50), and between minDistance and
            // halfDistance it is unchanged. Between halfDistance and maxDistance, falloff = (max -
            // half) / 100 × (distance - half). With half 20, max 30 and distance 25, falloff is
            // 0.5, so 40 becomes 20. Beyond maxDistance damage is 0.
            if (distance < weapon.minDistance)
            {
                damage = (int)(damage * 1.25f);
            }
            else if (distance > weapon.halfDistance && distance <= weapon.maxDistance)
            {
                float falloff = ((weapon.maxDistance - weapon.halfDistance) / 100f) * (distance - weapon.halfDistance);
                damage = (int)(damage - damage * falloff);

                if (damage < 0)
                {
                    damage = 0;
                }
            }
            else if (distance > weapon.maxDistance)
            {
                damage = 0;
            }

            bool critical = false;
            // Range(0, 100) yields 0 to 99, and the test is <=, so a modifier of 10 succeeds on 11
            // of 100 rolls.
            if (UnityEngine.Random.Range(0, 100) <= weapon.criticalChanceModifier)
            {
                critical = true;
            }

            int armorPiercing = bullet.firearmRef.ammoType.armorPiercing;
            // Armor is subtracted before the critical doubling, so a crit doubles the post-armor
            // damage.
            int damageAdjusted = CalculateDamage(damage, armorPiercing);

            if (critical)
            {
                damageAdjusted *= 2;
            }

            // Flooring after the multiplier: 15 at a 1.5 multiplier gives 22.
            damageAdjusted = Mathf.FloorToInt(damageAdjusted * damageMultiplier);

            // There is no lower bound, so hitPoints can go below zero.
            hitPoints -= damageAdjusted;

            //Trigger an event to notify about the damage dealt
            GameObject attacker = bullet.character.gameObject;
            // The event is raised before Die, and its killed flag comes from hitPoints <= 0. A
            // body that is already dead gets no Injury, Die or death event when it is hit.
            DamageEvents.DamageEvent(new DamageData(this, damagePoint, damageAdjusted, attacker, bullet.character, bullet, null, point, bullet.startPos, hitPoints <= 0));

            if (character != null && !character.IsDead())
            {
                character.Injury();

                if (hitPoints <= 0)
                {
                    character.Die();
                    //Trigger a death event to notify about the death
                    DamageEvents.DeathEvent(this, bullet.character);
                }
            }

            // The hit effect spawns even when the character is already dead.
            SpawnHitFX(point);
        }

        /// <summary>
        /// Emitter damage skips the distance, critical, multiplier and repeat-hit rules;
        /// damagePoint is only forwarded in the event. The emitter's owner, or the emitter itself
        /// when it has no owner, is used both as the attacker and as the origin position.
        /// </summary>
        public void Damage(DamageEmitter damageEmitter, Vector3 point, DamagePoint damagePoint = null)
        {
            int damage = CalculateDamage(damageEmitter.damage, damageEmitter.armorPiercing);
            hitPoints -= damage;

            GameObject attacker = damageEmitter.character != null ? damageEmitter.character.gameObject : damageEmitter.gameObject;
            DamageEvents.DamageEvent(new DamageData(this, damagePoint, damage, attacker, damageEmitter.character, null, damageEmitter, point, attacker.transform.position, hitPoints <= 0));

            if (character != null && !character.IsDead())
            {
                character.Injury();

                if (hitPoints <= 0)
                {
                    character.Die();

                    // An ownerless emitter kills without raising a death event.
                    if (damageEmitter.character != null)
                    {
                        //Trigger a death event to notify about the death
                        DamageEvents.DeathEvent(this, damageEmitter.character);
                    }
                }
            }

            SpawnHitFX(point);
        }

        /// <summary>
        /// Armor is reduced by piercing (not below 0) and then subtracted from base damage (not
        /// below 0). With armor 4, piercing 1 and base 10, the result is 7.
        /// </summary>
        private int CalculateDamage(int baseDamage, int armorPiercing)
        {
            int armor = this.armor - armorPiercing;
            if (armor < 0)
            {
                armor = 0;
            }

            int damage = baseDamage - armor;
            if (damage < 0)
            {
                damage = 0;
            }

            return damage;
        }

        private void SpawnHitFX(Vector3 position)
        {
            // The effect uses this object's rotation, not the surface normal.
            MasterObjectPooler.Instance.GetPool(hitFxName).GetObject(position, transform.rotation);
        }

        /// <summary>
        /// Overhealing is capped and the reported value is shrunk to the actual gain. At 90 of 100,
        /// Heal(25) sets HP to 100 and reports 10.
        /// </summary>
        public void Heal(int value)
        {
            if (hitPoints + value < maxHitPoints)
            {
                hitPoints += value;
            }
            else
            {
                value = maxHitPoints - hitPoints;
                hitPoints = maxHitPoints;
            }

            DamageEvents.HealEvent(this, value);
        }

        /// <summary>
        /// These setters apply no clamping and raise no events.
        /// </summary>
        public void SetHP(int value)
        {
            hitPoints = value;
        }

        public void SetMaxHP(int value)
        {
            maxHitPoints = value;
        }

        public void SetArmor(int value)
        {
            armorPoints = value;
        }
    }
}
