using System;

namespace JaldaTro
{
    /// <summary>
    /// A line for the activity log.
    /// </summary>
    public class ActivityMessageEvents
    {
        public static event Action<ActivityMessage> OnMessage;

        public static void Send(string text)
        {
            if (OnMessage != null)
                OnMessage(new ActivityMessage(text));
        }
    }
}
