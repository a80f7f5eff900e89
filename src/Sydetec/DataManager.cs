/*
 * Holds the saved state of characters and world items in memory: character records keyed by name
 * and item records keyed by integer id. Adding a record replaces any old record with the same key,
 * so each key has one record. Characters and items query it when loaded to decide whether to
 * restore themselves, register, or step aside because their record places them in another scene.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sydetec
{
    public class DataManager : MonoBehaviour
    {
        [SerializeField]
        private List<CharacterData> characterData = new List<CharacterData>();

        [SerializeField]
        private List<ItemData> itemData = new List<ItemData>();

        #region Character Data

        public bool IsCharacterRegistered( string characterName )
        {
            for ( int i = 0; i < characterData.Count; i++ )
            {
                if ( characterData[ i ].name == characterName )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the first record with the name is checked, and AddCharacterData keeps names unique.
        /// A character recorded in another scene therefore returns false, not a later match.
        /// </summary>
        public bool IsCharacterRegisteredInScene( string characterName, string sceneName )
        {
            for ( int i = 0; i < characterData.Count; i++ )
            {
                if ( characterData[ i ].name == characterName )
                {
                    if ( characterData[ i ].scene == sceneName )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Item Data

        public bool IsItemRegistered( int itemId )
        {
            for ( int i = 0; i < itemData.Count; i++ )
            {
                if ( itemData[ i ].id == itemId )
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsItemRegisteredInScene( int itemId, string sceneName )
        {
            for ( int i = 0; i < itemData.Count; i++ )
            {
                if ( itemData[ i ].id == itemId )
                {
                    if ( itemData[ i ].scene == sceneName )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Removes the old record with the same name, then appends. The newest snapshot wins and
        /// moves to the end of the list.
        /// </summary>
        public void AddCharacterData( CharacterData data )
        {
            for ( int i = 0; i < characterData.Count; i++ )
            {
                if ( characterData[ i ].name == data.name )
                {
                    characterData.RemoveAt( i );

                    break;
                }
            }

            characterData.Add( data );
        }

        /// <summary>
        /// Same replace-then-append rule as characters, keyed by id.
        /// </summary>
        public void AddItemData( ItemData data )
        {
            for ( int i = 0; i < itemData.Count; i++ )
            {
                if ( itemData[ i ].id == data.id )
                {
                    itemData.RemoveAt( i );

                    break;
                }
            }

            itemData.Add( data );
        }


        /// <summary>
        /// Returns null when no record has the name, so callers check IsCharacterRegistered first.
        /// </summary>
        public CharacterData GetCharacterData( string characterName )
        {
            for ( int i = 0; i < characterData.Count; i++ )
            {
                if ( characterData[ i ].name == characterName )
                {
                    return characterData[ i ];
                }
            }

            return null;
        }

        public ItemData GetItemData( int itemId )
        {
            for ( int i = 0; i < itemData.Count; i++ )
            {
                if ( itemData[ i ].id == itemId )
                {
                    return itemData[ i ];
                }
            }

            return null;
        }

        public List<CharacterData> GetCharacterDataFromScene( string sceneName )
        {
            List<CharacterData> alldata = new List<CharacterData>();

            return alldata;
        }

        /// <summary>
        /// Filters by exact scene name. Picked-up items, whose scene GetItem cleared, are left out
        /// for any named scene.
        /// </summary>
        public List<ItemData> GetItemDataFromScene( string sceneName )
        {
            List<ItemData> alldata = new List<ItemData>();

            for ( int i = 0; i < itemData.Count; i++ )
            {
                if ( itemData[ i ].scene == sceneName )
                {
                    alldata.Add( itemData[ i ] );
                }
            }

            return alldata;
        }

        /// <summary>
        /// Next id is the record count plus one: with three records it returns 4.
        /// </summary>
        public int GenerateItemID()
        {
            return itemData.Count + 1;
        }

        public void SaveData()
        {


        }

        public void LoadData()
        {

        }
    }
}
