using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Shows one health bar per damaged or healed character and recycles hidden bars through a
    /// pool.
    /// </summary>
    public class HealthBarController : MonoBehaviour
    {
        public GameObject healthBarUiPrefab;
        public Transform canvasParent;

        /// <summary>
        /// Maps each character to its visible bar; bars leave the map once they hide themselves.
        /// </summary>
        private Dictionary<DamageController, HealthBarUi> healthBars;
        private List<HealthBarUi> unusedHealthBars;

        void OnEnable()
        {
            DamageEvents.OnDamage += OnDamage;
            DamageEvents.OnHeal += OnHeal;
        }

        void OnDisable()
        {
            DamageEvents.OnDamage -= OnDamage;
            DamageEvents.OnHeal -= OnHeal;
        }

        void Start()
        {
            healthBars = new Dictionary<DamageController, HealthBarUi>();
            unusedHealthBars = new List<HealthBarUi>();
            
            //Instantiate 1 bar to pool
            unusedHealthBars.Add(CreateHealthBar());
        }

        void Update()
        {
            // Polled every frame because bars deactivate themselves on timeout and send no event.
            RemoveUnused();
        }

        private void OnDamage(DamageData damageData)
        {
            //Pull healthbar from dictionary, or create one
            HealthBarUi healthBarUi = GetHealthBarFor(damageData.damageController);
            healthBarUi.Setup(damageData.damageController);
            healthBarUi.gameObject.SetActive(true); //activate if deactivated
        }

        private void OnHeal(DamageController damageController, int heal)
        {
            //Pull healthbar from dictionary, or create one
            HealthBarUi healthBarUi = GetHealthBarFor(damageController);
            healthBarUi.Setup(damageController);
            healthBarUi.gameObject.SetActive(true); //activate if deactivated
        }

        /// <summary>
        /// Instantiates a new inactive healthbar prefab with default values. Used to pool healthbars
        /// </summary>
        /// <returns>The instantiated HealthBarUi</returns>
        private HealthBarUi CreateHealthBar()
        {
            GameObject healthBar = Instantiate(healthBarUiPrefab, canvasParent);
            healthBar.SetActive(false);
            return healthBar.GetComponent<HealthBarUi>();
        }

        private HealthBarUi GetHealthBarFor(DamageController damageController)
        {
            HealthBarUi healthBarUi;

            //Try to return current healthbar
            if (healthBars.TryGetValue(damageController, out healthBarUi) && healthBarUi != null)
            {
                return healthBarUi;
            }

            //Create new healthbar if there are no unused healthbars to use
            if(unusedHealthBars.Count > 0)
            {
                // Takes from the end of the list so removal doesn't shift elements.
                healthBarUi = unusedHealthBars[unusedHealthBars.Count-1]; //Set to the last healthbar
                unusedHealthBars.RemoveAt(unusedHealthBars.Count-1); //remove it from the unused list
            }
            else
            {
                healthBarUi = CreateHealthBar();
            }

            // Add would throw on a duplicate key, which happens only if the stored bar was
            // destroyed.
            healthBars.Add(damageController, healthBarUi);
            return healthBarUi;
        }

        //Removes unused healthbars after they're set to inactive and sends them to unusedHealthBars pool
        private void RemoveUnused()
        {
            // Removals are collected first because the dictionary cannot change while it is
            // enumerated.
            List<DamageController> keysToRemove = new List<DamageController>();
            List<HealthBarUi> valuesToRemove = new List<HealthBarUi>();

            foreach (KeyValuePair<DamageController, HealthBarUi> healthBarPair in healthBars)
            {
                if (healthBarPair.Value.gameObject.activeSelf == false)
                {
                    keysToRemove.Add(healthBarPair.Key);
                    valuesToRemove.Add(healthBarPair.Value);
                }
            }

            for (int i = 0; i < keysToRemove.Count; i++)
            {
                healthBars.Remove(keysToRemove[i]);
                unusedHealthBars.Add(valuesToRemove[i]);
            }
        }
    }
}
