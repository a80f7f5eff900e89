/*
 * These tests check the player's jobs in the level: moving, shooting, melee, using items, looting,
 * death, the health bar, the cursor and pausing. Each test starts with Load, then drives play
 * through the Drive helpers (Press, Hold, Mouse, Click, Pointer) and EngineLoop, which advance
 * simulated time. Afterwards it asserts on the hero, the bandit, UI text and the shot statistics.
 * The static properties look their objects up again on every read. Tests set fields on
 * JaldaTroLevel's Pistol, Ammo and Mapper before acting, and the damage tests change them between
 * shots so that each shot shows one rule.
 */
using System.Linq;
using Cinemachine;
using JaldaTro;
using JaldaTro.MaxRaider;
using RootMotion.Dynamics;
using UnityEngine;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = JaldaTro.CharacterController;

namespace Game.Tests
{
    /// Issue 6: the player's jobs in the JaldaTro level, driven by input through the engine loop.
    public class PlayerJobsTests
    {
        /// <summary>
        /// The bandit is fetched by id on every read, so it always refers to whatever the latest
        /// Load set up.
        /// </summary>
        static CharacterController Bandit => CharacterManager.GetCharacter("bandit_01");
        /// <summary>
        /// Index 1 is the hero's second ItemContainer, the toolbelt the Equip keys use. Equip 1
        /// gives slot 0 (the pistol), Equip 2 gives slot 1 (the medkit), and a picked-up machete
        /// lands in slot 3.
        /// </summary>
        static ItemContainer Toolbelt => Hero.GetComponents<ItemContainer>()[1];
        /// <summary>
        /// The cast throws unless the equipped item is a firearm ref, so read this only after Equip
        /// 1.
        /// </summary>
        static ItemFirearmRef Gun => (ItemFirearmRef)Hero.GetEquipedItem();

        static void Load() => Drive.Load(JaldaTroLevel.Name);

        /// Pistol in hand, aimed at the bandit; no critical hits unless a test asks for them.
        static void AimPistolAtBandit()
        {
            // A negative modifier keeps damage results repeatable; the critical test later raises
            // it to 100 to force a critical.
            JaldaTroLevel.Pistol.criticalChanceModifier = -1;
            Press("Equip 1");
            // Points the cursor at the bandit's world position so the next Click fires at it.
            Mouse(Bandit.transform.position);
        }

        [Fact]
        public void MoveRunsOrWalksWithTheKeysTurnsToTheMouseAndTheCameraMarkerLeads()
        {
            Load();
            Hold("move-up", 1f);
            // Precision 1 compares to one decimal place, so one second of running up reaches about
            // z 3.1.
            Assert.Equal(3.1f, Hero.transform.position.z, 1);
            // Walk is set and left set, so the next move should cover less ground: 1.25 in one
            // second against 3.1 running.
            Input.SetButton("Walk", true);
            Hold("move-right", 1f);
            Assert.Equal(1.25f, Hero.transform.position.x, 1);

            // The cap makes a pointer 8 units away leave the camera marker at 5 from the hero,
            // while the pointer marker sits at the mouse (next asserts).
            JaldaTroLevel.Mapper.maxCameraMarkerDistance = 5f;
            Vector3 hero = Hero.transform.position;
            Mouse(hero + new Vector3(8f, 0f, 0f));
            Assert.True(Vector3.Angle(Hero.transform.forward, Vector3.right) < 2f);
            Assert.Equal(hero.x + 8f, JaldaTroLevel.Mapper.pointerMaker.transform.position.x, 1);
            Assert.Equal(5f, Vector3.Distance(JaldaTroLevel.Mapper.cameraMaker.transform.position, Hero.transform.position), 1);
            Assert.Equal(1f, JaldaTroLevel.Mapper.aimController.weight, 1);
            // Issue 22: the camera follows the group of the hero (weight 1) and the camera marker (0.5), so it looks ahead.
            Transform follow = GameObject.Find("CM_vcam").GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow;
            // The group centre is (1·hero + 0.5·(hero + 5)) / 1.5 = hero + 5/3, about 1.67 ahead
            // of the hero.
            Assert.Equal(hero.x + 5f / 3f, follow.position.x, 1);
            Assert.True(Camera.main.transform.position.x > hero.x + 0.5f); // on its way there, damped
        }

