/*
 * Holds a character's identity, scene references and equipped item, and answers the weapon, ammo
 * and hostility questions that the task actions and states ask. unique_name, built from
 * characterName and id, is the prefix of each per-character GenericEvents name, so it has to stay
 * unique and fixed while listeners exist. Die runs once and hands the body from animation to a
 * PuppetMaster ragdoll by removing physics, sensors and aim IK. Update then keeps the puppet
 * active and sets it to the Dead state five seconds after death.
 */
using UnityEngine;
using RootMotion;
using SensorToolkit;
using UnityEngine.AI;
using RootMotion.Dynamics;
using UnityEngine.Rendering;
using System.Linq;

namespace JaldaTro
{
    public class CharacterController : MonoBehaviour
    {
        public string characterName;
        public string id;
        public Race race;
        public Faction faction;
        public Gender gender;
        public int age;
        public Animator animator;
        public NavMeshAgent navMeshAgent;
        public TriggerSensor visionSensor;
        public RangeSensor hearingSensor;
        public SkinnedMeshRenderer meshRenderer;
        public DamageController damageController;
        public PuppetMaster puppetMaster;
        public ItemContainer itemContainer;
        public Transform rootTransform;
        public GameObject head;
        public GameObject rightHand;
        public GameObject leftHand;
        public GameObject rightUnarmedObject;
        public GameObject leftUnarmedObject;
        public string bodyModelName;
        public string bodyMaterialName;
        public string headAttachmentName;
        public string faceAttachmentName;
        private ItemRef equipedItem;
        private GameObject equipedGameObject = null;
        private bool isDead = false;
        private float deadTime = 0f;
        private bool removeColliders = false;

        public string unique_name
        {
            get
            {
                // For characterName "Guard" and id "ab12" this gives "Guard_ab12", and event names
                // such as "Guard_ab12-ReloadDone".
                return this.characterName + "_" + this.id;
            }
        }

        public void Start()
        {
            // The unarmed objects start hidden; a missing one is only logged, and Start carries
            // on.
            if(rightUnarmedObject != null)
            {
                rightUnarmedObject.SetActive(false);
            }
            else
            {
                Debug.LogError(unique_name + " has no rightUnarmedObject!");
            }

            if(leftUnarmedObject != null)
            {
                leftUnarmedObject.SetActive(false);
            }
            else
            {
                Debug.LogError(unique_name + " has no leftUnarmedObject!");
            }

            if(rootTransform != null)
            {
                // With no parent, the root transform becomes a top-level object and no longer
                // moves with this object.
                rootTransform.parent = null;
            }

            RegisterEvents.RegisterCharacter(this);
        }

