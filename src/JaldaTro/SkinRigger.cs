/*
 * SkinRig groups the references for one rig variant inside the character prefab. SkinRigger.Setup
 * hides every rig and picks the one named by the model data. It copies that rig's references onto
 * the CharacterController and publishes the sensors to the blackboard. It then shows the rig,
 * swaps in the mesh and material, and rebinds the animator. Finally it points line-of-sight
 * targets and IK bones at the new skeleton and turns on its puppet master. Setup must run before
 * anything reads character.head or the sensors.
 */
using System.Collections.Generic;
using UnityEngine;
using SensorToolkit;
using System;
namespace JaldaTro
{
    [Serializable]
    public class SkinRig
    {
        public string name = "Rig 1";
        public Animator animator;
        public GameObject rootBone;
        public SkinnedMeshRenderer meshRenderer;

        public TriggerSensor visionSensor;
        public RangeSensor hearingSensor;

        public GameObject head;

        public GameObject rightHand;
        public GameObject leftHand;

        public GameObject rightUnarmedObject;
        public GameObject leftUnarmedObject;

        public GameObject puppetMasterObject;

        /// <summary>
        /// Copied by index into LOSTargets.Targets, so it needs at least as many entries as that
        /// array.
        /// </summary>
        public List<Transform> boneTargets = new List<Transform>();
    }

    public class SkinRigger : MonoBehaviour
    {
        public CharacterController character;

        public List<SkinRig> skinRigs = new List<SkinRig>();

        public void Setup(ModelData modelData, Material material)
        {
            SkinRig targetRig = null;

            // Every rig is hidden first, so only the chosen one ends up active. If several share
            // the name the last one wins; if none match, targetRig stays null.
            foreach (SkinRig rig in skinRigs)
            {
                rig.animator.gameObject.SetActive(false);
                rig.puppetMasterObject.SetActive(false);
                if(modelData.skinRig == rig.name)
                {
                    targetRig = rig;
                }
            }

            character.animator = targetRig.animator;
            character.meshRenderer = targetRig.meshRenderer;
            character.visionSensor = targetRig.visionSensor;
            character.hearingSensor = targetRig.hearingSensor;
            character.head = targetRig.head;

            character.rightHand = targetRig.rightHand;
            character.leftHand = targetRig.leftHand;

            character.rightUnarmedObject = targetRig.rightUnarmedObject;
            character.leftUnarmedObject = targetRig.leftUnarmedObject;

            NodeCanvas.Framework.Blackboard blackboard = character.GetComponent<NodeCanvas.Framework.Blackboard>();
            // The hearing sensor is published under the blackboard name soundSensor.
            blackboard.SetVariableValue("visionSensor", character.visionSensor);
            blackboard.SetVariableValue("soundSensor", character.hearingSensor);

            // Show correct model
            targetRig.animator.gameObject.SetActive(true);
            targetRig.rootBone.SetActive(true);
            targetRig.meshRenderer.gameObject.SetActive(true);

            //"Bake" or freeze the current mesh deformation - useful if you want to use the deformation for some other purpose eg create a collider
            Mesh mesh = new Mesh();

            // Update mesh
            character.meshRenderer.sharedMesh = modelData.mesh;
            character.meshRenderer.BakeMesh(mesh);

            // Update materials
            character.meshRenderer.material = material;

            character.animator.enabled = true;
            // Rebind runs after the rig is active and the mesh swapped, so the animator binds to
            // the now-visible skeleton.
            character.animator.Rebind();

            // Setup sensors
            var sensor = GetComponent<LOSTargets>();
            if (sensor != null)
            {
                for (int i = 0; i < sensor.Targets.Length; i++)
                {
                    sensor.Targets[i] = targetRig.boneTargets[i];
                }
            }

            // The puppet master is switched on last, once its rig is active and animated.
            targetRig.puppetMasterObject.SetActive(true);
            character.puppetMaster = targetRig.puppetMasterObject.GetComponent<RootMotion.Dynamics.PuppetMaster>();

            // aim point
            var aimIK = character.GetComponentInChildren<RootMotion.FinalIK.AimIK>();
            if (aimIK != null)
            {
                // Bones are found by exact name under the chosen rig's root; a missing name leaves
                // that IK bone null.
                aimIK.solver.bones[0].transform = GetBone("Hips", targetRig.rootBone.transform);
                aimIK.solver.bones[1].transform = GetBone("Spine_01", targetRig.rootBone.transform);
                aimIK.solver.bones[2].transform = GetBone("Spine_02", targetRig.rootBone.transform);
                aimIK.solver.bones[3].transform = GetBone("Spine_03", targetRig.rootBone.transform);
            }

            

            RootMotion.FinalIK.LimbIK lookWeaponAngle = character.GetComponentInChildren<RootMotion.FinalIK.LimbIK>();
            if (lookWeaponAngle != null)
            {
                // rest aim
                lookWeaponAngle.solver.bone1.transform = GetBone("Shoulder_L", targetRig.rootBone.transform);
                lookWeaponAngle.solver.bone2.transform = GetBone("Elbow_L", targetRig.rootBone.transform);
                lookWeaponAngle.solver.bone3.transform = GetBone("Hand_L", targetRig.rootBone.transform);
            }
        }

        /// <summary>
        /// Returns the first transform with that exact name, the root included;
        /// GetComponentsInChildren skips inactive objects, so the rig must already be active.
        /// </summary>
        Transform GetBone(string name, Transform root)
        {
            var descendants = root.GetComponentsInChildren<Transform>();
            for (int i = 0; i < descendants.Length; i++)
            {
                if (descendants[i].name == name)
                    return descendants[i];
            }
            return null;
        }
    }
}
