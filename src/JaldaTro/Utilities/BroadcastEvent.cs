using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro.Utilities
{
    /// <summary>
    /// Fires eventName through GenericEvents on Start or after a delay, depending on triggerType.
    /// </summary>
    public class BroadcastEvent : MonoBehaviour
    {
        public string eventName = "Event Name";
        public ComponentTriggerType triggerType;
        public float waitTime = 1f; // In Timer mode, how long to wait to trigger the event

        private float counter;

        private void Start()
        {
            if (triggerType == ComponentTriggerType.OnAwake)
            {
                SendEvent();
            }
        }

        private void Update()
        {
            if (triggerType == ComponentTriggerType.Timer)
            {
                counter += Time.deltaTime;
                // Fires once: the component switches itself off once waitTime has passed.
                if (counter > waitTime)
                {
                    SendEvent();
                    enabled = false;
                }
            }
        }

        public void SendEvent()
        {
            GenericEvents.Trigger(eventName);
        }
    }
}
