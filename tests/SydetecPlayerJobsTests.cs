/*
 * Drives the Sydetec sandbox level through scripted input lines and checks the game state that
 * results. Each test calls Start for a fresh level, feeds mouse, key, button, wait and frame
 * commands through Type, and reads state from GameManager.instance, named scene objects and UI
 * components. Screen-pixel constants turn into world points through the camera mapping. The first
 * group checks what the player can do: walk, hover, click, manage the inventory, equip, shoot and
 * make sounds. The second checks the rules behind those actions: default actions, faction
 * hostility, slot swaps, drops and equipment records. Several tests aim with Mouse at a
 * character's current position because NPCs move toward the player's footsteps between inputs.
 */
using System.Linq;
using Sydetec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = Sydetec.CharacterController;

namespace Game.Tests
{
    /// The player's jobs in the Sydetec level "sandbox" (which loads "game"), driven by the start's input lines.
    /// Top-down camera: world (x, z) is at screen pixel (960 + 50x, 540 + 50z).
    public class SydetecPlayerJobsTests
    {
        /// <summary>
        /// By the camera mapping these pixels are world points: Pistol at (2, -2), Criminal at (6,
        /// 6), Civilian at (-6, 5) and Photo at (0, 4). For example, 1060 = 960 + 50·2 and 440 =
        /// 540 + 50·(−2).
        /// </summary>
        const string Pistol = "mouse 1060 440", Criminal = "mouse 1260 840", Civilian = "mouse 660 790", Photo = "mouse 960 740";

        /// <summary>
        /// Clicking the pistol makes the player walk from the origin about 2.8 units to it and pick
        /// it up, and the 2-second wait covers the walk. Callers expect the pistol in the first
        /// toolbelt slot.
        /// </summary>
        static void PickUpPistol() => Type(Pistol, "click", "wait 2");

        // ---- jobs ----

        [Fact]
        public void PlayerWalksByKeysAndToTheClickedFloorWithTheMarkerShown()
        {
            GameManager gm = Start();
            // Holding W for one second moves the player 2 units along z, checked to one decimal
            // place.
            Type("key W down", "wait 1", "key W up");
            Assert.Equal(2f, gm.playerCharacter.transform.position.z, 1);
            // Pixel (560, 340) is world (-8, -4), which is where the marker must sit.
            Type("mouse 560 340", "click");
            GameObject marker = gm.playerController.Marker;
            Assert.True(marker.activeSelf);
            Assert.True(Vector3.Distance(new Vector3(-8f, 0f, -4f), marker.transform.position) < 0.01f);
            // Seven seconds cover the walk to (-8, -4), and arriving within 0.6 units hides the
            // marker again.
            Type("wait 7");
            Assert.True(Vector3.Distance(gm.playerCharacter.transform.position, new Vector3(-8f, 0f, -4f)) < 0.6f);
            Assert.False(marker.activeSelf);
        }

        [Fact]
        public void HoverOutlinesByFriendEnemyObjectAndClueSetsTheCursorAndShowsTheHealthBar()
        {
            Start();
            EasyOutlineSystem outline = Camera.main.GetComponent<EasyOutlineSystem>();
            Image pointer = Get<Image>("MousePointer");
            // "frames 1" lets one frame run so the outline, cursor and bar react to the hover
            // before they are read.
            Type(Criminal, "frames 1");
            Assert.Equal(GameManager.instance.enemyColor, outline.outlineColor);
            Assert.Equal("cursor crosshair", pointer.sprite.name);
            // The same cursor keeps its sprite from frame to frame.
            Sprite crosshair = pointer.sprite;
            Type("frames 1");
            Assert.Same(crosshair, pointer.sprite);
            UiBarChart bar = Object.FindObjectsOfType<UiBarChart>().Single();
            Assert.Equal("Criminal", bar.target.name);
            // The criminal starts at 10 hit points, so two 5 HP pistol shots take him to 5 and
            // then kill him, as ShotsHitLowerHitPointsShowTheBarAndKill checks.
            Assert.Equal(10f, bar.valueForeground);
            Type(Civilian, "frames 1");
            Assert.Equal(GameManager.instance.friendColor, outline.outlineColor);
            Assert.Equal("cursor dialog", pointer.sprite.name);
            Type(Pistol, "frames 1");
            Assert.Equal(GameManager.instance.objectColor, outline.outlineColor);
            Assert.Equal("cursor pick", pointer.sprite.name);
            Type(Photo, "frames 1");
            Assert.Equal(GameManager.instance.clueColor, outline.outlineColor);
            Assert.Equal("cursor look", pointer.sprite.name);
            // Moving from the civilian to empty floor at (-8, -4) clears the outline, resets the
            // cursor and removes the civilian's health bar.
            Type(Civilian, "mouse 560 340", "frames 1");
            Assert.Empty(outline.rendererList);
            Assert.Equal("cursor default", pointer.sprite.name);
            Assert.DoesNotContain(Object.FindObjectsOfType<UiBarChart>(), b => b.target.name == "Civilian");
        }