        public void Die()
        {
            // Later calls return here, so the teardown below runs at most once per character.
            if(isDead)
            {
                return;
            }

            animator.SetTrigger("Death");
            isDead = true;

            ActionController actionController = gameObject.GetComponent<ActionController>();
            // The equipped item goes to an unequip action, then its scene object is destroyed and
            // both equipped fields are cleared, so HasEquipedItem is false from here on.
            if(HasEquipedItem())
            {
                ItemContainer itemContainer = gameObject.GetComponent<ItemContainer>();
                
                //add the item back to original container and delete the gameobject
                CharacterUnequipItemAction unequipAction = new CharacterUnequipItemAction(this);
                actionController.AddAction(unequipAction);

                Destroy(GetEquipedGameObject());

                SetEquipedItem(null);
                SetEquipedGameObject(null);
            }
            // Pending actions are cancelled and the ActionController disabled, and the
            // NavMeshAgent is switched off so pathing no longer moves the body.
            actionController.CancelActions();
            actionController.enabled = false;
            if(navMeshAgent != null)
            {
                navMeshAgent.enabled = false;
            }

            //remove body rigidbody
            Rigidbody rigidbody = null;

            rigidbody = gameObject.GetComponent<Rigidbody>();
            if(rigidbody != null)
            {
                Destroy(rigidbody);
            }

            // The Destroy above is deferred to frame end, so the root Rigidbody is skipped here.
            rigidbody = gameObject.GetComponentsInChildren<Rigidbody>().FirstOrDefault(childRigidbody => childRigidbody.gameObject != gameObject);
            // Only the first non-root Rigidbody found in the children is removed here.
            if(rigidbody != null)
            {
                Destroy(rigidbody);
            }

            //disable body capsule collider
            CapsuleCollider capsuleCollider = null;
            capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            if(capsuleCollider != null)
            {
                capsuleCollider.enabled = false;
            }

            //disable body box collider
            BoxCollider boxCollider = null;
            boxCollider = gameObject.GetComponentInChildren<BoxCollider>();
            if(boxCollider != null)
            {
                boxCollider.enabled = false;
            }

            //remove aim rigidbodies
            Rigidbody rightHandRigibody;
            Rigidbody leftHandRigibody;
            // rightHand and leftHand must be assigned; GetComponentInChildren searches each hand
            // object itself and its active children.
            rightHandRigibody = rightHand.GetComponentInChildren<Rigidbody>();
            leftHandRigibody = leftHand.GetComponentInChildren<Rigidbody>();
            if(rightHandRigibody != null)
            {
                Destroy(rightHandRigibody);
            }
            if(leftHandRigibody != null)
            {
                Destroy(leftHandRigibody);
            }

            //remove head rigidbody
            Rigidbody headRigidbody;
            // head must be assigned, or this line throws.
            headRigidbody = head.GetComponent<Rigidbody>();
            if(headRigidbody != null)
            {
                Destroy(headRigidbody);
            }

            //remove head damage point
            DamagePoint headDamagePoint;
            headDamagePoint = head.GetComponent<DamagePoint>();
            if(headDamagePoint != null)
            {
                Destroy(headDamagePoint);
            }

            //disable the sensor colliders
            if(visionSensor != null)
            {
                visionSensor.gameObject.SetActive(false);
            }
            if(hearingSensor != null)
            {
                hearingSensor.gameObject.SetActive(false);
            }

            //disable the aim ik
            SetAimIK setAimIK = gameObject.GetComponentInChildren<SetAimIK>();
            if(setAimIK != null)
            {
                setAimIK.aimIK.enabled = false;
                setAimIK.limbIK.enabled = false;
                setAimIK.secondHandOnGun.enabled = false;
                setAimIK.aimController.enabled = false;
                setAimIK.enabled = false;
            }

            //release the puppet master pins
            if(puppetMaster != null)
            {
                // A pinWeight of 0 stops pinning the muscles to the animated pose, a mappingWeight
                // of 1 makes the visible character follow the ragdoll fully, and a muscleWeight of
                // 0.4 leaves the muscles at reduced strength; the puppet object is then activated.
                puppetMaster.pinWeight = 0f;
                puppetMaster.mappingWeight = 1f;
                puppetMaster.muscleWeight = 0.4f;
                puppetMaster.gameObject.SetActive(true);
            }
        }

        public bool IsDead()
        {
            return isDead;
        }

        public void Injury()
        {
            animator.SetTrigger("Injury");
        }

        public void Update()
        {
            // The animator's local position is zeroed every frame, which holds the animated model
            // at its parent's origin.
            animator.transform.localPosition = new Vector3(0f, 0f, 0f);

            // deadTime counts the seconds since death, and removeColliders is a one-shot latch, so
            // the Dead state is set once, on the first frame past 5 seconds (about frame 301 at 60
            // fps).
            if(isDead && puppetMaster != null)
            {
                deadTime += Time.deltaTime;
                puppetMaster.gameObject.SetActive(true);

                if(deadTime > 5f && removeColliders == false)
                {
                    removeColliders = true;
                    puppetMaster.state = PuppetMaster.State.Dead;
                }
            }
        }

        public bool HasEquipedItem()
        {
            if(equipedItem != null)
            {
                return true;
            }
            return false;
        }

        public ItemRef GetEquipedItem()
        {
            return equipedItem;
        }

        public void SetEquipedItem(ItemRef itemRef)
        {
            equipedItem = itemRef;
        }

        public GameObject GetEquipedGameObject()
        {
            return equipedGameObject;
        }

        public void SetEquipedGameObject(GameObject obj)
        {
            equipedGameObject = obj;
        }

        public bool HasRangedWeapon()
        {
            ItemRef itemRef = GetEquipedItem();
            // This check and HasMeleeWeapon read only the item's category, and a null equipped
            // item gives false.
            if(itemRef != null && itemRef.item.category == ItemType.firearm)
            {
                return true;
            }
            return false;
        }

