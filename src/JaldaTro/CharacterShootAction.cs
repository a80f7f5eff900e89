/*
 * Fires the character's equipped firearm as an action: Start ends at once when nothing or a
 * non-firearm is equipped, otherwise fires if ready, and Update waits until the weapon becomes
 * ready.
 */
using UnityEngine;

namespace JaldaTro
{
	public class CharacterShootAction: IAction
	{
		

		public CharacterShootAction(CharacterController character)
		{
			this.character = character;
		}

		public void Start()
		{
			if (!character.HasEquipedItem())
			{
				this.isDone = true;
				return;
			}
			if (character.GetEquipedItem().item.category != ItemType.firearm)
			{
				this.isDone = true;
				return;
			}
			firearm = character.GetEquipedGameObject().GetComponent<Firearm>();
			// The Pistol flag is set on every shot so the animator matches the current weapon
			// type.
			if (((ItemBaseFirearm)firearm.itemFirearmRef.item).firearmType == FirearmType.pistol)
			{
				character.animator.SetBool("Pistol", true);
			}
			else
			{
				character.animator.SetBool("Pistol", false);
			}
			if (firearm.isReady)
			{
				firearm.Fire();
				// The attack animation plays only while ammo remains after Fire returns.
				if (firearm.itemFirearmRef.ammo > 0)
				{
					character.animator.SetTrigger("Attack");
				}
				this.isDone = true;
			}

		}
		public void Update()
		{
			if (firearm.isReady && !isDone)
			{
				firearm.Fire();
				isDone = true;
			}

		}
		public void End()
		{
		}
		public bool IsDone()
		{
			return this.isDone;
		}
		private CharacterController character;
		private Firearm firearm;
		private bool isDone;

	}
}
