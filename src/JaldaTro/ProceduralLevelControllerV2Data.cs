/*
 * Serializable layout data for ProceduralLevelController. Each ProceduralLevelData pairs a
 * generator seed with a set of areas. Each area records a GameObject with its position and its
 * PlatformVolume scale, plus scene objects with full transform snapshots that are reapplied when
 * the level is built. The change handlers refresh names and captured transforms from the assigned
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using DungeonArchitect.Builders.Grid;

namespace JaldaTro
{
    [System.Serializable]
    public class ProceduralLevelData
    {        
        public int seed;
        public List<ProceduralLevelArea> areas = new List<ProceduralLevelArea>();
    }

    [System.Serializable]
    public class ProceduralLevelArea
    {
        [HideInInspector]
        public string areaName = "New Area";

        public GameObject areaGameObject;
        public Vector3 position;
        public Vector3 scale;
        bool showTransformData;

        public List<ProceduralLevelObject> areaObjects = new List<ProceduralLevelObject>();

        /// <summary>
        /// Captures the world position and the PlatformVolume child's local scale, the same two
        /// values BuildLevel writes back. The area object needs a PlatformVolume child.
        /// </summary>
        public void SetTransform ()
        {
            position = areaGameObject.transform.position;
            scale = areaGameObject.GetComponentInChildren<PlatformVolume>().transform.localScale;
        }

        /// <summary>
        /// With an object assigned, copies its name and captures its transform. With none, resets
        /// the name and hides the transform data.
        /// </summary>
        void OnAreaGameObjectChange ()
        {
            if (areaGameObject != null)
            {
                areaName = areaGameObject.name;
                showTransformData = true;

                SetTransform ();

                return;
            }

            areaName = "Unamed Area";
            showTransformData = false;
        }
    }

    [System.Serializable]
    public class ProceduralLevelObject
    {
        [HideInInspector]
        public string objectName = "New Object";

        public GameObject obj;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        bool showTransformData;                

        /// <summary>
        /// With an object assigned, copies its name and snapshots its world position, world
        /// rotation and local scale. With none, resets the name.
        /// </summary>
        void OnGameObjectChange ()
        {            
            if (obj != null)
            {
                objectName = obj.name;
                position = obj.transform.position;
                rotation = obj.transform.rotation;
                scale = obj.transform.localScale;
                showTransformData = true;

                return;
            }

            objectName = "Unnamed object";
            showTransformData = false;
        }        
    }    
}