        [Fact]
        public void WalkingPlaysFootstepsOnTheFloorAndWallNorthStopsTheHeroWhoSlidesAlongItButWalksOverItems()
        {
            Load();
            // A third of a second up sets the hero's lane so the move right passes over the
            // machete; ending between 2.8 and 3.4 shows the item did not block it.
            Hold("move-up", 0.33f);
            Hold("move-right", 1f); // over the machete lying at (2, 0, 1)
            Assert.InRange(Hero.transform.position.x, 2.8f, 3.4f);
            // Any AudioSource holding the concrete footstep clip counts, whether or not it is
            // playing right now.
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == "Footstep Concrete");
            Hold("move-up", 5f);
            Assert.InRange(Hero.transform.position.z, 11f, 11.5f); // the wall's face is at 11.5
            float x = Hero.transform.position.x;
            // Right is held across the whole up move, so the wall stops z while x keeps gaining
            // more than 1.5.
            Input.SetButton("move-right", true);
            Hold("move-up", 1f); // issue 22: diagonally into the wall keeps the move along it
            Input.SetButton("move-right", false);
            Assert.True(Hero.transform.position.x > x + 1.5f);
            Assert.InRange(Hero.transform.position.z, 11f, 11.5f);
        }

        [Fact]
        public void ShotHitsTheBanditAfterArmourTimesTheBodyMultiplierShakesTheCameraAndCounts()
        {
            Load();
            AimPistolAtBandit();
            Click(0.05f);
            CinemachineBasicMultiChannelPerlin noise = Object.FindObjectOfType<CinemachineBasicMultiChannelPerlin>();
            // Read right after a 0.05 s click, the shake is at its gain; after 0.3 s more it must
            // be back at 0.
            Assert.Equal(0.3f, noise.m_AmplitudeGain);
            EngineLoop.Run(0.3f);

            Assert.Equal(100 - 24, Bandit.damageController.HP); // (20 - (6 armour - 2 piercing)) x 1.5
            // One round is spent; the reload test shows a full magazine holds 8.
            Assert.Equal(7, Gun.ammo);
            Assert.Equal(0f, noise.m_AmplitudeGain);
            // The statistics are read only after two more seconds of engine time.
            EngineLoop.Run(2f);
            Assert.Equal(1, Statistic("ShotsFired"));
            Assert.Equal(1, Statistic("ShotsHit"));
        }

        [Fact]
        public void ShotAtAWallGivesAnImpactEffectAndCountsAMissAndTheEffectsGoBackToTheirPoolsEachTime()
        {
            Load();
            Press("Equip 1");
            // The aim point lies on the wall's face, so the impact lands at x 11.5 and the bandit
            // keeps full HP.
            Mouse(new Vector3(11.5f, 1.3f, 0f));
            Click(0.5f);

            // Single fails unless exactly one active ImpactFx exists.
            GameObject impact = Object.FindObjectsOfType<FxController>().Single(fx => fx.fxName == "ImpactFx").gameObject;
            Assert.Equal(11.5f, impact.transform.position.x, 1);
            Assert.Equal(100, Bandit.damageController.HP);
            Assert.Equal(1, Statistic("ShotsFired"));
            Assert.Equal(0, Statistic("ShotsHit"));

            EngineLoop.Run(1f);
            // Without includeInactive only active objects are found, so an empty result means
            // every effect was deactivated back into its pool.
            Assert.Empty(Object.FindObjectsOfType<FxController>());
            Click(0.5f);
            Assert.True(impact.activeSelf); // handed out again by its pool
            EngineLoop.Run(1f);
            Assert.Empty(Object.FindObjectsOfType<FxController>());
            // Counting inactive objects too, the two shots share one muzzle flash and one impact,
            // so the second shot created no new effects.
            Assert.Equal(2, Object.FindObjectsOfType<FxController>(true).Length); // one muzzle flash, one impact
        }

