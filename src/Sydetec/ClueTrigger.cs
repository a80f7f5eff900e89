/*
 * Decides whether a list of clues is satisfied, given a map of which clues are available: OR needs
 * any one true, and AND needs every one true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    [System.Serializable]
    public class ClueTrigger
    {
        public List<Clue> clues = new List<Clue>();

        public ClueTriggerType operation;

        public bool Trigger( Dictionary<Clue, bool> availableClues )
        {


            if ( operation == ClueTriggerType.OR )
            {
                for ( int i = 0; i < clues.Count; i++ )
                {
                    // Every listed clue must be a key in availableClues; the Dictionary indexer
                    // throws otherwise.
                    if ( availableClues[ clues[ i ] ] == true )
                    {
                        return true;
                    }
                }
            }
            else if ( operation == ClueTriggerType.AND )
            {
                // Starts false, so an empty AND list returns false; the first unavailable clue
                // returns false at once.
                bool triggerClue = false;

                for ( int i = 0; i < clues.Count; i++ )
                {
                    if ( availableClues[ clues[ i ] ] == true )
                    {
                        triggerClue = true;
                    }
                    else if ( availableClues[ clues[ i ] ] == false )
                    {
                        return false;
                    }
                }

                return triggerClue;
            }

            // Reached for OR when no clue is true, an empty list included, and for any other
            // operation value.
            return false;
        }
    }
}
