/*
 * Turns a weapon item's stats into shots. At Start it copies damage, automatic mode, firing
 * interval and bullet prefab from the library entry matching itemName, which must be an ItemWeapon
 * or the cast throws. Fire spawns a bullet at the barrel and a sound trigger tied to the shooter,
 * then clears isReady. CoolDown, run from Update, sets isReady again after firingSpeed seconds.
 */
using UnityEngine;

namespace Sydetec
{
    public class Firearm : MonoBehaviour
    {
        public string itemName;
        public int damage = 1;
        public Transform barrel;
        public bool isAutomatic;
        public GameObject bulletPrefab;
        public float firingSpeed = 1;
        public float soundIntensity = 10;

        /// <summary>
        /// Shared by Fire and CoolDown: Fire only shoots while this is true, and counter only
        /// accumulates while it is false.
        /// </summary>
        public bool isReady = true;
        float counter = 0;

        void Start()
        {
            ItemWeapon item = (ItemWeapon)GameManager.instance.itemLibrary.GetItemByName(itemName);
            damage = item.damage;
            isAutomatic = item.isAutomatic;
            firingSpeed = item.firingSpeed;
            bulletPrefab = item.bulletPrefab;
        }

        void Update()
        {
            CoolDown();
        }

        void CoolDown()
        {
            if(isReady == false)
            {
                counter += Time.deltaTime;
                // For example, firingSpeed 0.2 at 60 frames per second re-arms on about the
                // twelfth frame after a shot; counter restarts at 0 and drops the overshoot.
                if(counter >= firingSpeed)
                {
                    isReady = true;
                    counter = 0;
                }
            }
        }

        public void Fire()
        {
            if (isReady == true) {
                isReady = false;
                //Spawn Bullet
                GameObject bulletObj = Instantiate(bulletPrefab);
                bulletObj.GetComponent<Bullet>().damage = damage;
                // The bullet takes the rotation of the CharacterController found on this object or
                // a parent, not the barrel's.
                Transform shooter = gameObject.GetComponentInParent<CharacterController>().transform;
                bulletObj.transform.position = barrel.position;
                bulletObj.transform.rotation = shooter.rotation;

                //Spawn sound trigger & mark it as a threat

                GameObject soundObj = Instantiate(GameManager.instance.soundTringerPrefab);
                soundObj.transform.position = barrel.transform.position;

                GameObject emitter = gameObject.GetComponentInParent<CharacterController>().gameObject;
                soundObj.GetComponent<SoundTrigger>().Setup(soundIntensity, emitter, SoundType.weaponFire, 0.6f);
            }
        }
    }
}
