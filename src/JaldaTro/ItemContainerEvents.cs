/*
 * Routes container notifications to listeners by window title. It keeps one combined delegate per
 * title in each of two static dictionaries, one for open and one for close. Update is different:
 * it sends item changes to every OnUpdate subscriber, whatever the title. Opening or closing a
 * title that nobody registered does nothing.
 */
using System;
using System.Collections.Generic;

namespace JaldaTro
{
    /// <summary>
    /// Container windows open and close by title; OnUpdate tells that a container's items changed.
    /// </summary>
    public class ItemContainerEvents
    {
        public static event Action<ItemContainer> OnUpdate;
        private static Dictionary<string, Action<ItemContainer>> onOpen = new Dictionary<string, Action<ItemContainer>>();
        private static Dictionary<string, Action> onClose = new Dictionary<string, Action>();

        public static void StartListeningOnOpen(string title, Action<ItemContainer> listener)
        {
            // If the title is missing, action is null, and null plus listener is just listener, so
            // the first registration creates the entry. Adding the same listener twice makes it
            // run twice.
            onOpen.TryGetValue(title, out Action<ItemContainer> action);
            onOpen[title] = action + listener;
        }

        public static void StopListeningOnOpen(string title, Action<ItemContainer> listener)
        {
            // Removing the last listener leaves the title mapped to null instead of removing the
            // key. That is why Open and Close check for null as well as for the key.
            if (onOpen.TryGetValue(title, out Action<ItemContainer> action))
                onOpen[title] = action - listener;
        }

        public static void StartListeningOnClose(string title, Action listener)
        {
            onClose.TryGetValue(title, out Action action);
            onClose[title] = action + listener;
        }

        public static void StopListeningOnClose(string title, Action listener)
        {
            if (onClose.TryGetValue(title, out Action action))
                onClose[title] = action - listener;
        }

        public static void Open(string title, ItemContainer itemContainer)
        {
            if (onOpen.TryGetValue(title, out Action<ItemContainer> action) && action != null)
                action(itemContainer);
        }

        public static void Close(string title)
        {
            if (onClose.TryGetValue(title, out Action action) && action != null)
                action();
        }

        public static void Update(ItemContainer itemContainer)
        {
            if (OnUpdate != null)
                OnUpdate(itemContainer);
        }
    }
}
