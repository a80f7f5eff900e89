/*
 * Drives one character through its whole life. Awake checks the inspector wiring. Start waits for
 * GameManager, then restores, registers or removes the character by its saved record. Update walks
 * a NavMesh path while moveSpeed is nonzero, and OnDestroy writes the state back. The agent only
 * plans the path, because MoveToPosition stops it from moving or turning the transform; FollowPath
 * turns toward the agent's steering target and feeds speed to the Animator. Equipping, combat and
 * pickup work through a held prefab and Animator parameters, and CharacterData is the snapshot
 * that DataManager keeps under the name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class CharacterController : SerializedMonoBehaviour
    {
        /// <summary>
        /// Key for this character's record in DataManager. It hides the inherited Object.name, so
        /// gameObject.name is a separate value.
        /// </summary>
        public string name;
        public Factions faction;
        public int hitpoints;
        /// <summary>
        /// If this is left at 0 in the inspector, Awake fills it from hitpoints.
        /// </summary>
        public int maxHitPoints;
        public bool isDead;
        /// <summary>
        /// Passed to ItemWeapon.Setup for each held weapon object spawned under the right hand.
        /// </summary>
        public float scaleMultiplier = 10f;
        /// <summary>
        /// Slerp factor per second: at 60 fps, 5 moves about 0.083 of the remaining angle each
        /// frame.
        /// </summary>
        public float rotationSmooth = 5f;
        public List<ItemRef> inventory;

        public Animator animator;
        public NavMeshAgent navMeshAgent;
        public GameObject RighHand;
        public GameObject LeftHand;
        public GameObject hitPrefab;
        
        /// <summary>
        /// Set when the character touches an object tagged Item, cleared when that same object
        /// leaves, and consumed by GetItem.
        /// </summary>
        public WorldItem itemInReach;
        /// <summary>
        /// The spawned held instance. equipedItem below is the inventory record it came from.
        /// </summary>
        public HoldableItem equipedHoldableItem;
        public ItemRef equipedItem;
        /// <summary>
        /// Read by OnAnimatorIK. It is set from the held item in EquipWeapon and cleared by
        /// UnEquipItem.
        /// </summary>
        public bool useIK;
        public Transform targetIK;
        /// <summary>
        /// Nonzero means Update keeps following the agent's path; Stop sets it back to zero.
        /// </summary>
        public float moveSpeed;
        
        public Vehicle vehicle;
        public bool inVehicle;

        // Set when the saved state places this character in another scene; its destroy then leaves
        // that state as it is.
        bool belongsElsewhere;

        #region Initializers

        /// <summary>
        /// Logs wiring problems but repairs none of them; only maxHitPoints gets a value assigned
        /// here.
        /// </summary>
        private void Awake()
        {
            if ( name == "" || name == null )
            {
                Debug.LogError( "Character has no name! (" + gameObject.name + ")" );
            }

            if ( animator == null )
            {
                Debug.LogError( "Character " + name + " has no Animator component!" );
            }
            else if ( animator.gameObject != this.gameObject )
            {
                Debug.LogError( "Character " + name + " has an invalid Animator component!" );
            }

            if ( navMeshAgent == null )
            {
                Debug.LogError( "Character " + name + " has no NavMeshAgent component!" );
            }
            else if ( navMeshAgent.gameObject != this.gameObject )
            {
                Debug.LogError( "Character " + name + " has an invalid NavMeshAgent component!" );
            }

            // The root comparison requires both hands to sit in this character's own hierarchy.
            if ( RighHand == null )
            {
                Debug.LogError( "Character " + name + " has no Righ Hand GameObject set!" );
            }
            else if ( RighHand.transform.root != transform.root )
            {
                Debug.LogError( "Character " + name + "'s Righ Hand is invalid!" );
            }

            if ( LeftHand == null )
            {
                Debug.LogError( "Character " + name + " has no Left Hand GameObject set!" );
            }
            else if ( LeftHand.transform.root != transform.root )
            {
                Debug.LogError( "Character " + name + "'s Left Hand is invalid!" );
            }

            if ( hitPrefab == null )
            {
                Debug.LogError( "Character " + name + " has no hitprefab set!" );
            }

            // Example: hitpoints 100 and maxHitPoints 0 give maxHitPoints 100, so the health bar
            // starts full.
            if ( maxHitPoints == 0 )
            {
                maxHitPoints = hitpoints;
            }
        }
        #endregion

        #region LifeCycle

        /// <summary>
        /// Loading in Start rather than Awake lets GameManager and its DataManager finish their own
        /// Awake first; a game scene loaded alongside a level opened directly arrives a frame later.
        /// </summary>
        private IEnumerator Start()
        {
            while ( GameManager.instance == null )
            {
                yield return null;
            }
            // This may destroy the character if its record names another scene.
            LoadCharacterData();
        }

        private void OnDestroy()
        {
            // A normal destroy, such as a scene unload, saves the latest snapshot under this
            // character's name.
            if ( !belongsElsewhere )
            {
                SaveCharacterData();
            }
        }

        private void Update()
        {
            if ( moveSpeed != 0f )
            {
                FollowPath( moveSpeed );
            }
        }

        /// <summary>
        /// Clearing these bools every frame turns them into one-frame pulses for the values that
        /// Fire and Damage set.
        /// </summary>
        private void LateUpdate()
        {
            animator.SetBool( "Attack", false );
            animator.SetBool( "Injury", false );
        }
        #endregion

        #region ControllerActions

        /// <summary>
        /// The Animator gets the speed. While the agent runs, its internal position is pulled back
        /// to the transform, because updatePosition is off after MoveToPosition.
        /// </summary>
        public void Move( float speed )
        {
            animator.SetFloat( "speed", speed );

            if ( navMeshAgent.isStopped == false )
            {
                navMeshAgent.nextPosition = this.transform.position;
            }
        }

        /// <summary>
        /// Checks run in order: no agent, a pending path, no path, an empty path (stop), a stopped
        /// agent, then arrival. Only after all of these does it turn toward the next corner and set
        /// speed.
        /// </summary>
        public void FollowPath( float moveSpeed )
        {
            if ( navMeshAgent == null )
                return;

            if ( navMeshAgent.pathPending )
                return;

            if ( navMeshAgent.path == null )
            {
                Debug.Log( "No path" );
                return;
            }
            else if ( navMeshAgent.path.corners.Length == 0 )
            {
                Stop();
                return;
            }

            if ( navMeshAgent.isStopped == true )
                return;

            // Följer pathen för navmesh
            if ( navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance )
            {
                // On arrival, the agent is halted and its path cleared. Stop then zeroes
                // moveSpeed, so Update stops calling this method.
                navMeshAgent.isStopped = true;
                navMeshAgent.ResetPath();

                Stop();

                return;
            }

            TurnToPoint( navMeshAgent.steeringTarget );
            Move( moveSpeed );
        }

        /// <summary>
        /// Sets the destination and hands movement and rotation over to this script. The nonzero
        /// speed makes Update start following the path on the next frame.
        /// </summary>
        public void MoveToPosition( Vector3 targetPos, float newMoveSpeed )
        {
            navMeshAgent.destination = targetPos;
            navMeshAgent.updatePosition = false;
            navMeshAgent.updateRotation = false;
            navMeshAgent.isStopped = false;

            moveSpeed = newMoveSpeed;
        }

        /// <summary>
        /// Affects only the animation speed and moveSpeed. The agent keeps its path and isStopped
        /// state; StopAll halts it as well.
        /// </summary>
        public void Stop()
        {
            if ( moveSpeed != 0f )
            {
                animator.SetFloat( "speed", 0f );
                moveSpeed = 0f;
            }
        }

        public void StopAll()
        {
            Stop();

            if ( navMeshAgent.isStopped == false )
            {
                navMeshAgent.isStopped = true;
            }
        }

        public void Turn( float angle )
        {
            if ( isDead ) return;

            Quaternion targetRot = Quaternion.Euler( 0f, angle, 0f );
            // Eases toward the yaw angle a bit on each call, so it must be called every frame to
            // finish the turn.
            transform.rotation = Quaternion.Slerp( this.transform.rotation, targetRot, Time.deltaTime * rotationSmooth );
        }

        public void TurnToPoint( Vector3 target )
        {
            if ( isDead ) return;

            Vector3 relativePosition = ( target - this.transform.position ).normalized;

            // Guards LookRotation, which cannot use a zero direction when the target is at the
            // character's own position.
            if ( relativePosition == Vector3.zero )
                return;

            Quaternion targetQuaterion = Quaternion.LookRotation( relativePosition );
            this.transform.rotation = Quaternion.Slerp( transform.rotation, targetQuaterion, Time.deltaTime * rotationSmooth );
            // Keeps only the yaw from the blend, so a target above or below never tilts the
            // character.
            this.transform.rotation = Quaternion.Euler( 0f, this.transform.rotation.eulerAngles.y, 0f );
        }

        /// <summary>
        /// Snaps to face the target at once, pitch included, unlike the eased, yaw-only
        /// TurnToPoint.
        /// </summary>
        public void RotateToPoint( Vector3 target )
        {
            if ( isDead ) return;

            Vector3 relativePosition = ( target - this.transform.position ).normalized;
            this.transform.rotation = Quaternion.LookRotation( relativePosition );
        }
        #endregion

        #region ItemActions

        public void EquipItem( ItemRef itemRef )
        {
            // A record with no item acts as an unequip request.
            if ( itemRef.item == null )
            {
                UnEquipItem();

                return;
            }

            // Non-weapon items are only recorded as equipped; no held object is spawned for them.
            if ( itemRef.item.category == ItemType.weapon )
            {
                EquipWeapon( itemRef );
            }

            // Recorded after EquipWeapon, whose unequip writes back the weapon it replaces.
            equipedItem = itemRef;
        }

        /// <summary>
        /// Writes the equipped record back into the inventory entry of the same item name, then
        /// removes the held object, IK and the weapon animation mode.
        /// </summary>
        public void UnEquipItem()
        {
            if ( equipedItem == null )
            {
                return;
            }

            if ( equipedItem.item == null )
            {
                return;
            }

            UpdateItemInInventory( equipedItem );

            equipedItem = null;

            if ( equipedHoldableItem != null )
            {
                Destroy( equipedHoldableItem.gameObject );
            }
            equipedHoldableItem = null;

            useIK = false;
            targetIK = null;

            animator.SetInteger( "Mode", 0 );
        }

        /// <summary>
        /// Equipping the weapon already held returns early, so it is not spawned twice. Any other
        /// held item is unequipped first.
        /// </summary>
        public void EquipWeapon( ItemRef itemRef )
        {
            if ( equipedHoldableItem != null )
            {
                if ( equipedHoldableItem.itemName == itemRef.item.name ) return;

                UnEquipItem();
            }

            equipedItem = itemRef;

            // Assumes every item of weapon category is an ItemWeapon asset.
            ItemWeapon itemWeapon = ( ItemWeapon )itemRef.item;

            if ( itemWeapon.holdablePrefab == null )
            {
                Debug.LogWarning( "The item '" + itemRef.item.name + "' has no holdable prefab." );
            }

            // Parented to the right hand so the weapon follows the hand bone.
            GameObject holdableObj = Instantiate( itemWeapon.holdablePrefab, RighHand.transform );
            equipedHoldableItem = holdableObj.GetComponent<HoldableItem>();

            itemWeapon.Setup( holdableObj, scaleMultiplier );

            if ( equipedHoldableItem.useIK )
            {
                useIK = true;

                if ( equipedHoldableItem.targetIK != null )
                {
                    targetIK = equipedHoldableItem.targetIK;
                }
                else
                {
                    Debug.LogError( "Could not find IK target in HoldableItem " + equipedHoldableItem.name );
                }
            }

            // The weapon's animationMode selects the Animator pose; UnEquipItem resets it to 0.
            animator.SetInteger( "Mode", itemWeapon.animationMode );
        }

        #endregion

        #region InventoryActions

        /// <summary>
        /// Turns the world item in reach into a new inventory record: the library item found by
        /// name plus the world item's quantity. Its saved record is then updated, and the world
        /// object is removed.
        /// </summary>
        public void GetItem() // pick up item
        {
            if ( itemInReach != null )
            {
                Item item = GameManager.instance.itemLibrary.GetItemByName( itemInReach.itemName );

                Debug.Log( "Picking up item " + item.name );

                ItemRef itemRef = new ItemRef();
                itemRef.item = item;
                itemRef.quantity = itemInReach.quantity;

                inventory.Add( itemRef );
                // The record of a carried item places it in no scene, so it does not lie here again.
                ItemData itemData = itemInReach.GenerateItemData( false );
                itemData.scene = "";
                GameManager.instance.dataManager.AddItemData( itemData );
                itemInReach.belongsElsewhere = true;
                Destroy( itemInReach.gameObject );
                itemInReach = null;
            }
        }

        /// <summary>
        /// Only starts the Pickup animation; the inventory is changed by GetItem.
        /// </summary>
        public void PickupItem()
        {
            animator.SetTrigger( "Pickup" );
        }

        /// <summary>
        /// Matches by item name alone, whatever the quantity.
        /// </summary>
        public bool HasItemInInventory( Item item )
        {
            for ( int i = 0; i < inventory.Count; i++ )
            {
                if ( inventory[ i ].item.name == item.name )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the first entry with the same item name and the exact same quantity. Example:
        /// holding pistol ×1, removing pistol ×2 changes nothing.
        /// </summary>
        public void RemoveItemFromInventory( ItemRef itemRef )
        {
            if ( itemRef == null )
            {
                return;
            }

            for ( int i = 0; i < inventory.Count; i++ )
            {
                if ( inventory[ i ].item.name == itemRef.item.name && inventory[ i ].quantity == itemRef.quantity )
                {
                    inventory.RemoveAt( i );

                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the first entry with the same name by the given record, so the list then holds
        /// that very object. With no match, nothing is added.
        /// </summary>
        public void UpdateItemInInventory( ItemRef itemRef )
        {
            for ( int i = 0; i < inventory.Count; i++ )
            {
                if ( inventory[ i ].item.name == itemRef.item.name == true )
                {
                    inventory[ i ] = itemRef;

                    return;
                }
            }
        }
        #endregion

        #region CombatActions

        /// <summary>
        /// Only starts the attack animation, and only with a held Firearm; Shoot is what calls the
        /// firearm. A ready firearm also stops movement.
        /// </summary>
        public void Fire()
        {
            if ( isDead )
            {
                return;
            }

            if ( equipedItem == null || equipedItem.item == null )
            {
                return;
            }

            if ( equipedItem.item.category != ItemType.weapon )
            {
                return;
            }

            Firearm firearm = equipedHoldableItem.GetComponent<Firearm>();

            if ( firearm != null )
            {
                if ( firearm.isReady == true )
                {
                    Stop();
                }

                animator.SetBool( "Attack", true );
            }
        }

        public void Shoot()
        {
            Firearm firearm = equipedHoldableItem.GetComponent<Firearm>();
            if ( firearm != null )
            {
                firearm.Fire();
            }
        }

        /// <summary>
        /// Dead characters ignore further damage. Example: 10 hitpoints and 15 damage leave -5,
        /// which fires Death and OnDeath. The bar then shows -5 against the maximum.
        /// </summary>
        public void Damage( int damagePoints )
        {
            if ( isDead )
            {
                return;
            }

            hitpoints -= damagePoints;

            if ( hitpoints > 0 )
            {
                animator.SetBool( "Injury", true );
            }
            else
            {
                animator.SetTrigger( "Death" );
                isDead = true;

                OnDeath();
            }

            GameManager.instance.uiManager.barChartManager.ShowBarChart( this.transform, hitpoints, maxHitPoints, true );
        }

        /// <summary>
        /// Removing the Rigidbody and making the capsule a trigger keeps the body from blocking or
        /// being pushed.
        /// </summary>
        public void OnDeath()
        {
            Destroy( gameObject.GetComponent<Rigidbody>() );

            gameObject.GetComponent<CapsuleCollider>().isTrigger = true;

            if ( equipedHoldableItem != null )
            {
                Item item = GameManager.instance.itemLibrary.GetItemByName( equipedHoldableItem.itemName );
                // The dropped world copy appears where the held object was, before UnEquipItem
                // destroys the held object.
                Instantiate( item.prefab, equipedHoldableItem.transform.position, equipedHoldableItem.transform.rotation );

                UnEquipItem();

                ItemRef itemRef = new ItemRef();
                itemRef.item = item;
                itemRef.quantity = 1;

                // UnEquipItem has just written the equipped record back to the inventory. This
                // removes one entry of that item with quantity 1.
                RemoveItemFromInventory( itemRef );

                equipedItem = null;
            }
        }

        /// <summary>
        /// Spawns the library prefab at the character's feet and removes the matching inventory
        /// entry by name and quantity.
        /// </summary>
        public void DropItem( ItemRef itemRef )
        {

            Instantiate( GameManager.instance.itemLibrary.GetItemByName( itemRef.item.name ).prefab, this.transform.position, this.transform.rotation );
            RemoveItemFromInventory( itemRef );
        }
        #endregion

        #region EventTriggers

        public void OnCollisionEnter( Collision collision )
        {
            if ( collision.gameObject.tag == "Item" )
            {
                itemInReach = collision.gameObject.GetComponent<WorldItem>();
            }

            if ( collision.gameObject.tag == "Bullet" )
            {
                // The Bullet's own damage value is applied, so every object tagged Bullet needs a
                // Bullet component.
                Damage( collision.gameObject.GetComponent<Bullet>().damage );
            }

        }

        public void OnCollisionExit( Collision collision )
        {
            // Only the object currently in reach clears it; leaving any other contact keeps the
            // reference.
            if ( itemInReach != null )
            {
                if ( collision.gameObject == itemInReach.gameObject )
                {
                    itemInReach = null;
                }
            }
        }
        #endregion

        // Simple inverse kinematics
        private void OnAnimatorIK( int layerIndex )
        {
            // Pulls the left hand toward the held item's IK target at weight 0.8, position only.
            // Unity calls this only on layers with IK Pass on.
            if ( useIK == true )
            {
                animator.SetIKPositionWeight( AvatarIKGoal.LeftHand, 0.8f );
                animator.SetIKPosition( AvatarIKGoal.LeftHand, targetIK.position );
            }
        }

        #region AnimatorEvents

        public void FootR()
        {
            // Called from animation events. The first Setup argument scales with moveSpeed, so a
            // speed of 3 passes 6.
            SoundTrigger sound = Instantiate( GameManager.instance.soundTringerPrefab, this.transform.position, this.transform.rotation ).GetComponent<SoundTrigger>();

            sound.Setup( moveSpeed * 2, gameObject, SoundType.footstep, 0.4f );
        }

        public void FootL()
        {
            SoundTrigger sound = Instantiate( GameManager.instance.soundTringerPrefab, this.transform.position, this.transform.rotation ).GetComponent<SoundTrigger>();

            sound.Setup( moveSpeed * 2, gameObject, SoundType.footstep, 0.4f );
        }
        #endregion

        #region Save

        /// <summary>
        /// The new record has its own list, but it holds the same ItemRef objects as the live
        /// inventory and equipped slot.
        /// </summary>
        public CharacterData GenerateCharacterData()
        {
            CharacterData characterData = new CharacterData();

            characterData.scene = GameManager.instance.GetCurrentSceneName();
            characterData.name = name;
            characterData.position = transform.position;
            characterData.rotation = transform.rotation;
            characterData.faction = faction;
            characterData.hitpoints = hitpoints;
            characterData.maxHitPoints = maxHitPoints;
            characterData.isDead = isDead;
            characterData.equipedItem = equipedItem;

            for ( int i = 0; i < inventory.Count; i++ )
            {
                characterData.inventory.Add( inventory[ i ] );
            }

            return characterData;
        }

        /// <summary>
        /// There are three outcomes. A record in this scene is applied. A record in another scene
        /// marks this copy as belonging elsewhere and destroys it. No record registers the current
        /// inspector state.
        /// </summary>
        public void LoadCharacterData()
        {
            DataManager dataManager = GameManager.instance.dataManager;

            if ( dataManager.IsCharacterRegistered( name ) )
            {
                if ( dataManager.IsCharacterRegisteredInScene( name, GameManager.instance.GetCurrentSceneName() ) )
                {
                    CharacterData characterData = dataManager.GetCharacterData( name );
                    ChangeState( characterData );
                }
                else
                {
                    belongsElsewhere = true;
                    Destroy( this.gameObject );
                }
            }
            else
            {
                dataManager.AddCharacterData( GenerateCharacterData() );
            }
        }

        public void SaveCharacterData()
        {
            GameManager.instance.dataManager.AddCharacterData( GenerateCharacterData() );
        }

        /// <summary>
        /// The saved inventory already holds the items given in the scene, so it replaces them.
        /// </summary>
        private void ChangeState( CharacterData characterData )
        {
            // The saved name replaces the inspector one; both match, because the record was found
            // by that name.
            name = characterData.name;
            transform.position = characterData.position;
            transform.rotation = characterData.rotation;
            faction = characterData.faction;
            hitpoints = characterData.hitpoints;
            maxHitPoints = characterData.maxHitPoints;
            isDead = characterData.isDead;
            equipedItem = characterData.equipedItem;

            inventory.Clear();
            for ( int i = 0; i < characterData.inventory.Count; i++ )
            {
                inventory.Add( characterData.inventory[ i ] );
            }

            if ( isDead )
            {
                // A character saved as dead loses its held object and AI behavior, and goes
                // straight to the Dead animation state.
                equipedItem = null;

                if ( equipedHoldableItem != null )
                {
                    Destroy( equipedHoldableItem.gameObject );
                }
                equipedHoldableItem = null;

                animator.SetTrigger( "Dead" );
                useIK = false;

                BehaviorBasic behavBasic = gameObject.GetComponent<BehaviorBasic>();

                if ( behavBasic != null )
                {
                    behavBasic.enabled = false;
                }
            }
            else if ( equipedItem != null && equipedItem.item != null && equipedItem.item.category == ItemType.weapon )
            {
                // A living character gets back its weapon's held object, which Fire and Shoot use.
                EquipWeapon( equipedItem );
            }
        }
        #endregion
    }

    #region Save
    /// <summary>
    /// The snapshot DataManager stores. AddCharacterData keeps one record per name.
    /// </summary>
    [System.Serializable]
    public class CharacterData
    {
        public string scene;
        public string name; // Unique key
        public Vector3 position;
        public Quaternion rotation;
        public Factions faction;
        public int hitpoints;
        public int maxHitPoints;
        public bool isDead;
        public ItemRef equipedItem;
        public List<ItemRef> inventory = new List<ItemRef>();
    }
    #endregion
}
