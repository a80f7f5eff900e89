/*
 * NodeCanvas dialogue action that opens a trade window on an item container and waits for the
 * character's "-TradeFinished" event. Buying shows the character's first ItemContainer and selling
 * shows its second, so a character used for selling needs at least two ItemContainer components.
 * If the task stops before the trade finishes, OnStop closes the window itself; after a finished
 * trade, closed prevents a second close.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace JaldaTro
{
    public class DialogueTradeTaskAction : ActionTask
    {
        [BlackboardOnly]
        public BBParameter<CharacterController> character;
        public TradeType tradeType;
        private bool closed;
        private string containerName;
        private ItemContainer itemContainer;

        protected override string info
        {
            get
            {
                if(tradeType == TradeType.Buy)
                {
                    return "Buy Items";
                }
                else
                {
                    return "Sell Items";
                }
            }
        }

        protected override void OnExecute()
        {
            closed = false;
            containerName = "";
            if(tradeType == TradeType.Buy)
            {
                containerName = "Buy Items";
                itemContainer = character.value.GetComponent<ItemContainer>();
            }
            else
            {
                containerName = "Sell Items";
                itemContainer = character.value.GetComponents<ItemContainer>()[1];
            }

            // The same containerName is passed to CloseItemContainerCommand in OnStop, so the open
            // and close calls name the same window.
            CommandInvoker.AddCommand(new OpenItemContainerCommand(containerName, itemContainer));

            GenericEvents.StartListening(character.value.unique_name + "-TradeFinished", OnTradeFinish);
        }

        protected override void OnStop()
        {
            GenericEvents.StopListening(character.value.unique_name + "-TradeFinished", OnTradeFinish);
            if(closed == false)
            {
                CommandInvoker.AddCommand(new CloseItemContainerCommand(containerName));
            }
        }

        private void OnTradeFinish()
        {
            GenericEvents.StopListening(character.value.unique_name + "-TradeFinished", OnTradeFinish);
            closed = true;
            // EndAction leads to OnStop, where closed being true skips the close command.
            EndAction(true);
        }
    }
}
