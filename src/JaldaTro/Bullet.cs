/*
 * Runs a single projectile from firing to removal. Initialize places the bullet at a source
 * transform and resets the state left over from any earlier pooled use. It then rolls a random
 * spread and spawns the muzzle effect. Each physics step moves the bullet along its forward
 * direction plus that spread until its ammo lifetime runs out. On its first contact with a
 * non-bullet object, the bullet stops its trails, plays a surface sound and freezes. It then
 * either spawns a hit effect and removes itself, or passes the hit to a DamagePoint or a
 * character's DamageController and stays until its lifetime ends. Removal records player shot
 * statistics and then either destroys the object or releases it to its pool.
 */
using QFSW.MOP2;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class Bullet : MonoBehaviour
    {
        /// <summary>
        /// An empty pool name means no muzzle or hit effect is spawned.
        /// </summary>
        public string muzzlePrefabPool = "", hitPrefabPool = "";
        public List<GameObject> trails;
        public ItemFirearmRef firearmRef;
        public CharacterController character;
        public float bounceForce = 10f;
        public bool bounce, alwaysSpawnHitPrefab;
        public SFXClip concreteSFX, dirtSFX, fleshSFX, grassSFX, metalSFX, mudSFX, sandSFX, stoneSFX, woodSFX;
        /// <summary>
        /// Seconds since Initialize; compared against the ammo type's lifetime in FixedUpdate.
        /// </summary>
        private float counter = 0;

        /// <summary>
        /// Firing position. The bounce reflection uses it, and so does DamageController, which uses
        /// it for distance falloff and as the shot origin.
        /// </summary>
        public Vector3 startPos;
        private float speedRandomness;
        /// <summary>
        /// Spread added to the forward direction. CalculateAccuracy only ever sets its y and z
        /// components.
        /// </summary>
        private Vector3 offset = new Vector3();
        /// <summary>
        /// Set on the first handled contact so that later contacts on the same flight are ignored.
        /// </summary>
        private bool collided;
        private Rigidbody rb;
        private GameObject target;
        private ItemBaseFirearm itemBaseFirearm;
        private float speed;
        /// <summary>
        /// Set when the hit is handed to a damage receiver; ProcessStatistics reads it at removal.
        /// </summary>
        private bool hitEnemy = false;
        /// <summary>
        /// An empty name makes RemoveBullet destroy the object instead of releasing it to a pool.
        /// </summary>
        public string bulletPrefabPool = "";

        /// <summary>
        /// Pooled bullets are reused, so every per-shot field is reset here. CalculateAccuracy must
        /// run before MuzzleFX, because the muzzle effect's direction uses the offset it produces.
        /// </summary>
        public void Initialize(Transform source, ItemFirearmRef firearmRef, CharacterController character, string bulletPrefabPool = "")
        {
            this.firearmRef = firearmRef;
            this.character = character;
            this.bulletPrefabPool = bulletPrefabPool;
            startPos = source.position;
            gameObject.transform.position = source.position;
            transform.rotation = source.rotation;
            if (rb == null)
            {
                rb = GetComponent<Rigidbody>();
            }
            // A previous hit leaves the body kinematic, so a reused bullet has to be made dynamic
            // again.
            rb.isKinematic = false;
            itemBaseFirearm = (ItemBaseFirearm)firearmRef.item;
            counter = 0;
            hitEnemy = false;
            target = null;
            collided = false;
            // Zeroed here because CalculateAccuracy leaves offset untouched when accuracy is
            // exactly 100.
            offset = Vector3.zero;

            CalculateAccuracy();

            MuzzleFX();
        }

        private void FixedUpdate()
        {
            if (speed != 0 && rb != null)
            {
                // Inside FixedUpdate, Time.deltaTime equals the fixed step. For example, speed 100
                // with a 0.02 s step moves the bullet 2 units per step.
                rb.position += (transform.forward + offset) * speed * Time.deltaTime;
            }

            counter += Time.deltaTime;
            // Lifetime expiry is also how a bullet that damaged something gets removed, since
            // those hit paths return without calling RemoveBullet.
            if (counter > itemBaseFirearm.ammoType.lifetime)
            {
                RemoveBullet();
            }
        }

        private void OnCollisionEnter(Collision co)
        {
            // Colliders carrying a DamageEmitter are ignored entirely, even in bounce mode.
            if (co.gameObject.GetComponent<DamageEmitter>() != null)
            {
                return;
            }

            if (!bounce)
            {
                if (co.gameObject.tag != "Bullet")
                {
                    if (collided)
                    {
                        return;
                    }

                    collided = true;

                    if (trails.Count > 0)
                    {
                        // Trails are unparented so they outlive the bullet. Each one is destroyed
                        // only after its duration plus its longest particle lifetime, so particles
                        // already emitted can fade out.
                        for (int i = 0; i < trails.Count; i++)
                        {
                            //Detach trail from parent
                            trails[i].transform.parent = null;

                            ParticleSystem ps = trails[i].GetComponent<ParticleSystem>();
                            if (ps != null)
                            {
                                ps.Stop();
                                UnityEngine.Object.Destroy(ps.gameObject, ps.main.duration + ps.main.startLifetime.constantMax);
                            }
                        }
                    }

                    PlayInpactSound(co);

                    rb.isKinematic = true;

                    // Only the first contact point is used for the effect position, its
                    // orientation and the damage point.
                    ContactPoint contact = co.contacts[0];
                    //Rotate the object so that the y-axis faces along the normal of the surface
                    Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                    Vector3 pos = contact.point;

                    // The WorldObject is looked up on the root, so a hit on any child collider of
                    // a character counts as a hit on that character.
                    WorldObject worldObject = co.gameObject.transform.root.GetComponent<WorldObject>();
                    DamageController damageController = null;
                    DamagePoint damagePoint = co.gameObject.GetComponent<DamagePoint>();
                    if (worldObject != null && worldObject.IsCharacter())
                    {
                        damageController = worldObject.character.damageController;
                    }

                    // Nothing here can take damage, so this is treated as a world hit: spawn the
                    // effect and remove the bullet at once.
                    if (damageController == null && damagePoint == null)
                    {
                        HitFX(pos, rot);

                        RemoveBullet();
                        return;
                    }

                    // A DamagePoint takes priority over the character-wide controller, so its
                    // damage multiplier is applied.
                    if (damagePoint != null)
                    {
                        damagePoint.damageController.Damage(this, pos, damagePoint);
                        hitEnemy = true;
                        return;
                    }

                    if (damageController != null)
                    {
                        damageController.Damage(this, pos);
                        hitEnemy = true;
                        return;
                    }
                }
            }
            else
            {
                // In bounce mode every non-emitter contact, including other bullets, gets gravity,
                // drag and an impulse. The impulse is the direction from startPos to the contact,
                // mirrored about the surface normal. The bullet is then removed in the same call.
                rb.useGravity = true;
                rb.drag = 0.5f;
                ContactPoint contact = co.contacts[0];
                rb.AddForce(Vector3.Reflect((contact.point - startPos).normalized, contact.normal) * bounceForce, ForceMode.Impulse);
                RemoveBullet();
            }
        }

        /// <summary>
        /// Called on lifetime expiry, on world hits and after bounces. Statistics are recorded
        /// before the object is destroyed or released.
        /// </summary>
        public void RemoveBullet()
        {
            ProcessStatistics();

            if (bulletPrefabPool == "")
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            else
            {
                MasterObjectPooler.Instance.GetPool(bulletPrefabPool).Release(gameObject);
            }
        }

        private void MuzzleFX()
        {
            if (muzzlePrefabPool != "")
            {
                GameObject muzzlePrefab = MasterObjectPooler.Instance.GetPool(muzzlePrefabPool).GetObject();
                muzzlePrefab.transform.position = startPos;
                // The muzzle effect points along the spread-adjusted direction, matching the
                // bullet's path.
                muzzlePrefab.transform.forward = gameObject.transform.forward + offset;
            }
        }

        private void HitFX(Vector3 pos, Quaternion rot)
        {
            if (hitPrefabPool != "")
            {
                // rot turns the effect's y-axis onto the surface normal.
                GameObject hitPrefab = MasterObjectPooler.Instance.GetPool(hitPrefabPool).GetObject();
                hitPrefab.transform.position = pos;
                hitPrefab.transform.rotation = rot;
            }
        }

        /// <summary>
        /// Accuracy is clamped to 50..100, then turned into a spread of 1 - accuracy/100, which is
        /// 0..0.5. For example, 80 gives a spread of 0.2, so y and z offsets each land in [-0.2,
        /// 0.2]. Exactly 100 sets no offset, so the bullet flies straight (Initialize zeroes it).
        /// </summary>
        private void CalculateAccuracy()
        {
            float accuracy = itemBaseFirearm.Accuracy(firearmRef) + firearmRef.accuracyModifier;
            if (accuracy > 100)
            {
                accuracy = 100;
            }
            if (accuracy < 50)
            {
                accuracy = 50;
            }

            // Speed is assigned here, so a bullet never moves unless this has run.
            speed = itemBaseFirearm.ammoType.bulletSpeed;

            if (accuracy != 100)
            {
                accuracy = 1 - accuracy / 100;
                // The first pass sets y. The second pass keeps that y and sets z, so x always
                // stays 0.
                for (int i = 0; i < 2; i++)
                {
                    float random = 1f * UnityEngine.Random.Range(-accuracy, accuracy);
                    // The range is symmetric around zero, so the random sign flip leaves the
                    // distribution of each component unchanged.
                    int sign = UnityEngine.Random.Range(0, 2);
                    if (i == 0)
                    {
                        if (sign == 0)
                        {
                            offset = new Vector3(0, -random, 0);
                        }
                        else
                        {
                            offset = new Vector3(0, random, 0);
                        }
                    }
                    else
                    {
                        if (sign == 0)
                        {
                            offset = new Vector3(0, offset.y, -random);
                        }
                        else
                        {
                            offset = new Vector3(0, offset.y, random);
                        }
                    }
                }
            }
        }

        private void ProcessStatistics()
        {
            // Only the character with this exact unique_name counts. Each bullet counts as one
            // shot fired, so a multi-pellet shot adds one per pellet.
            if (character.unique_name == "player-character_")
            {
                Statistics.GetData("ShotsFired").AddInteger(1);
                if (hitEnemy)
                {
                    Statistics.GetData("ShotsHit").AddInteger(1);
                }
            }
        }

        private void PlayInpactSound(Collision co)
        {
            SFXClip sfx = null;
            // This is the physic material of the collider that was hit. Unity suffixes instanced
            // materials with " (Instance)", and that suffix is stripped so the name matches the
            // cases below.
            string name = co.collider.material.name;
            name = name.Replace(" (Instance)", "");

            switch (name)
            {
                case "Concrete":
                    sfx = concreteSFX;
                    break;
                case "Dirt":
                    sfx = dirtSFX;
                    break;
                case "Flesh":
                    sfx = fleshSFX;
                    break;
                case "Grass":
                    sfx = grassSFX;
                    break;
                case "Metal":
                    sfx = metalSFX;
                    break;
                case "Mud":
                    sfx = mudSFX;
                    break;
                case "Sand":
                    sfx = sandSFX;
                    break;
                case "Stone":
                    sfx = stoneSFX;
                    break;
                case "Wood":
                    sfx = woodSFX;
                    break;
            }

            // Material names not listed above log an error and play no sound.
            if (sfx == null)
            {
                Debug.LogError($"Missing inpact SFX clip for material '{name}' ({co.gameObject.name})", co.gameObject);
                return;
            }

            SoundController.EmmitSound(sfx, co.contacts[0].point);
        }
    }
}
