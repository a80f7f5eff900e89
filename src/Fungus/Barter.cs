/*
 * Fungus command that drives the barter UI in steps that run in order: an optional buy or sell
 * exchange, then opening or closing the matching panel, then continuing the block. When it opens a
 * panel, it first points the barter UI at this object's BarterController, so the panel works for
 * that trader. The editor summary follows the same choices.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Narrative", "Barter", "Buy and sell items actions")]
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    public class Barter : Command
    {
        [Tooltip("Buy or sell items")]
        [SerializeField]
        protected barterAction action;

        [Tooltip("Open or close the window")]
        [SerializeField]
        protected barterWindowAction windowAction;

        [Tooltip("Exchange items and currency?")]
        [SerializeField]
        protected BooleanData _exchange = new BooleanData(false);

        public override void OnEnter()
        {
            // The exchange runs before any window step, so a close with exchange on trades first
            // and then hides the panel. It also runs with open selected, which the open summary
            // does not mention.
            if (_exchange)
            {
                if (action == barterAction.buy)
                {
                    GameManager.instance.uiManager.barterUi.BuyItems();
                }
                else
                {
                    GameManager.instance.uiManager.barterUi.SellItems();
                }
            }

            if (windowAction == barterWindowAction.open)
            {
                // Set before the panel is shown so the panel acts for this command's game object.
                // GetComponent returns null if the object has no BarterController.
                GameManager.instance.uiManager.barterUi.currentBarter = gameObject.GetComponent<BarterController>();
                if (action == barterAction.buy)
                {
                    GameManager.instance.uiManager.ShowBuyItems();
                }
                else
                {
                    GameManager.instance.uiManager.ShowSellItems();
                }
            }

            // This is a separate if, not an else: open and close are checked in turn, and any
            // other window action skips both.
            if (windowAction == barterWindowAction.close)
            {
                if (action == barterAction.buy)
                {
                    GameManager.instance.uiManager.HideBuyItems();
                }
                else
                {
                    GameManager.instance.uiManager.HideSellItems();
                }
            }

            Continue();
        }

        public override string GetSummary()
        {
            // Open ignores the exchange flag but close includes it. For example, close with buy
            // and exchange on gives "Exchange and Close Buy Panel".
            if (windowAction == barterWindowAction.open)
            {
                if (action == barterAction.buy)
                {
                    return "Open Buy Panel";
                }
                return "Open Sell Panel";
            }

            if (windowAction == barterWindowAction.close)
            {
                if (_exchange)
                {
                    if (action == barterAction.buy)
                    {
                        return "Exchange and Close Buy Panel";
                    }
                    return "Exchange and Close Sell Panel";
                }
                if (action == barterAction.buy)
                {
                    return "Close Buy Panel";
                }
                return "Close Sell Panel";
            }

            // Reached for any window action other than open or close.
            return "No action selected";
        }

        public override Color GetButtonColor()
        {
            return new Color32(235, 191, 217, 255);
        }
    }
}
