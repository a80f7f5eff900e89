// Stand-in for SensorToolkit: sensors that list the GameObjects of the live colliders in range, refreshed every frame.
using System.Collections.Generic;
using UnityEngine;

namespace SensorToolkit
{
    public abstract class Sensor : MonoBehaviour
    {
        public List<GameObject> DetectedObjects = new List<GameObject>();

        public void Pulse()
        {
            DetectedObjects.Clear();
            foreach (Collider c in Candidates())
            {
                if (c.gameObject != gameObject && !DetectedObjects.Contains(c.gameObject))
                {
                    DetectedObjects.Add(c.gameObject);
                }
            }
        }

        protected abstract IEnumerable<Collider> Candidates();

        void Update()
        {
            Pulse();
        }
    }

    public class RangeSensor : Sensor
    {
        public float SensorRange = 10f;
        public LayerMask DetectsOnLayers = ~0;

        protected override IEnumerable<Collider> Candidates()
        {
            return Physics.OverlapSphere(transform.position, SensorRange, DetectsOnLayers);
        }
    }

    // Detects what lies inside its own trigger collider (bounds overlap).
    public class TriggerSensor : Sensor
    {
        protected override IEnumerable<Collider> Candidates()
        {
            Collider own = GetComponent<Collider>();
            if (!own.enabled)
            {
                yield break;
            }
            Bounds b = own.bounds;
            foreach (Collider c in Physics.OverlapSphere(b.center, b.extents.magnitude))
            {
                if (c != own && b.Intersects(c.bounds))
                {
                    yield return c;
                }
            }
        }
    }

    public class LOSTargets : MonoBehaviour
    {
        public Transform[] Targets = new Transform[0];
    }
}
