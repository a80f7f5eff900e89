// Stand-in for SensorToolkit: the range and trigger sensors the characters carry and the line-of-sight targets list, as
// plain components (the game reads nothing they detect).
using UnityEngine;

namespace SensorToolkit
{
    public abstract class Sensor : MonoBehaviour
    {
    }

    public class RangeSensor : Sensor
    {
    }

    public class TriggerSensor : Sensor
    {
    }

    public class LOSTargets : MonoBehaviour
    {
        public Transform[] Targets = new Transform[0];
    }
}
