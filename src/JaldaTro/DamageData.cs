using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// One hit as DamageController resolved it: who was hit and by what, the hit points taken, where
    /// the hit landed and where it came from.
    /// </summary>
    public class DamageData
    {
        public DamageController damageController;
        public DamagePoint damagePoint;
        public int damage;
        public GameObject attacker;
        public CharacterController attackerCharacter;
        public Bullet bullet;
        public DamageEmitter damageEmitter;
        public Vector3 point;
        public Vector3 sourcePosition;
        public bool killed;

        public DamageData(DamageController damageController, DamagePoint damagePoint, int damage, GameObject attacker, CharacterController attackerCharacter, Bullet bullet, DamageEmitter damageEmitter, Vector3 point, Vector3 sourcePosition, bool killed)
        {
            this.damageController = damageController;
            this.damagePoint = damagePoint;
            this.damage = damage;
            this.attacker = attacker;
            this.attackerCharacter = attackerCharacter;
            this.bullet = bullet;
            this.damageEmitter = damageEmitter;
            this.point = point;
            this.sourcePosition = sourcePosition;
            this.killed = killed;
        }
    }
}