        [Fact]
        public void ReloadSaysMagazineFullFillsFromSpareAmmoAndFiringWorksAfterAReloadWithNoSpareAmmo()
        {
            Load();
            AimPistolAtBandit();
            // On a full magazine Reload only shows the message.
            Press("Reload");
            Assert.Contains("Magazine Full!", Texts());

            // One shot leaves 7 rounds. The second Reload press comes while the first reload is
            // still running, and 1.6 s lets it finish.
            Click();
            Press("Reload");
            Press("Reload");
            EngineLoop.Run(1.6f);
            Assert.Equal(8, Gun.ammo);
            // Spare ammo goes from 8 to 7, because one round refilled the magazine.
            Assert.Equal(7, Hero.itemContainer.GetItem(JaldaTroLevel.Ammo).quantity);

            // All 7 spare rounds are removed, so the next reload has nothing to take.
            Hero.itemContainer.RemoveItem(new ItemRef(JaldaTroLevel.Ammo, 7));
            Click();
            Press("Reload");
            EngineLoop.Run(1.6f);
            // With no spare ammo the reload leaves the 7 rounds as they were, and the next shot
            // still fires.
            Assert.Equal(7, Gun.ammo);
            Click();
            Assert.Equal(6, Gun.ammo);
        }

        [Fact]
        public void HandWeaponHitsOncePerSwingAndMovementComesBackAtMeleeEnd()
        {
            Load();
            // The machete goes into slot 3, which Equip 4 selects.
            Toolbelt.AddItem(new ItemRef(JaldaTroLevel.Machete, 1));
            Press("Equip 4");
            // Moving up for 1.45 s and facing the bandit brings the blade within reach.
            Hold("move-up", 1.45f);
            Mouse(Bandit.transform.position, 0.3f);

            Click(0.2f);
            // Worked: machete 15 minus 6 armour leaves 9, with no piercing and no body multiplier.
            Assert.Equal(100 - 9, Bandit.damageController.HP); // 15 - 6 armour
            float z = Hero.transform.position.z;
            Hold("move-down", 0.1f);
            // An exact compare: during the swing the move key does not shift the hero at all.
            Assert.Equal(z, Hero.transform.position.z);

            // The swing's clip ends it with MeleeEnd.
            EngineLoop.Run(0.2f);
            // More swing time does not hit again: the trigger counts one hit per swing.
            Assert.Equal(100 - 9, Bandit.damageController.HP);
            Hold("move-down", 0.3f);
            // Once the swing is over, 0.3 s of moving covers more than half a unit.
            Assert.True(Hero.transform.position.z < z - 0.5f);
            Assert.False(Hero.GetEquipedGameObject().GetComponent<HandWeapon>().damageTrigger.enabled);
        }

        [Fact]
        public void UnarmedPunchHitsOnceAndTheFistsAreHiddenAtMeleeEnd()
        {
            Load();
            Hold("move-up", 1.6f);
            Mouse(Bandit.transform.position, 0.3f);
            // The second click comes while the first punch is still in progress, yet HP drops only
            // once.
            Click(0.1f);
            Click(0.1f);
            Assert.Equal(100 - 2, Bandit.damageController.HP); // 8 - 6 armour, once
            // The fist object stays visible until the punch ends.
            Assert.True(Hero.rightUnarmedObject.activeSelf);

            EngineLoop.Run(0.3f);
            Assert.False(Hero.rightUnarmedObject.activeSelf);
        }

