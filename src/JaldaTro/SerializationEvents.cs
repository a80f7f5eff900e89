using System;

namespace JaldaTro
{
    /// <summary>
    /// Static hub for saving the scene: SerializeData asks every serializer to write its object
    /// into DataManager.currentSceneData; it does nothing when no handler is subscribed.
    /// </summary>
    public class SerializationEvents
    {
        public static event Action OnSerializeData;

        public static void SerializeData ()
        {
            if (OnSerializeData != null)
                OnSerializeData();
        }
    }
}