        [Fact]
        public void ClickRunsTheDefaultActionAndEachContextMenuButtonRunsItsAction()
        {
            Start();
            // Right-clicking the civilian opens a context menu with one button for each of its
            // actions, Dialog and LookAt.
            Type(Civilian, "click right");
            Assert.Equal(new[] { "Talk", "Look At" }, Object.FindObjectsOfType<ContextMenuButton>().Select(b => b.buttonText.text));
            // The click at (760, 730) lands on the "Look At" button: the menu closes and the
            // civilian's description becomes the message.
            Type("mouse 760 730", "click", "wait 4");
            Assert.Empty(Object.FindObjectsOfType<ContextMenuButton>());
            Assert.Equal(new[] { "A nervous local in a grey coat." }, Messages());
            // The civilian went toward the criminal's footsteps: the mouse follows her.
            Mouse(Get<CharacterController>("Civilian").transform.position, F);
            // A plain click runs the default action, Dialog, which posts the civilian's line.
            Type("click", "wait 1");
            Assert.Equal("Civilian: Evening, detective. Mind the man by the crates.", Messages().Last());
        }

        [Fact]
        public void ClickingATalkerThatOffersNothingLeavesItAlone()
        {
            GameManager gm = Start();
            // Pixel (510, 590) is world (-9, 1), a talker with no actions. The player stays at the
            // origin with no action queued, and a right-click opens no menu.
            Type("mouse 510 590", "click", "wait 6");
            Assert.Equal(Vector3.zero, gm.playerCharacter.transform.position);
            Assert.False(gm.playerController.behavior.hasAction);
            Type("click right");
            Assert.Empty(Object.FindObjectsOfType<ContextMenuButton>());
        }

        /// <summary>
        /// Each activity message carries a size-tagged prefix, and only the text after
        /// "&lt;/size&gt; " (8 characters) is kept, so tests compare just the spoken or described
        /// words.
        /// </summary>
        static string[] Messages() => GameManager.instance.activityMessageController.messages.Select(m => m.text.Substring(m.text.IndexOf("</size> ") + 8)).ToArray();

        [Fact]
        public void ClickingAWorldItemPicksItUpIntoTheToolbelt()
        {
            GameManager gm = Start();
            // The picked-up item is no longer found in the scene and goes to the toolbelt, not to
            // the character's inventory list.
            PickUpPistol();
            Assert.Null(GameObject.Find("Pistol"));
            InventorySlotUi slot = gm.uiManager.inventoryUi.toolbeltSlots[0];
            Assert.Equal("Pistol", slot.itemRef.item.name);
            Assert.Equal("Pistol icon", slot.iconUi.sprite.name);
            Assert.Empty(gm.playerCharacter.inventory);
        }

        [Fact]
        public void InventoryOpensShowsCreditsAndTooltipAndItemsDragBetweenSlots()
        {
            GameManager gm = Start();
            PickUpPistol();
            Type("key I");
            Assert.True(gm.uiManager.inventory.activeSelf);
            Assert.Equal("<sprite=0>100", gm.uiManager.inventoryUi.creditsText.text);
            // (810, 60) is the first toolbelt slot, and hovering there for a second shows the
            // tooltip with the pistol's 5 HP damage.
            Type("mouse 810 60", "wait 1");
            Assert.True(gm.uiManager.tooltip.activeSelf);
            Assert.Equal("Pistol", gm.uiManager.tooltipController.titleText.text);
            Assert.Equal("5 HP", gm.uiManager.tooltipController.damageText.text);
            // Dragging from that slot to (1450, 400) moves the item into the first bag slot and
            // empties the toolbelt slot.
            Type("mousedown", "mouse 1450 400", "mouseup");
            Assert.Null(gm.uiManager.inventoryUi.toolbeltSlots[0].itemRef);
            Assert.Equal("Pistol", gm.uiManager.inventoryUi.inventorySlots[0].itemRef.item.name);
            Type("key I");
            Assert.False(gm.uiManager.inventory.activeSelf);
        }