        [Fact]
        public void ToolbeltKeysEquipAClickOnTheToolbeltFiresNothingAndAnEmptySlotUnequips()
        {
            Load();
            Press("Equip 1");
            Assert.Same(Toolbelt.inventory[0], Hero.GetEquipedItem());
            Assert.NotNull(Hero.GetEquipedGameObject().GetComponent<Firearm>());
            Assert.Equal(1, Hero.animator.GetInteger("Mode"));
            // A click over the toolbelt panel goes to the UI, so no shot is counted.
            Input.SetMousePosition(Get<RectTransform>("Toolbelt Panel").position);
            Click();
            Assert.Equal(0, Statistic("ShotsFired"));

            // Slot 5 is empty, so pressing it unequips and the animator Mode drops back to 0.
            Press("Equip 5");
            Assert.False(Hero.HasEquipedItem());
            Assert.Equal(0, Hero.animator.GetInteger("Mode"));
        }

        [Fact]
        public void MedkitHealsOverItsTimeWithCooldownAndFocusPillsStraightenShotsForTheirTime()
        {
            Load();
            Press("Equip 2");
            EngineLoop.Run(1.1f);
            // Each medkit use heals in steps and shows "+10". The second use, after its cooldown,
            // brings HP from 80 to 90 and leaves one medkit.
            Assert.Equal(80, Hero.damageController.HP);
            Assert.Contains("+10", Texts());
            Press("Equip 2");
            EngineLoop.Run(2.5f);
            Assert.Equal(90, Hero.damageController.HP);
            Assert.Equal(1, Toolbelt.inventory[1].quantity);

            AimPistolAtBandit();
            Click(0.05f);
            Bullet bullet = Object.FindObjectOfType<Bullet>();
            // Without the pills the shot strays, so the bullet's height differs from where it
            // started.
            Assert.NotEqual(bullet.startPos.y, bullet.transform.position.y);
            EngineLoop.Run(2f);                        // the bullet goes back to its pool and is fired again
            Press("Equip 3");
            // The pills set the gun's accuracy modifier to 10 for their duration. The same pooled
            // bullet then flies straight, and after 5 s the modifier is back at 0.
            Assert.Equal(10f, Gun.accuracyModifier);
            Click(0.05f);
            Assert.Same(bullet, Object.FindObjectOfType<Bullet>());
            Assert.Equal(bullet.startPos.y, bullet.transform.position.y);
            EngineLoop.Run(5f);
            Assert.Equal(0f, Gun.accuracyModifier);
        }

        [Fact]
        public void FireOnAWorldItemPicksItUpAndOnTheLootBoxOpensItsWindow()
        {
            Load();
            WorldItem machete = Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "Machete");
            Mouse(machete.transform.position, 0.1f);
            Click();
            // A destroyed Unity object compares equal to null through Unity's overloaded ==, which
            // is why this is not Assert.Null.
            Assert.True(machete == null);
            Assert.Equal("Machete", Toolbelt.inventory[3].item.title);

