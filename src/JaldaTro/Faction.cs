/*
 * Stores a faction as an asset with a title and per-faction enemy flags keyed by title. Initialize
 * copies the serialized _relations into the private runtime list that IsEnemy reads, so lookups
 * see only the default until it runs. IsEnemy returns false for the faction's own title. Otherwise
 * it returns the first matching relation's flag, or defaultRelationIsEnemy when no relation
 * matches.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    [System.Serializable]
    public class FactionRelation
    {
        public string title;
        public bool isEnemy = true;

        public FactionRelation(string title, bool isEnemy)
        {
            this.title = title;
            this.isEnemy = isEnemy;
        }
    }

    [CreateAssetMenu(fileName = "Faction", menuName = "JaldaTro/Faction", order = 4)]
    public class Faction : SerializedScriptableObject
    {
        public string title;
        /// <summary>
        /// Runtime copy, so changing it at play time leaves the asset's _relations unchanged.
        /// </summary>
        private List<FactionRelation> relations = new List<FactionRelation>();
        public List<FactionRelation> _relations = new List<FactionRelation>();
        public bool defaultRelationIsEnemy = true;

        public void Initialize()
        {
            // A fresh list on each call, so calling Initialize again does not duplicate entries.
            relations = new List<FactionRelation>();

            foreach (FactionRelation factionRelation in _relations)
            {
                FactionRelation newRelation = new FactionRelation(factionRelation.title, factionRelation.isEnemy);
                relations.Add(newRelation);
            }
        }

        public bool IsEnemy(string factionName)
        {
            if (factionName == title)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < relations.Count; i++)
                {
                    if (relations[i].title == factionName)
                    {
                        // When titles repeat, the first match wins.
                        return relations[i].isEnemy;
                    }
                }
            }


            return defaultRelationIsEnemy;
        }
    }
}
