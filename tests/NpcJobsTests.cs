/*
 * Drives the NPC and zombie scenes to check perception, hand-written state machines, NodeCanvas
 * task actions, character spawning and the CharacterManager registry. Behaviour tests read a
 * behaviour's private stateMachine by reflection and compare the name of its current state's type.
 * Task tests call Execute directly with the ranger's Blackboard, through Run, one step at a time
 * as a graph would tick them, and steer each task with blackboard variables such as target,
 * position and itemRef. Spawner tests look characters up by unique name and check what each
 * spawner built from its data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JaldaTro;
using JaldaTro.Gameplay.Arena;
using JaldaTro.MaxRaider;
using NodeCanvas.Framework;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = JaldaTro.CharacterController;

namespace Game.Tests
{
    /// Issue 7: zombie and human NPCs, NodeCanvas tasks run as a graph runs them, character creation, spawners, registry.
    public class NpcJobsTests
    {
        static CharacterController Ranger => JaldaTroLevel.Ranger;
        static Blackboard RangerBoard => Ranger.GetComponent<Blackboard>();

        /// These tests start one frame after the load, not two.
        static void Load(string scene) => Drive.Load(scene, frames: 1);

        /// The hero's pistol in hand, aimed north to the screen's edge: a straight shot at the zombie.
        static void AimNorth()
        {
            // Accuracy and the critical chance modifier are pinned so the shot's outcome does not
            // vary from run to run.
            JaldaTroLevel.Pistol.accuracy = 100f;
            JaldaTroLevel.Pistol.criticalChanceModifier = -1;
            Press("Equip 1");
            Mouse(Hero.transform.position + new Vector3(0f, 0f, 9f));
        }

        /// The state a behaviour's state machine is in.
        static string State(MonoBehaviour behaviour)
        {
            // GetField returns null for a behaviour without a private instance stateMachine field,
            // and the GetValue call then throws; the name returned is the state's class name.
            var machine = (StateMachine)behaviour.GetType().GetField("stateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(behaviour);
            return machine.currentState.GetType().Name;
        }

        /// <summary>
        /// Checks only which clip a source holds, not whether it is playing, so a sound counts for
        /// as long as its source exists.
        /// </summary>
        static bool Played(string clip) => Object.FindObjectsOfType<AudioSource>().Any(a => a.clip != null && a.clip.name == clip);

        /// <summary>
        /// Null when the registry has no character of that name.
        /// </summary>
        static CharacterController Named(string name) => CharacterManager.GetCharacter(name);

        /// Ticks a task once a frame, as a graph node does, until it stops running or the time is up.
        static Status Run(ActionTask task, Blackboard bb, float seconds = 3f)
        {
            // The first Execute comes with no step at all, so a task that ends at once returns
            // without a frame passing; after that each call follows one step, for at most seconds
            // divided by F steps.
            Status status = task.Execute(bb, bb);
            for (int i = 0; status == Status.Running && i < seconds / F; i++)
            {
                EngineLoop.Step(F);
                status = task.Execute(bb, bb);
            }
            return status;
        }

        // ---- C1: zombie ----

        [Fact]
        public void ZombieIdlesHearsTheShotWalksToItSeesThePlayerChasesAndClaws()
        {
            Load(JaldaTroLevel.ZombieScene);
            BehaviorZombie zombie = JaldaTroLevel.Zombie.GetComponent<BehaviorZombie>();
            EngineLoop.Run(1f);
            Assert.Equal("ZombieIdleState", State(zombie));
            Assert.Equal(1, JaldaTroLevel.Zombie.animator.GetInteger("Idle"));

            AimNorth();
            // The shot hits and its noise sets the zombie's soundTarget, which takes it from idle
            // to moving.
            Click(0f);
            EngineLoop.Run(0.3f);
            Assert.Equal("ZombieMoveState", State(zombie));
            Assert.NotNull(zombie.soundTarget);
            Assert.Equal(10, JaldaTroLevel.Zombie.damageController.HP); // 40 - 20 x 1.5
            Assert.True(Played("zombie-injury"));

            // Walking toward the sound for 3 s brings the hero into its sight; 4 s more of chasing
            // reach attack range.
            EngineLoop.Run(3f);
            Assert.Equal(Hero.transform, zombie.visualTarget);
            EngineLoop.Run(4f);
            Assert.Equal("ZombieAttackState", State(zombie));
            // The claws land at each clip's Hit event: 8 - 2 armour a claw.
            Assert.True(Played("zombie-attack"));
            // With at least 12 HP gone and the loss a whole multiple of 6, two or more claws have
            // landed and nothing else hurt the hero.
            Assert.True(Hero.damageController.HP <= 100 - 2 * 6);
            Assert.Equal(0, (100 - Hero.damageController.HP) % 6);
        }

        [Fact]
        public void ZombieDiesWithItsDeathSoundAndTheRegistryForgetsTheRemovedBody()
        {
            Load(JaldaTroLevel.ZombieScene);
            CharacterController zombie = JaldaTroLevel.Zombie;
            // 5 HP is below the shot's damage, so one shot kills.
            zombie.damageController.SetHP(5);
            AimNorth();
            Click(0f);
            EngineLoop.Run(0.4f);
            Assert.True(zombie.IsDead());
            Assert.True(Played("zombie-death"));
            // The registry still returns the dead zombie while its body remains.
            Assert.Same(zombie, Named("zombie_01"));

            // After 14 s the body is gone: the lookup by name fails and sceneCharacters keeps no
            // null entry, while worldCharacterNames still keeps the name.
            EngineLoop.Run(14f);
            Assert.Null(Named("zombie_01"));
            Assert.DoesNotContain(CharacterManager.instance.sceneCharacters, c => c == null);
            Assert.Contains("zombie_01", CharacterManager.instance.worldCharacterNames);

            // A crawler with no puppet master dies all the same, with its death sound, and a blow on its body is no second death.
            int Deaths() => Object.FindObjectsOfType<AudioSource>().Count(a => a.clip != null && a.clip.name == "zombie-death");
            DamageEmitter fist = Hero.animator.transform.Find("Fist_R").GetComponent<DamageEmitter>();
            CharacterController crawler = CharacterManager.instance.sceneCharacters.First(c => c.unique_name == "crawler_");
            crawler.puppetMaster = null;
            crawler.damageController.SetHP(1);
            int deaths = Deaths();
            crawler.damageController.Damage(fist, crawler.transform.position);
            Assert.Equal(deaths + 1, Deaths());
            crawler.damageController.Damage(fist, crawler.transform.position);
            Assert.Equal(deaths + 1, Deaths());

            // A blow from spikes that no one owns kills as well, with no one to count the kill for.
            DamageEmitter spikes = new GameObject("Spikes").AddComponent<DamageEmitter>();
            // The emitter belongs to no character; 8 damage against 1 HP is enough to kill.
            spikes.damage = 8;
            CharacterController other = CharacterManager.instance.sceneCharacters.Last(c => c.unique_name == "crawler_");
            other.damageController.SetHP(1);
            other.damageController.Damage(spikes, other.transform.position);
            Assert.True(other.IsDead());
            EngineLoop.Run(14f);
            Assert.True(crawler == null); // its body is removed as the zombie's was
        }

        [Fact]
        public void ZombieSeesThePlayerOnlyWithALineOfSight()
        {
            Load(JaldaTroLevel.ZombieScene);
            SensorVision eyes = JaldaTroLevel.Zombie.GetComponent<BehaviorZombie>().sensorVision;
            // 25 m is enough to reach the hero, so only the wall can hide him.
            eyes.viewDistance = 25f;
            // The 4 x 3 x 0.5 box is centred 1.5 up, so it covers from the ground to 3 m at z =
            // -4.
            JaldaTroLevel.Cube("Wall", new Vector3(0f, 1.5f, -4f), new Vector3(4f, 3f, 0.5f), "Concrete");
            EngineLoop.Run(1f);
            Assert.Empty(eyes.visibleTargets);
            Assert.Equal("ZombieIdleState", State(JaldaTroLevel.Zombie.GetComponent<BehaviorZombie>()));

            Object.Destroy(GameObject.Find("Wall"));
            EngineLoop.Run(1f);
            Assert.Equal(new[] { Hero }, eyes.visibleTargets);
            Assert.Equal("ZombieFollowState", State(JaldaTroLevel.Zombie.GetComponent<BehaviorZombie>()));

            // The crawlers fall where no wall stands behind them: both rays miss in one pass.
            foreach (CharacterController crawler in CharacterManager.instance.sceneCharacters.Where(c => c.unique_name == "crawler_").ToList())
                crawler.Die();
            Object.Destroy(GameObject.Find("Wall North"));
            Object.Destroy(GameObject.Find("Wall East"));
            EngineLoop.Step(F);
            // RaycastTargets is called directly, so the sight check runs once, right after the
            // walls are gone.
            eyes.RaycastTargets();
            Assert.Equal(new[] { Hero }, eyes.visibleTargets);

            // With the eyes' own 6 m: the hero walks up until seen, then runs back out of range and is lost.
            Load(JaldaTroLevel.ZombieScene);
            // The reload replaced the scene, so the eyes are fetched again with their own view
            // distance.
            eyes = JaldaTroLevel.Zombie.GetComponent<BehaviorZombie>().sensorVision;
            Input.SetKey(KeyCode.W, true);
            // 1.6 s of walking north brings the hero within 6 m; 3 s back south takes him out of
            // range.
            EngineLoop.Run(1.6f);
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(new[] { Hero }, eyes.visibleTargets);
            Input.SetKey(KeyCode.S, true);
            EngineLoop.Run(3f);
            Input.SetKey(KeyCode.S, false);
            Assert.Empty(eyes.visibleTargets);
        }

        // ---- C2: hand-written state machine ----

        [Fact]
        public void GuardAimsAndShootsThenWalksTowardThePlayerOutOfRangeAndShootsAndReloadsOnceInRange()
        {
            Load(JaldaTroLevel.NpcScene);
            BehaviorCharacter guard = JaldaTroLevel.Guard.GetComponent<BehaviorCharacter>();
            var states = new List<string> { State(guard) }; // idle is left on the first tick
            // Steps one frame at a time and adds a state name only when it differs from the last
            // one recorded, so states holds the sequence of changes rather than every frame.
            void Record(float seconds)
            {
                for (int i = 0; i < seconds / F; i++)
                {
                    EngineLoop.Step(F);
                    if (State(guard) != states.Last())
                        states.Add(State(guard));
                }
            }
            Record(0.05f);
            Assert.Equal(Hero.transform, JaldaTroLevel.Guard.GetComponentInChildren<AimIK>().solver.target);
            Assert.Equal(16f, guard.attackDistance); // the pistol: (20 - 12) / 2 + 12

            // Holding move-right for 2.7 s takes the hero past the 16 m attack distance.
            Input.SetButton("move-right", true);
            Record(2.7f);
            Input.SetButton("move-right", false);
            Assert.True(Vector3.Distance(JaldaTroLevel.Guard.transform.position, Hero.transform.position) > 16f);
            // Out of range, the guard's currentTarget is the hero's position.
            Assert.Equal(Hero.transform.position, guard.currentTarget);
            Record(4f);
            Assert.Equal(new[] { "CharacterAimState", "CharacterShootState", "CharacterMoveState", "CharacterShootState" }, states);
            Assert.InRange(Vector3.Distance(JaldaTroLevel.Guard.transform.position, Hero.transform.position), 15f, 16f);
            var gun = (ItemFirearmRef)JaldaTroLevel.Guard.GetEquipedItem();
            Assert.InRange(gun.ammo, 1, 7); // emptied, reloaded from the 8 spare rounds and shooting again
            Assert.Null(JaldaTroLevel.Guard.itemContainer.GetItem(JaldaTroLevel.Ammo));
        }

        [Fact]
        public void GuardSeesOnlyLivingEnemiesInLineOfSightAndWaitsWhenOutOfAmmo()
        {
            Load(JaldaTroLevel.NpcScene);
            BehaviorCharacter guard = JaldaTroLevel.Guard.GetComponent<BehaviorCharacter>();
            EngineLoop.Run(0.1f);
            Assert.Equal(new[] { Hero }, guard.sensorVision.visibleTargets); // villager, ranger: same faction

            // A 3 m wide wall at x = -4 blocks the view, which also clears visualTarget.
            JaldaTroLevel.Cube("Wall", new Vector3(-4f, 1.5f, 0f), new Vector3(3f, 3f, 0.5f), "Concrete");
            EngineLoop.Run(0.1f);
            Assert.Empty(guard.sensorVision.visibleTargets);
            Assert.Null(guard.visualTarget);

            Object.Destroy(GameObject.Find("Wall"));
            // With the 8 spare rounds gone, the guard empties its magazine over 4 s and cannot
            // reload, yet stays in the shoot state.
            JaldaTroLevel.Guard.itemContainer.RemoveItem(new ItemRef(JaldaTroLevel.Ammo, 8));
            EngineLoop.Run(4f);
            Assert.Equal(0, ((ItemFirearmRef)JaldaTroLevel.Guard.GetEquipedItem()).ammo);
            Assert.Equal("CharacterShootState", State(guard));

            // Unarmed, with the hero in reach, it stays to face him and follows once he steps away.
            CommandInvoker.AddCommand(new UnequipItemCommand(JaldaTroLevel.Guard));
            // Half a metre from the guard puts the hero in reach.
            Hero.transform.position = JaldaTroLevel.Guard.transform.position + new Vector3(0.5f, 0f, 0f);
            EngineLoop.Run(0.2f);
            Assert.Equal("CharacterShootState", State(guard));
            // Stepping away with move-right for 0.5 s is enough for the guard to follow.
            Hold("move-right", 0.5f);
            Assert.Equal("CharacterMoveState", State(guard));
        }

        // ---- C3: NodeCanvas tasks on the ranger's blackboard ----

        [Fact]
        public void RangerTasksEquipAimShootAndReloadUntilDone()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            CommandInvoker.AddCommand(new ShootCommand(Ranger)); // nothing in hand yet: the shot ends at once and holds up none after
            EngineLoop.Step(F);
            // One more frame is run before the equipped item is read.
            Assert.Equal(Status.Success, Run(new CharacterEquipWeaponTaskAction(), bb));
            EngineLoop.Step(F);
            var gun = (ItemFirearmRef)Ranger.GetEquipedItem();
            Assert.Equal(JaldaTroLevel.Pistol, gun.item);
            Assert.Equal(Status.Success, Run(new CharacterAimTaskAction(), bb));
            EngineLoop.Step(F);
            Assert.Equal(Hero.transform, Ranger.GetComponentInChildren<AimIK>().solver.target);

            var shoot = new CharacterShootTaskAction();
            // The first Execute reports Running; Run keeps ticking the same task until it succeeds
            // with one round spent, 8 down to 7.
            Assert.Equal(Status.Running, shoot.Execute(bb, bb));
            Assert.Equal(Status.Success, Run(shoot, bb));
            Assert.Equal(7, gun.ammo);

            var reload = new CharacterReloadTaskAction();
            Assert.Equal(Status.Running, reload.Execute(bb, bb));
            // Reload fills the magazine from 7 to 8, taking one of the 16 spare rounds and leaving
            // 15.
            Assert.Equal(Status.Success, Run(reload, bb));
            Assert.Equal(8, gun.ammo);
            Assert.Equal(15, Ranger.itemContainer.GetItem(JaldaTroLevel.Ammo).quantity);

            Ranger.itemContainer.RemoveItem(new ItemRef(JaldaTroLevel.Ammo, 15));
            Assert.Equal(Status.Success, reload.Execute(bb, bb)); // no spare ammo: done at once
            bb.SetVariableValue("target", null);
            // With no target, the aim task fails.
            Assert.Equal(Status.Failure, Run(new CharacterAimTaskAction(), bb));
        }

        [Fact]
        public void ShootTaskFiresABurstOfAQuarterMagazineWithAnAutomatic()
        {
            Load(JaldaTroLevel.NpcScene);
            ItemBaseFirearm rifle = JaldaTroLevel.Item<ItemBaseFirearm>("Rifle", ItemType.firearm, 300, false);
            rifle.ammoType = JaldaTroLevel.Ammo;
            rifle.ammoCapacity = 12;
            rifle.isAutomatic = true;
            rifle.firingSpeed = 0.1f;
            rifle.holdablePrefab = JaldaTroLevel.Pistol.holdablePrefab;
            var gun = new ItemFirearmRef(rifle, 1, JaldaTroLevel.Ammo, 12, 0, 0);
            RangerBoard.SetVariableValue("itemRef", gun);
            Run(new CharacterEquipWeaponTaskAction(), RangerBoard);
            EngineLoop.Step(F);
            Assert.Equal(Status.Success, Run(new CharacterShootTaskAction(), RangerBoard));
            // The test expects 12 - 1 - 3 = 8 rounds left: one shot plus a quarter of the 12-round
            // magazine.
            Assert.Equal(12 - 1 - 12 / 4, gun.ammo);

            RangerBoard.SetVariableValue("itemRef", Ranger.itemContainer.GetItem(JaldaTroLevel.Machete));
            Run(new CharacterEquipWeaponTaskAction(), RangerBoard);
            EngineLoop.Step(F);
            // The machete is equipped in place of the rifle, so the shoot task finds no firearm.
            Assert.Equal(Status.Failure, Run(new CharacterShootTaskAction(), RangerBoard)); // no firearm in hand
        }

        [Fact]
        public void MoveTaskWalksOrRunsToThePositionAndSucceedsThere()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            bb.SetVariableValue("position", new Vector3(4f, 0f, -4f));
            var walk = new CharacterMoveToPositionTaskAction();
            walk.Execute(bb, bb);
            EngineLoop.Run(1f);
            // From near z = -10, one second at 1.25 m/s puts the ranger about -8.75; the walk then
            // succeeds close to the target at z = -5.
            Assert.InRange(Ranger.transform.position.z, -8.8f, -8.7f); // 1.25 a second
            Assert.Equal(Status.Success, Run(walk, bb, 5f));
            Assert.InRange(Ranger.transform.position.z, -5.05f, -4.95f);

            bb.SetVariableValue("position", new Vector3(4f, 0f, 4f));
            var run = new CharacterMoveToPositionTaskAction { moveSpeed = MoveSpeed.run };
            run.Execute(bb, bb);
            EngineLoop.Run(1f);
            Assert.Equal(2f, Ranger.animator.GetFloat("Forward"));
            float z = Ranger.transform.position.z;
            // Running from -5 at 3.5 m/s gives about -1.5 after one second, with the animator's
            // Forward at 2.
            Assert.InRange(z, -1.6f, -1.4f); // 3.5 a second
            run.Interrupt();
            EngineLoop.Run(0.5f);
            // After Interrupt the ranger moves no more than 0.2 in half a second.
            Assert.InRange(Ranger.transform.position.z, z, z + 0.2f); // stopped
        }

        [Fact]
        public void ChaseTaskSucceedsInReachAndFailsWhenTheTargetIsLost()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            bb.SetVariableValue("target", JaldaTroLevel.Villager.transform);
            bb.SetVariableValue("attackDistance", 2f);
            // Coming within the attackDistance of 2 around the villager is Success.
            Assert.Equal(Status.Success, Run(new CharacterMoveToTargetTaskAction { moveSpeed = MoveSpeed.run }, bb, 10f));
            Assert.True(Vector3.Distance(Ranger.transform.position, JaldaTroLevel.Villager.transform.position) < 2f);

            bb.SetVariableValue("target", Hero.transform);
            var chase = new CharacterMoveToTargetTaskAction();
            Assert.Equal(Status.Running, chase.Execute(bb, bb));
            // Clearing the target mid-chase does not fail at once: the next Execute still reports
            // Running, and the failure comes within Run's 3 s.
            bb.SetVariableValue("target", null);
            EngineLoop.Run(0.5f);
            Assert.Equal(Status.Running, chase.Execute(bb, bb));
            Assert.Equal(Status.Failure, Run(chase, bb));
        }

        [Fact]
        public void MeleeAndUnarmedTasksSwingUntilTheClipsMeleeEndAndFailWithoutATarget()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            bb.SetVariableValue("itemRef", Ranger.itemContainer.GetItem(JaldaTroLevel.Machete));
            Run(new CharacterEquipWeaponTaskAction(), bb);
            EngineLoop.Step(F);
            HandWeapon machete = Ranger.GetEquipedGameObject().GetComponent<HandWeapon>();
            Assert.Equal(Status.Failure, Run(new CharacterReloadTaskAction(), bb)); // nothing to reload in a machete

            var melee = new CharacterHandWeaponAttackTaskAction();
            // Two tenths of a second into the swing the task still runs, with Attack set and the
            // blade's damage trigger on; it succeeds at the clip's end, and the trigger is off one
            // frame later.
            Assert.Equal(Status.Running, Run(melee, bb, 0.2f));
            Assert.True(Ranger.animator.GetBool("Attack"));
            Assert.True(machete.damageTrigger.enabled);
            Assert.Equal(Status.Success, Run(melee, bb));
            EngineLoop.Step(F);
            Assert.False(machete.damageTrigger.enabled);

            Assert.Equal(Status.Success, Run(new CharacterUnequipWeaponTaskAction(), bb));
            EngineLoop.Run(0.1f);
            Assert.False(Ranger.HasEquipedItem());
            var unarmed = new CharacterUnarmedAttackTaskAction();
            Assert.Equal(Status.Running, Run(unarmed, bb, 0.2f));
            // Unarmed, the swing turns on the right-hand unarmed object while it runs.
            Assert.True(Ranger.rightUnarmedObject.activeSelf);
            Assert.Equal(Status.Success, Run(unarmed, bb));

            bb.SetVariableValue("target", null);
            // Without a target, both attack tasks fail.
            Assert.Equal(Status.Failure, Run(new CharacterUnarmedAttackTaskAction(), bb));
            Assert.Equal(Status.Failure, Run(new CharacterHandWeaponAttackTaskAction(), bb));
        }

        [Fact]
        public void CancelAndIdleTasksStopTheRunningActionsAndCancelFailsWithoutACharacter()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            bb.SetVariableValue("position", new Vector3(4f, 0f, 4f));
            new CharacterMoveToPositionTaskAction().Execute(bb, bb);
            EngineLoop.Run(0.5f);
            // Idle succeeds and halts the walk: z does not change across the next half second.
            Assert.Equal(Status.Success, Run(new CharacterIdleTaskAction(), bb));
            EngineLoop.Run(0.5f);
            float z = Ranger.transform.position.z;
            EngineLoop.Run(0.5f);
            Assert.Equal(z, Ranger.transform.position.z);

            new CharacterMoveToPositionTaskAction().Execute(bb, bb);
            EngineLoop.Run(0.5f);
            // Cancelling actions halts a new walk in the same way.
            Assert.Equal(Status.Success, Run(new CharacterCancelActionsTaskAction(), bb));
            EngineLoop.Run(0.5f);
            z = Ranger.transform.position.z;
            EngineLoop.Run(0.5f);
            Assert.Equal(z, Ranger.transform.position.z);

            // Without the character variable, the cancel task fails.
            bb.SetVariableValue("character", null);
            Assert.Equal(Status.Failure, Run(new CharacterCancelActionsTaskAction(), bb));
        }

        [Fact]
        public void CheckDamageTaskWaitsForAHitAndKeepsWhereTheShotCameFrom()
        {
            Load(JaldaTroLevel.NpcScene);
            Blackboard bb = RangerBoard;
            var check = new CharacteCheckDamageTaskAction();

            Assert.Equal(Status.Running, check.Execute(bb, bb));
            // After Interrupt, a hit must not write targetPosition, which stays at zero.
            check.Interrupt();
            EngineLoop.Run(3f); // the guard shoots the hero after the check was stopped
            Assert.Equal(Vector3.zero, bb.GetVariableValue<Vector3>("targetPosition"));

            bb.SetVariableValue("target", null); // with no target to look at, it keeps where the shot came from
            Assert.Equal(Status.Running, check.Execute(bb, bb));
            Assert.Equal(Status.Success, Run(check, bb)); // the guard shoots the hero

            Vector3 source = bb.GetVariableValue<Vector3>("targetPosition");
            // The recorded source lies within 1.5 of the guard, who fired the shot.
            Assert.True(Vector3.Distance(source, JaldaTroLevel.Guard.transform.position) < 1.5f);
        }

        [Fact]
        public void ChangeHitpointsHealsTheHeroAndGetArenaRoundReadsTheRound()
        {
            Load(JaldaTroLevel.NpcScene);
            Hero.damageController.SetHP(50);
            GameObject fx = Prefab.Create("Heal Fx");
            // Healing 20 takes the hero from 50 to 70 and spawns a clone of the fx prefab.
            Assert.Equal(Status.Success, new ChangeHitpointsTaskAction { hitpoints = 20, fxPrefab = fx }.Execute(RangerBoard, RangerBoard));
            Assert.Equal(70, Hero.damageController.HP);
            Assert.NotNull(GameObject.Find("Heal Fx(Clone)"));
            // A value of -20 leaves HP at 70, so a negative amount does not lower it.
            Assert.Equal(Status.Success, new ChangeHitpointsTaskAction { hitpoints = -20, fxPrefab = fx }.Execute(RangerBoard, RangerBoard));
            Assert.Equal(70, Hero.damageController.HP);

            var read = new GetArenaRoundTaskAction();
            Assert.Equal(Status.Running, read.Execute(RangerBoard, RangerBoard)); // no arena: waits
            // An arena that does not start on its own; after one frame, a read that is interrupted
            // and run again finds it and stores round 1.
            new GameObject("Arena").AddComponent<ArenaControllerV2>().onStart = false;
            EngineLoop.Step(F);
            read.Interrupt();
            Assert.Equal(Status.Success, read.Execute(RangerBoard, RangerBoard));
            Assert.Equal(1, RangerBoard.GetVariableValue<int>("round"));
        }

        [Fact]
        public void VariableIsNullConditionChecksTheBlackboardVariable()
        {
            Load(JaldaTroLevel.NpcScene);
            // The condition is true only while the named blackboard variable is null; target
            // starts out set.
            var condition = new VariableIsNullTaskCondition<Transform> { variable = new BBParameter<Transform> { name = "target" } };
            Assert.False(condition.Check(RangerBoard, RangerBoard));
            RangerBoard.SetVariableValue("target", null);
            Assert.True(condition.Check(RangerBoard, RangerBoard));
        }

        // ---- C4-C6 ----

        [Fact]
        public void VillagerRelaxesUntilCancelledAndHoldsItsStillPose()
        {
            Load(JaldaTroLevel.NpcScene);
            Animator animator = JaldaTroLevel.Villager.animator;
            Assert.True(animator.GetBool("RelaxIdle"));
            // Setting the lie pose changes Position from 1 to 2 on the next frame.
            Assert.Equal(1, animator.GetInteger("Position"));
            JaldaTroLevel.Villager.GetComponent<StillAnimator>().stillPosition = StillPositions.lie;
            EngineLoop.Step(F);
            Assert.Equal(2, animator.GetInteger("Position"));
            // Cancelling the actions clears RelaxIdle at once, with no frame step in between.
            JaldaTroLevel.Villager.GetComponent<ActionController>().CancelActions();
            Assert.False(animator.GetBool("RelaxIdle"));
        }

        [Fact]
        public void DebugOverlayShowsTheBlackboardRowsAboveTheRangerAndGoesWithIt()
        {
            Load(JaldaTroLevel.NpcScene);
            string[] Rows() => JaldaTroLevel.DebugOverlay.dataSlots.Select(r => r.labelText.text + " " + r.valueText.text).ToArray();
            Assert.Equal("ranger_01", JaldaTroLevel.DebugOverlay.titleUi.text);
            // The distance row shows the distance to the target over the attack distance.
            Assert.Equal(new[] { "State: Idle", "Target: player-character_", "Distance: 7.2m/16m", "Weapon: NULL" }, Rows());
            Vector3 above = Camera.main.WorldToScreenPoint(Ranger.transform.position + new Vector3(0f, 3.5f, 0f));
            // The window's x matches the screen point 3.5 above the ranger to a whole pixel,
            // precision 0.
            Assert.Equal(above.x, JaldaTroLevel.DebugOverlay.windowTransform.position.x, 0);

            RangerBoard.SetVariableValue("currentState", "Shooting");
            RangerBoard.SetVariableValue("target", null);
            RangerBoard.SetVariableValue("targetPosition", new Vector3(4f, 0f, -6f));
            EngineLoop.Step(F);
            // With no target, the row shows targetPosition, 4 m away; a state named Shooting reads
            // Shoot.
            Assert.Equal(new[] { "State: Shoot", "Target: (4.0, 0.0, -6.0)", "Distance: 4m/16m", "Weapon: NULL" }, Rows());

            RangerBoard.SetVariableValue("currentState", "Sleeping");
            RangerBoard.SetVariableValue("targetPosition", Vector3.zero);
            EngineLoop.Step(F);
            // An unknown state name reads Undefined State in red, and a zero targetPosition reads
            // as NULL, distance included.
            Assert.Equal(new[] { "State: Undefined State", "Target: NULL", "Distance: NULL/16m", "Weapon: NULL" }, Rows());
            Assert.Equal(Color.red, JaldaTroLevel.DebugOverlay.dataSlots[0].valueText.color);

            // Destroying the ranger's root removes the overlay within 0.1 s.
            Object.Destroy(Ranger.transform.root.gameObject);
            EngineLoop.Run(0.1f);
            Assert.Null(GameObject.Find("AI Debug"));
        }

        // ---- D: characters, spawners, registry ----

        [Fact]
        public void SpawnerBuildsTheMerchantFromItsDataAndTheCorpseWithItsSavedBones()
        {
            Load(JaldaTroLevel.NpcScene);
            CharacterController merchant = Named("merchant_01");
            Assert.Equal("Body B", merchant.meshRenderer.sharedMesh.name);
            Assert.Equal("Skin B2", merchant.meshRenderer.material.name);
            // Skip(1) drops the head itself, leaving only the spawned accessories.
            Assert.Equal(new[] { "Hat(Clone)", "Glasses(Clone)" }, merchant.head.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
            Assert.Equal(JaldaTroLevel.EnemyFaction, merchant.faction);
            Assert.Equal(new[] { 80, 120, 3 }, new[] { merchant.damageController.HP, merchant.damageController.maxHP, merchant.damageController.armor });
            var gun = Assert.IsType<ItemFirearmRef>(merchant.itemContainer.GetItem(JaldaTroLevel.Pistol));
            Assert.Equal(8, gun.ammo);
            Assert.Equal(new Vector3(4f, 0f, 10f), merchant.transform.position);

            CharacterController corpse = Named("corpse_01");
            Assert.True(corpse.IsDead());
            // The corpse's head sits at its saved bone position and its animator is off.
            Assert.Equal(new Vector3(-4f, 0.2f, 10.5f), corpse.head.transform.position);
            Assert.False(corpse.animator.enabled);

            // Data naming a body the generator lacks makes no character, not a half-built one.
            CharacterData ghost = JaldaTroLevel.Asset("ghost", "01", JaldaTroLevel.EnemyFaction, 100, 0);
            ghost.bodyModel = "Body C";
            JaldaTroLevel.Spawner(ghost, new Vector3(0f, 0f, 10f), Quaternion.identity);
            EngineLoop.Run(0.1f);
            // No character object for the ghost exists after the spawner runs.
            Assert.Null(GameObject.Find("Character_ghost"));
        }

        [Fact]
        public void RandomCharacterGetsAgeModelWeaponsClipsAndItemsFromItsTemplate()
        {
            Load(JaldaTroLevel.NpcScene);
            CharacterController raider = Named("_r1");
            // The age falls within the template's range of 24 to 38.
            Assert.InRange(raider.age, 24, 38);
            Assert.Equal(JaldaTroLevel.EnemyFaction, raider.faction);
            Assert.Equal(60, raider.damageController.HP);
            Assert.Equal("Hat(Clone)", raider.head.transform.GetChild(0).name);
            var items = raider.itemContainer.inventory;
            Assert.Equal(new[] { "Pistol", "9mm Rounds", "Machete", "Medkit" }, items.Select(i => i.item.title));
            Assert.Contains(items[1].quantity, new[] { 8, 16 }); // one or two extra clips
            // One or two Medkits.
            Assert.InRange(items[3].quantity, 1, 2);
        }

        [Fact]
        public void GroupSpawnerSpawnsOncePerIdOnStartAndAnEncounterGroupWhenTheMapSetsIt()
        {
            Load(JaldaTroLevel.NpcScene);
            Assert.Single(CharacterManager.instance.sceneCharacters, c => c.unique_name == "patrol_01");
            // The raiders are the names that start with an underscore, other than _r1: two of
            // them, at different points.
            var raiders = CharacterManager.instance.sceneCharacters.Where(c => c.unique_name.StartsWith("_") && c.unique_name != "_r1").ToList();
            Assert.Equal(2, raiders.Count);
            Assert.NotEqual(raiders[0].transform.position, raiders[1].transform.position);
            Assert.Null(Named("ambusher_01"));

            // The static encounter makes the ambush group spawn; finally clears it even when the
            // run throws, so later tests see no encounter.
            GMapPlayerController.currentEncounter = new RandomEncounterData { spawnGroup = "ambush" };
            try
            {
                EngineLoop.Run(0.1f);
            }
            finally
            {
                GMapPlayerController.currentEncounter = null;
            }
            Assert.Equal(new Vector3(11f, 0f, -11f), Named("ambusher_01").transform.position);
            // spawnerIds holds each group id once, in the order the groups spawned.
            Assert.Equal(new[] { "patrol-1", "ambush-1" }, CharacterManager.instance.spawnerIds);
        }

        [Fact]
        public void EnemySpawnerPutsCopiesOfTheSavedZombieAtDistinctPoints()
        {
            Load(JaldaTroLevel.ZombieScene);
            var crawlers = CharacterManager.instance.sceneCharacters.Where(c => c.unique_name == "crawler_").ToList();
            Assert.Equal(2, crawlers.Count);
            Assert.NotEqual(crawlers[0].transform.position, crawlers[1].transform.position);
            // Both crawlers stand at x = 9 or x = -9.
            Assert.All(crawlers, c => Assert.Equal(9f, Mathf.Abs(c.transform.position.x)));
            // The saved zombie stays inactive; only its copies run.
            Assert.False(JaldaTroLevel.ZombiePrefab.activeSelf);
            EngineLoop.Run(1f);
            Assert.All(crawlers, c => Assert.Equal("ZombieIdleState", State(c.GetComponent<BehaviorZombie>())));
        }

        [Fact]
        public void RegistryLooksUpByNameAndASingleSpawnerSkipsARegisteredName()
        {
            Load(JaldaTroLevel.NpcScene);
            Assert.Same(JaldaTroLevel.Guard, Named("guard_01"));
            Assert.Null(Named("nobody_01"));
            int count = CharacterManager.instance.sceneCharacters.Count;
            // A second single spawner with the merchant's data finds merchant_01 already
            // registered and adds no one.
            new GameObject("Spawner Again").AddComponent<SpawnerSingle>().characterData = JaldaTroLevel.MerchantData;
            EngineLoop.Run(0.1f);
            Assert.Equal(count, CharacterManager.instance.sceneCharacters.Count);
            Assert.Single(Object.FindObjectsOfType<CharacterController>(), c => c.unique_name == "merchant_01");
        }
    }
}