        [Fact]
        public void EquipShowsTheHeldWeaponAndPressingAgainPutsItAway()
        {
            GameManager gm = Start();
            PickUpPistol();
            CharacterController player = gm.playerCharacter;
            // "Equip 1" toggles the first toolbelt slot. The first press spawns PistolInHand under
            // the right hand and sets animator Mode to 1, the second removes it, and the third
            // brings it back.
            Type("button Equip 1");
            Assert.Equal("PistolInHand(Clone)", player.equipedHoldableItem.name);
            Assert.Same(player.RighHand.transform, player.equipedHoldableItem.transform.parent);
            Assert.Equal(1, player.animator.GetInteger("Mode"));
            Type("button Equip 1");
            Assert.Null(player.equipedHoldableItem);
            Assert.Empty(Object.FindObjectsOfType<HoldableItem>());
            Type("button Equip 1");
            Assert.NotNull(player.equipedHoldableItem);
        }

        [Fact]
        public void ShotsHitLowerHitPointsShowTheBarAndKill()
        {
            GameManager gm = Start();
            PickUpPistol();
            CharacterController criminal = Get<CharacterController>("Criminal");
            // The criminal heard the footsteps and walks toward them: the mouse follows him.
            Type("button Equip 1");
            // The half-second wait lets the shot resolve before hit points are read.
            Mouse(criminal.transform.position, F);
            Type("click", "wait 0.5");
            Assert.Equal(5, criminal.hitpoints);
            Mouse(criminal.transform.position, F);
            Assert.Equal(5f, Object.FindObjectsOfType<UiBarChart>().Single(b => b.target == criminal.transform).valueForeground);
            Type("click", "wait 0.5");
            // Death turns his collider into a trigger, removes his Rigidbody, sets the Death
            // animator flag and takes his health bar away.
            Assert.True(criminal.isDead);
            Assert.True(criminal.GetComponent<CapsuleCollider>().isTrigger);
            Assert.Null(criminal.GetComponent<Rigidbody>());
            Assert.True(criminal.animator.GetBool("Death"));
            Assert.DoesNotContain(Object.FindObjectsOfType<UiBarChart>(), b => b.target == criminal.transform);
            // The dead are objects to loot.
            Type(Photo);
            Mouse(criminal.transform.position, F);
            SelectableObject body = criminal.GetComponent<SelectableObject>();
            Assert.Equal(new[] { CharacterActions.PickupItem }, body.availableActions);
            Assert.Equal(gm.objectColor, body.currentHighlightColor);
            // A shot at the floor hits him; his scene goes before the bar hides: the bar goes back to the pool once.
            gm = Start();
            PickUpPistol();
            // Pixel (1110, 690) is floor at (3, 3). With AlwaysAttack held, the click fires there,
            // and the criminal, walking toward the sound, is hit once. After the downtown load,
            // exactly one bar sits in the pool.
            Type("button Equip 1", "mouse 1110 690", "frames 2", "button AlwaysAttack down", "click", "wait 0.3", "button AlwaysAttack up");
            Assert.Equal(5, Get<CharacterController>("Criminal").hitpoints);
            Type("scene downtown", "wait 3");
            Assert.Single(gm.uiManager.barChartManager.pool);
        }

        [Fact]
        public void FootstepsAndShotsAreHeardByHostileSensorsOnly()
        {
            Start();
            Sensor criminal = Get<Sensor>("CriminalSensor"), civilian = Get<Sensor>("CivilianSensor");
            // Walking to (3, 3) spawns sound triggers of radius 4; the hostile criminal's sensor
            // records them and the civilian's does not.
            Type("mouse 1110 690", "click", "wait 1");
            Assert.NotEmpty(criminal.soundsHeard);
            Assert.Equal(4f, GameObject.Find("SoundTrigger(Clone)").GetComponent<SphereCollider>().radius);
            Assert.Empty(civilian.soundsHeard);
            PickUpPistol();
            // Clearing the criminal's heard list lets the shot be counted alone: one shot gives
            // exactly one entry.
            criminal.soundsHeard.Clear();
            Type("button Equip 1");
            Mouse(criminal.transform.position, F);
            Type("click", "wait 0.2");
            Assert.Single(criminal.soundsHeard);
            Assert.Empty(civilian.soundsHeard);
        }

        [Fact]
        public void AnNpcWalksTowardTheSoundItHeard()
        {
            Start();
            CharacterController criminal = Get<CharacterController>("Criminal");
            // Within 0.4 s the criminal hears the footsteps, and half a second later he must be
            // more than half a unit closer to the first heard point.
            Type("mouse 1110 690", "click", "wait 0.4");
            Vector3 heard = Get<Sensor>("CriminalSensor").soundsHeard[0];
            float before = Vector3.Distance(criminal.transform.position, heard);
            Type("wait 0.5");
            Assert.True(Vector3.Distance(criminal.transform.position, heard) < before - 0.5f);
        }

        // ---- rules ----

