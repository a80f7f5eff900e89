/*
 * Stores which factions treat which as enemies in a square table of booleans. Each faction has one
 * row, and rows and columns are indexed by the Factions enum's integer value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    [System.Serializable]
    public class FactionData
    {
        public Factions faction;

        public List<bool> stance = new List<bool>();

        public void AddStance( bool newStance )
        {
            stance.Add( newStance );
        }

    }

    public class FactionManager : MonoBehaviour
    {
        public List<FactionData> factionList = new List<FactionData>();


        /// <summary>
        /// Keeps the table square. With two factions of two stances each, the new row gets two
        /// falses and is added; then all three rows gain a third false.
        /// </summary>
        public void AddFaction()
        {
            FactionData newFaction = new FactionData();

            for ( int i = 0; i < factionList.Count; i++ )
            {
                newFaction.AddStance( false );
            }

            factionList.Add( newFaction );

            for ( int i = 0; i < factionList.Count; i++ )
            {
                factionList[ i ].AddStance( false );
            }
        }

        /// <summary>
        /// Reads the row for faction and the column for targetFaction; true means enemy. List order
        /// must follow enum order for this to pick the right row.
        /// </summary>
        public bool IsEnemy( Factions faction, Factions targetFaction )
        {
            return factionList[ ( int )faction ].stance[ ( int )targetFaction ];
        }
    }
}