        public bool HasMeleeWeapon()
        {
            ItemRef itemRef = GetEquipedItem();
            if(itemRef != null && itemRef.item.category == ItemType.handWeapon)
            {
                return true;
            }
            return false;
        }

        public bool HasAmmo()
        {
            if(HasRangedWeapon() == false)
            {
                return false;
            }

            ItemRef itemRef = GetEquipedItem();
            if(itemRef == null)
            {
                return false;
            }

            // A firearm-category item is expected to be held as an ItemFirearmRef; the direct cast
            // throws InvalidCastException for any other type.
            ItemFirearmRef firearmRef = (ItemFirearmRef)itemRef;
            if(firearmRef == null)
            {
                return false;
            }

            if(firearmRef.ammo > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With no argument the equipped item is checked, and its item must be an ItemBaseFirearm,
        /// since the direct cast throws for any other type. The method only tests whether the
        /// container holds at least one entry whose title matches the ammo type's title, not how
        /// many; an empty inventory gives false.
        /// </summary>
        public bool HasSpareAmmo(ItemRef itemRef = null)
        {
            if(itemRef == null)
            {
                itemRef = GetEquipedItem();
            }
            if(itemRef == null)
            {
                return false;
            }
            ItemBaseFirearm firearm = (ItemBaseFirearm)itemRef.item;
            if(firearm == null)
            {
                return false;
            }
            ItemContainer itemContainer = GetComponent<ItemContainer>();
            if(itemContainer == null)
            {
                return false;
            }
            for(int i = 0; i < itemContainer.inventory.Count; i++)
            {
                if(itemContainer.inventory[i].item.title == firearm.ammoType.title)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsEnemy(Transform objTransform)
        {
            // The search starts at objTransform itself, so any child object of a character finds
            // it. Non-characters and dead characters are never enemies, and the final decision
            // belongs to this character's Faction, given the other faction's title.
            CharacterController character = objTransform.GetComponentInParent<CharacterController>();
            if(character == null)
            {
                return false;
            }
            if(character.IsDead())
            {
                return false;
            }


            return faction.IsEnemy(character.faction.title);
        }

        /// <summary>
        /// Two passes give firearms priority: the first firearm with matching ammo in the inventory
        /// wins, otherwise the first hand weapon, otherwise null. With an inventory of [knife,
        /// pistol] and pistol ammo present, the pistol is returned even though the knife comes
        /// first; without that ammo, the knife is returned.
        /// </summary>
        public ItemRef GetEquipableWeapon()
        {
            ItemContainer itemContainer = GetComponent<ItemContainer>();
            if(itemContainer == null)
            {
                return null;
            }
            for(int i = 0; i < itemContainer.inventory.Count; i++)
            {
                if(itemContainer.inventory[i].item.category == ItemType.firearm && HasSpareAmmo(itemContainer.inventory[i]))
                {
                    return itemContainer.inventory[i];
                }
            }
            for(int i = 0; i < itemContainer.inventory.Count; i++)
            {
                if(itemContainer.inventory[i].item.category == ItemType.handWeapon)
                {
                    return itemContainer.inventory[i];
                }
            }
            return null;
        }

        public float GetAttackDistance(ItemRef itemRef = null)
        {
            // With no argument the equipped item is measured; no item, or an item that is neither
            // a firearm nor a hand weapon, gives 0.8.
            if(itemRef == null)
            {
                itemRef = GetEquipedItem();
            }
            if(itemRef == null)
            {
                return 0.8f;
            }

            if(itemRef.item.category == ItemType.firearm)
            {
                ItemBaseFirearm firearm = (ItemBaseFirearm)itemRef.item;
                // A firearm's attack distance is the midpoint between halfDistance and
                // maxDistance: halfDistance 10 and maxDistance 30 give (30 - 10) / 2 + 10 = 20.
                return ((firearm.maxDistance - firearm.halfDistance) / 2f) + firearm.halfDistance;
            }
            else if(itemRef.item.category == ItemType.handWeapon)
            {
                ItemBaseHandWeapon handWeapon = (ItemBaseHandWeapon)itemRef.item;
                return handWeapon.attackDistance;
            }
            else
            {
                return 0.8f;
            }
        }

        public void RemoveColliders()
        {
            // A character without a PuppetMaster is left unchanged.
            if(puppetMaster != null)
            {
                puppetMaster.state = PuppetMaster.State.Frozen;
            }
        }
    }
}