            Mouse(Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "9mm Rounds").transform.position, 0.1f);
            Click();
            // The reload test shows 8 spare rounds at load, so picking up the stack brings 8 more.
            Assert.Equal(16, Hero.itemContainer.GetItem(JaldaTroLevel.Ammo).quantity);

            Mouse(JaldaTroLevel.LootBox.transform.position, 0.1f);
            Click();
            // Single requires exactly one container window with that title.
            ItemContainerUi window = Object.FindObjectsOfType<ItemContainerUi>().Single(w => w.containerTitle == "GenericItemContainer");
            Assert.True(window.itemContainerPanel.activeSelf);
            Assert.Contains("Loot Box", Texts());
            // Only filled slots are compared, in slot order.
            Assert.Equal(new[] { "Medkit", "9mm Rounds" }, window.itemSlots.Where(s => s.itemRef != null).Select(s => s.itemRef.item.title));

            // Its Close button hides it; the box opens it again.
            Transform close = window.itemContainerPanel.transform.Find("CloseButton");
            // The lambda re-reads the button's position on every step, so the pointer follows the
            // button even if it moves.
            Pointer(() => close.position, 20 * F);
            Click();
            Assert.False(window.itemContainerPanel.activeSelf);
            Mouse(JaldaTroLevel.LootBox.transform.position, 0.1f);
            Click();
            Assert.True(window.itemContainerPanel.activeSelf);
        }

        [Fact]
        public void DeathRagdollsCancelsDropsOrRewardsLootAndTheCorpseIsRemoved()
        {
            Load();
            AimPistolAtBandit();
            CharacterController bandit = Bandit;
            // The root is captured before the shot so that, after the corpse is destroyed, the
            // Unity null compare below can still check it.
            GameObject corpse = bandit.transform.root.gameObject;
            // HP is set to 20, below the 24 a body shot deals, so one shot kills.
            bandit.damageController.SetHP(20);
            Click(1f);

            Assert.True(bandit.IsDead());
            Assert.True(bandit.animator.GetBool("Death"));
            // Pin weight 0 and muscle weight 0.4 hand the body over to the ragdoll.
            Assert.Equal(0f, bandit.puppetMaster.pinWeight);
            Assert.Equal(0.4f, bandit.puppetMaster.muscleWeight);
            Assert.False(bandit.GetComponent<ActionController>().enabled);
            Assert.False(bandit.GetComponent<CapsuleCollider>().enabled);
            Assert.Null(bandit.head.GetComponent<DamagePoint>());
            // The bandit's money goes straight to the hero, while its ammo drops as a world item
            // and leaves its inventory empty.
            Assert.Equal(35, Hero.itemContainer.GetItem(JaldaTroLevel.Money).quantity);
            Assert.Empty(bandit.itemContainer.inventory);
            // The quantity and z > 5 pick out the bandit's drop rather than the level's own 9mm
            // stack.
            WorldItem dropped = Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "9mm Rounds" && w.quantity == 8 && w.transform.position.z > 5f);
            Assert.NotNull(dropped);

            // Timeline: the puppet is Dead after 5 s, the body sinks below the floor by 10 s, and
            // the root is gone by 13 s.
            EngineLoop.Run(5f);
            Assert.Equal(PuppetMaster.State.Dead, bandit.puppetMaster.state);
            EngineLoop.Run(5f);
            Assert.True(bandit.transform.position.y < 0f);
            EngineLoop.Run(3f);
            Assert.True(corpse == null);
        }

        [Fact]
        public void HealthBarAndFloatingNumberShowOverTheDamagedCharacterAndHide()
        {
            Load();
            AimPistolAtBandit();
            Click(0.3f);
            HealthBarUi bar = Object.FindObjectOfType<HealthBarUi>();
            Assert.Same(Bandit.damageController.transform, bar.target);
            // The foreground width of 76 matches 100 − 24 HP.
            Assert.Equal(76f, bar.foregroundObj.sizeDelta.x);
            Assert.Contains("-24", Texts());
            // The bar sits above the bandit's screen point, not on it.
            Assert.True(bar.rectTransform.position.y > Camera.main.WorldToScreenPoint(Bandit.transform.position).y);

            EngineLoop.Run(2f);
            Assert.Null(Object.FindObjectOfType<HealthBarUi>());
            Assert.DoesNotContain("-24", Texts());
        }

        [Fact]
        public void CursorIconFollowsTheHoveredTarget()
        {
            Load();
            UnityEngine.UI.Image cursor = CursorController.instance.pointerImage;
            Mouse(Bandit.transform.position, 0.1f);
            Assert.Equal("cursor-crosshair", cursor.sprite.name);
            Sprite shown = cursor.sprite;
            Mouse(JaldaTroLevel.LootBox.transform.position, 0.1f);
            // Replacing the sprite destroys the old one, so it compares equal to null through
            // Unity's operator.
            Assert.True(shown == null); // each refresh destroys the sprite it replaces
            Assert.Equal("cursor-pick", cursor.sprite.name);
            Mouse(Hero.transform.position, 0.1f);
            Assert.Equal("cursor-default", cursor.sprite.name);
            // A bare floor point also shows the crosshair; only the hero gives the default cursor.
            Mouse(new Vector3(5f, 0f, -5f), 0.1f);
            Assert.Equal("cursor-crosshair", cursor.sprite.name);
        }

        [Fact]
        public void EscapePausesTheGameAndResumesIt()
        {
            Load();
            // The key is held for one step and then released, so the pause toggles once instead of
            // every frame.
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step(F);
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.Run(0.3f);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("PAUSED", Texts());
            Hold("move-up", 0.5f);
            // With timeScale at 0 the hero stays at exactly z 0, its start.
            Assert.Equal(0f, Hero.transform.position.z);

            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step(F);
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.Run(0.3f);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("PAUSED", Texts());
            Hold("move-up", 0.5f);
            Assert.True(Hero.transform.position.z > 1f);
        }

        // ---- damage rules ----

        static int ShotDamage()
        {
            // The hero must already have the pistol equipped. ShotDamage re-aims at the bandit's
            // current position, lets 0.4 s pass for the bullet to land, and returns the HP lost.
            int hp = Bandit.damageController.HP;
            Mouse(Bandit.transform.position, F);
            Click(0.4f);
            return hp - Bandit.damageController.HP;
        }

        [Fact]
        public void ArmourIsFlooredAtZeroByPiercingDamageIsFlooredAtZeroAndCriticalDoublesAfterArmour()
        {
            Load();
            AimPistolAtBandit();
            // Full accuracy makes every shot land where the damage math expects.
            JaldaTroLevel.Pistol.accuracy = 100f;
            Assert.Equal(24, ShotDamage());            // (20 - (6 - 2)) x 1.5
            JaldaTroLevel.Ammo.armorPiercing = 10;
            // Worked: 20 × 1.5 = 30.
            Assert.Equal(30, ShotDamage());            // armour 6 - 10 counts as 0
            JaldaTroLevel.Ammo.armorPiercing = 0;
            JaldaTroLevel.Pistol.damage = 3;
            // Armour piercing is 0, so 3 − 6 armour floors at 0 and even the 1.5 multiplier gives
            // 0.
            Assert.Equal(0, ShotDamage());             // 3 - 6 counts as 0
            JaldaTroLevel.Pistol.damage = 20;
            JaldaTroLevel.Ammo.armorPiercing = 2;
            JaldaTroLevel.Pistol.criticalChanceModifier = 100;
            // A critical chance modifier of 100 makes every shot critical.
            Assert.Equal(48, ShotDamage());            // (20 - 4) x 2 x 1.5
        }

        [Fact]
        public void DistanceGivesCloseBonusFullDamageFalloffAndNothingPastMaxDistance()
        {
            Load();
            AimPistolAtBandit();
            JaldaTroLevel.Pistol.accuracy = 100f;
            // With halfDistance 4 and maxDistance 8, distances below 4 deal full damage, falloff
            // runs past 4, and past 8 the shot deals nothing.
            JaldaTroLevel.Pistol.halfDistance = 4f;
            JaldaTroLevel.Pistol.maxDistance = 8f;
            int At(float z)
            {
                // The hero starts at z 0, so moving the bandit along z changes only the range.
                Bandit.transform.position = new Vector3(0f, 0f, z);
                Mouse(Bandit.transform.position, 0.3f);
                return ShotDamage();
            }
            // The bullet stops at the capsule's front (z - 0.3), 0.6 past the barrel's start.
            Assert.Equal(31, At(2f));                  // 1.1 < minDistance: (int)(20 x 1.25) = 25, - 4, x 1.5
            Assert.Equal(24, At(4f));                  // 3.1: full damage
            Assert.Equal(21, At(7f));                  // 6.1: 20 - 20 x (4 / 100) x 2.1 = 18, - 4, x 1.5
            Assert.Equal(0, At(10f));                  // 9.1 > maxDistance
        }
    }
}
