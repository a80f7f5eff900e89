/*
 * Places the persistent player at an entry point when a level scene starts, then spawns that
 * scene's saved items. If no GameManager exists yet, `Awake` loads the game scene alongside the
 * level. `Start` reads `nextSceneLink` as an index into `sceneLinks` and copies that transform's
 * position and rotation onto the player. After a 0.1 second wait, `LoadItems` instantiates the
 * stored items for the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Sydetec
{
    [System.Serializable]
    public class SceneTransitionData
    {
        public string sceneName;
        public int sceneLink;
    }

    public class SceneController : MonoBehaviour
    {

        public List<Transform> sceneLinks;
        public string game_scene = "game";

        void Awake()
        {
            // Opening a level directly, with no GameManager yet, adds the game scene on top
            // instead of replacing the level.
            if (GameManager.instance == null)
            {
                SceneManager.LoadScene(game_scene, LoadSceneMode.Additive);
            }
        }

        // Start is called before the first frame update
        IEnumerator Start()
        {
            // A game scene loaded in Awake arrives a frame later, so Start waits for its GameManager.
            while (GameManager.instance == null)
            {
                yield return null;
            }
            int nextLink = GameManager.instance.nextSceneLink;
            // A link of -1 means no entry point: the player is not moved and `LoadItems` is not
            // scheduled.
            if (nextLink == -1)
            {
                yield break;
            }
            // `nextLink` must be a valid index into `sceneLinks`.
            GameManager.instance.playerCharacter.transform.position = sceneLinks[nextLink].position;
            GameManager.instance.playerCharacter.transform.rotation = sceneLinks[nextLink].rotation;
            StartCoroutine(LateStart(0.1f));

        }

        private IEnumerator LateStart(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            LoadItems();
        }

        public void LoadItems()
        {
            string sceneName = GameManager.instance.GetCurrentSceneName();
            List<ItemData> itemDatas = GameManager.instance.dataManager.GetItemDataFromScene(sceneName);
            for (int i = 0; i < itemDatas.Count; i++)
            {
                // Records flagged `isLoaded` are skipped. Each other record is instantiated from
                // the item library prefab looked up by its name. Quantity and id are copied only
                // when the new object has a `WorldItem` component.
                if (!itemDatas[i].isLoaded)
                {
                    GameObject itemObject = Instantiate(GameManager.instance.itemLibrary.GetItemByName(itemDatas[i].name).prefab);
                    itemObject.transform.position = itemDatas[i].position;
                    itemObject.transform.rotation = itemDatas[i].rotation;
                    WorldItem wi = itemObject.GetComponent<WorldItem>();
                    if (wi != null)
                    {
                        wi.quantity = itemDatas[i].quantity;
                        wi.id = itemDatas[i].id;
                    }
                }
            }
        }
    }
}
