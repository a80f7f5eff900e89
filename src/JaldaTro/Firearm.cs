/*
 * Fires a gun the character holds. Start finds the owning character and copies the firing settings
 * and ammo type from the ItemBaseFirearm behind itemFirearmRef. Each Update advances the cooldown
 * and continues any burst in progress. Fire spends one round and spawns bulletsPerShot bullets at
 * the barrel, taking them from a pool or instantiating the prefab. With no ammo it only plays the
 * empty sound, though the cooldown still starts. Shots by the player character also raise a camera
 * shake event.
 */
using QFSW.MOP2;
using UnityEngine;

namespace JaldaTro
{
    public class Firearm : MonoBehaviour
    {
        public ItemFirearmRef itemFirearmRef;
        public Transform barrel, aim, grip;
        private Transform direction;
        [HideInInspector] public CharacterController character;
        public bool isAutomatic;
        public GameObject bulletPrefab;
        public float camShakeTime = 0.2f, camShakeIntensity = 0.3f;
        public float firingSpeed = 1f;
        private float counter;
        public float soundIntensity = 10f;
        private ItemBaseFirearm weapon;
        public bool isReady = true;
        /// <summary>
        /// Shots taken in the current burst, including empty clicks.
        /// </summary>
        private int burstCurrentBullet = 0;
        private string bulletPrefabPool;

        /// <summary>
        /// True only when the owner's unique_name matches the player string checked in Start.
        /// </summary>
        private bool playerCharacter;

        private void Start()
        {
            character = gameObject.GetComponentInParent<CharacterController>();

            if (itemFirearmRef == null)
            {
                // Without an item reference the weapon stays null and Update does nothing.
                return;
            }

            weapon = (ItemBaseFirearm)itemFirearmRef.item;

            if (weapon != null)
            {
                // Values from the weapon item replace the inspector values.
                isAutomatic = weapon.isAutomatic;
                firingSpeed = weapon.firingSpeed;
                bulletPrefab = weapon.ammoType.bulletPrefab;
                bulletPrefabPool = weapon.ammoType.bulletPrefabPool;
            }

            CharacterAnimator characterAnimator = gameObject.GetComponentInParent<CharacterAnimator>();
            if (characterAnimator != null)
            {
                direction = characterAnimator.transform;
            }

            if (character != null && character.unique_name == "player-character_")
            {
                playerCharacter = true;
            }
            else
            {
                playerCharacter = false;
            }
        }

        private void Update()
        {
            // Cooldown and bursts only run while the gun has an owner, has a parent transform and
            // has a weapon.
            if (character == null || transform.parent == null || weapon == null)
            {
                return;
            }

            CoolDown();
            Burst();
        }

        private void CoolDown()
        {
            if (!isReady)
            {
                counter += Time.deltaTime;
                // firingSpeed is the cooldown in seconds: 0.1 allows up to ten shots per second.
                if (counter >= firingSpeed)
                {
                    isReady = true;
                    counter = 0;
                }
            }
        }

        public void Fire()
        {
            if (isReady)
            {
                isReady = false;
                // The count is incremented before the ammo check, so an empty click still advances
                // the burst.
                burstCurrentBullet++;

                if (itemFirearmRef.ammo < 1)
                {
                    SoundController.EmmitSound(weapon.emptySound, transform.position);
                    return;
                }

                itemFirearmRef.ammo--;

                for (int i = 0; i < weapon.bulletsPerShot; i++)
                {
                    GameObject bullet = null;
                    if (bulletPrefabPool != "")
                    {
                        bullet = MasterObjectPooler.Instance.GetPool(bulletPrefabPool).GetObject();
                    }
                    else
                    {
                        bullet = Object.Instantiate(bulletPrefab);
                    }

                    // Every pellet starts from the same barrel pose; each one rolls its own spread
                    // in Initialize.
                    bullet.GetComponent<Bullet>().Initialize(barrel, itemFirearmRef, character, bulletPrefabPool);
                }

                SoundController.EmmitSound(weapon.shootSound, transform.position);

                if (playerCharacter)
                {
                    GenericEvents.Trigger("CameraShake", camShakeIntensity, camShakeTime);
                }
            }
        }

        private void Burst()
        {
            // With burstFire 3, an outside Fire sets the count to 1. Later Updates call Fire,
            // which only succeeds when the cooldown is ready, until the count reaches 3. The next
            // Update then resets the count to 0, ending the burst.
            if (burstCurrentBullet == weapon.burstFire)
            {
                burstCurrentBullet = 0;
            }

            if (weapon.burstFire > 1)
            {
                if (burstCurrentBullet > 0)
                {
                    Fire();
                }
            }
        }
    }
}
