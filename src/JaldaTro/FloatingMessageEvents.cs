using System;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// A text to float above an object.
    /// </summary>
    public class FloatingMessageEvents
    {
        public static event Action<string, GameObject> OnMessage;

        public static void Send(string message, GameObject targetObj)
        {
            if (OnMessage != null)
                OnMessage(message, targetObj);
        }
    }
}