        [Fact]
        public void DefaultActionFollowsSelectableTypeAndFaction()
        {
            Start();
            SelectableObject civilian = Get<SelectableObject>("Civilian"), criminal = Get<SelectableObject>("Criminal");
            // Each check of availableActions follows its own hover of that object.
            Type(Pistol, "frames 1");
            Assert.Equal(new[] { CharacterActions.PickupItem }, Get<SelectableObject>("Pistol").availableActions);
            Type(Photo, "frames 1");
            Assert.Equal(new[] { CharacterActions.LookAt }, Get<SelectableObject>("Photo").availableActions);
            Type(Civilian, "frames 1");
            Assert.Equal(new[] { CharacterActions.Dialog, CharacterActions.LookAt }, civilian.availableActions);
            Assert.Equal(CharacterActions.Dialog, civilian.defaultAction);
            Type(Criminal, "frames 1");
            Assert.Equal(new[] { CharacterActions.RangedAttack }, criminal.availableActions);
        }

        [Fact]
        public void FactionHostilityDecidesEnemyOrFriend()
        {
            GameManager gm = Start();
            FactionManager factions = gm.factionManager;
            Assert.True(factions.IsEnemy(Factions.Player, Factions.Criminals));
            Assert.True(factions.IsEnemy(Factions.Criminals, Factions.Civilians));
            Assert.False(factions.IsEnemy(Factions.Player, Factions.Civilians));
            SelectableObject civilian = Get<SelectableObject>("Civilian");
            // Switching the civilian to Criminals makes it hostile to the player, so its highlight
            // becomes the enemy colour and its default action RangedAttack.
            civilian.character.faction = Factions.Criminals;
            Type(Civilian, "frames 1");
            Assert.Equal(gm.enemyColor, civilian.currentHighlightColor);
            Assert.Equal(CharacterActions.RangedAttack, civilian.defaultAction);
        }

        [Fact]
        public void ReleasingOnAFilledSlotSwapsAndOnThePanelDropsIntoTheWorld()
        {
            GameManager gm = Start();
            InventoryUi inv = gm.uiManager.inventoryUi;
            PickUpPistol();
            Type("mouse 860 410", "click", "wait 3", "key E", "frames 1", "key I");
            Assert.Equal("Medkit", inv.toolbeltSlots[1].itemRef.item.name);
            // Releasing the first slot's item on the filled second slot at (910, 60) swaps the two
            // items.
            Type("mouse 810 60", "mousedown", "mouse 910 60", "mouseup");
            Assert.Equal("Medkit", inv.toolbeltSlots[0].itemRef.item.name);
            Assert.Equal("Pistol", inv.toolbeltSlots[1].itemRef.item.name);
            // Dragged across the filled slot and let go over the world: dropped, the slot keeps its item.
            Type("mouse 810 60", "mousedown", "mouse 910 60", "mouse 1200 800", "mouseup", "frames 1");
            Assert.Equal("Pistol", inv.toolbeltSlots[1].itemRef.item.name);
            Assert.Contains(Object.FindObjectsOfType<WorldItem>(), w => w.itemName == "Medkit");
            // Releasing at (1600, 200) drops the pistol at the player's exact position and empties
            // the slot.
            Type("mouse 910 60", "mousedown", "mouse 1600 200", "mouseup", "frames 1");
            Assert.Null(inv.toolbeltSlots[1].itemRef);
            WorldItem dropped = Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "Pistol");
            Assert.Equal(gm.playerCharacter.transform.position, dropped.transform.position);
        }

        [Fact]
        public void WalkingIntoAnItemPutsItInReachAndActionPicksItUp()
        {
            GameManager gm = Start();
            // The three-second walk ends on the medkit, which sets itemInReach, and key E then
            // picks it up.
            Type("mouse 860 410", "click", "wait 3");
            Assert.Equal("Medkit", gm.playerCharacter.itemInReach.itemName);
            Type("key E", "frames 1");
            Assert.Null(GameObject.Find("Medkit"));
            Assert.Equal("Medkit", gm.uiManager.inventoryUi.toolbeltSlots[0].itemRef.item.name);
        }

        [Fact]
        public void EquippingANonWeaponRecordsItWithoutAHeldObjectAndAnEmptySlotUnequips()
        {
            GameManager gm = Start();
            Type("mouse 860 410", "click", "wait 3", "key E", "frames 1");
            // Equipping a non-weapon sets equipedItem without spawning a held object, and
            // selecting the empty second slot clears it.
            Type("button Equip 1");
            Assert.Equal("Medkit", gm.playerCharacter.equipedItem.item.name);
            Assert.Null(gm.playerCharacter.equipedHoldableItem);
            Type("button Equip 2");
            Assert.Null(gm.playerCharacter.equipedItem);
        }
    }
}
