/*
 * Decides which enemy characters its owner can see. Every frame Update rebuilds targets from the
 * characters CharacterManager lists within viewDistance. Every raycastTimer seconds RaycastTargets
 * casts one ray per target and adds it to or removes it from visibleTargets. Each pass also
 * records ray segments that OnDrawGizmosSelected draws in the editor. viewAngle is not read in
 * this class.
 */
using System.Collections.Generic;
using UnityEngine;
using SensorToolkit;

namespace JaldaTro
{
    public class SensorVision : MonoBehaviour
    {
        public float viewDistance = 25;
        public float viewAngle = 90;

        public List<CharacterController> targets = new List<CharacterController>();
        public List<CharacterController> visibleTargets = new List<CharacterController>();

        /// <summary>
        /// Key is the ray's end point and value its start, or the target point for blocked rays;
        /// each pass replaces both maps.
        /// </summary>
        private Dictionary<Vector3, Vector3> raycasts = new Dictionary<Vector3, Vector3>();
        private Dictionary<Vector3, Vector3> failedRaycasts = new Dictionary<Vector3, Vector3>();

        public LayerMask raycastLayerMask;
        public float raycastTimer = 0.5f;
        /// <summary>
        /// Accumulates frame time and resets to 0 when a pass runs, dropping any overshoot: with a
        /// 0.5 timer and 0.2 frames it fires on the third frame at 0.6.
        /// </summary>
        private float counter = 0;

        public CharacterController visionCharacter;

        public void RaycastTargets()
        {
            raycasts = new Dictionary<Vector3, Vector3>();
            failedRaycasts = new Dictionary<Vector3, Vector3>();
            // A visible character that left the view distance is no longer seen.
            visibleTargets.RemoveAll(character => !targets.Contains(character));
            foreach (CharacterController character in targets)
            {
                // The owner appears in targets too and is skipped here.
                if(character == visionCharacter)
                {
                    continue;
                }
                // Get head
                var rayTarget = character.transform.position;
                // Aims 1 unit above the target's pivot.
                rayTarget.y += 1f;
                // Do raycast
                RaycastHit hit;
                var diff = rayTarget - transform.position;
                float dist = diff.magnitude;
                Vector3 dir = diff / dist;

                // If we hit anything
                if (Physics.Raycast(transform.position, dir, out hit, 200, raycastLayerMask))
                {
                    if (hit.transform != null)
                    {
                        // A hit counts when its root's first CharacterController is the target
                        // itself. Only living enemies get added; a dead or friendly one is
                        // removed.
                        if (hit.transform.root.gameObject.GetComponentInChildren<CharacterController>() == character)
                        {
                            // Seeing the target is not enough: the owner's faction must count the
                            // target's faction title as an enemy, and the target must be alive.
                            if (visionCharacter.faction.IsEnemy(character.faction.title) && !character.IsDead())
                            {
                                AddVisible(character);

                                // Keyed by hit point; two rays ending on the same spot keep one line.
                                raycasts[hit.point] = transform.position;
                            }
                            else
                            {
                                RemoveVisible(character);
                            }
                        }
                        else
                        {
                            // Something else blocked the ray. It is drawn cyan from the eye to the
                            // blocker and red from the blocker to the intended point.
                            RemoveVisible(character);
                            raycasts[hit.point] = transform.position;
                            failedRaycasts[hit.point] = rayTarget;
                        }
                    }
                    else
                    {
                        RemoveVisible(character);
                        failedRaycasts[hit.point] = transform.position;
                    }
                }
                else
                {
                    RemoveVisible(character);
                    // On a miss, hit is default and hit.point is zero, so every miss in a pass
                    // shares that key.
                    failedRaycasts[hit.point] = transform.position;
                }
            }


        }

        /// <summary>
        /// Adds only when absent, so the list never holds duplicates.
        /// </summary>
        private void AddVisible(CharacterController character)
        {
            for (int i = 0; i < visibleTargets.Count; i++)
            {
                if (visibleTargets[i] == character)
                {
                    return;
                }
            }

            visibleTargets.Add(character);
        }

        /// <summary>
        /// Removes at most one entry and does nothing when the character is not listed.
        /// </summary>
        private void RemoveVisible(CharacterController character)
        {
            for (int i = 0; i < visibleTargets.Count; i++)
            {
                if (visibleTargets[i] == character)
                {
                    visibleTargets.Remove(character);
                    return;
                }
            }
        }



        /// <summary>
        /// Shows the segments from the most recent pass only, and only while the object is selected
        /// in the editor.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            foreach (KeyValuePair<Vector3, Vector3> ray in raycasts)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawLine(ray.Key, ray.Value);
            }

            foreach (KeyValuePair<Vector3, Vector3> ray in failedRaycasts)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(ray.Key, ray.Value);
            }
        }

        void Update()
        {



            // Only updates list of nearby candidates  - does NOT raycast
            targets = new List<CharacterController>();
            for (int i = 0; i < CharacterManager.instance.sceneCharacters.Count; i++)
            {
                // Strict less-than, so a character exactly at viewDistance is left out.
                if (Vector3.Distance(transform.position, CharacterManager.instance.sceneCharacters[i].transform.position) < viewDistance)
                {
                    targets.Add(CharacterManager.instance.sceneCharacters[i]);
                }
            }


            counter += Time.deltaTime;
            if (counter > raycastTimer)
            {
                counter = 0;
                RaycastTargets();
            }
        }
    }
}
