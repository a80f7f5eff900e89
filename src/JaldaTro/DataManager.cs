using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JaldaTro
{
    /// <summary>
    /// What DataManager keeps for one scene: how often it was entered, the procedural map choice and
    /// the snapshot taken when it was last left.
    /// </summary>
    [System.Serializable]
    public class SceneData
    {
        public string sceneName;
        public int visited;
        public bool proceduralMapBuild;
        public int proceduralMapSeed;
        public List<CharacterData> characterDataList = new List<CharacterData>();
        public List<DataWorldItem> worldItemsData = new List<DataWorldItem>();
        public List<DataWorldItemContainer> itemContainersData = new List<DataWorldItemContainer>();
    }

    /// <summary>
    /// Singleton kept across scene loads (a second copy destroys its GameObject) that holds one
    /// SceneData per scene. SerializeScene snapshots the scene being left; entering a scene again
    /// re-creates its characters, world items and container contents from that snapshot.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public static DataManager instance;
        public SceneData currentSceneData;
        public List<SceneData> scenesData = new List<SceneData>();
        private bool sceneLeft;

        void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
            EnterScene(SceneManager.GetActiveScene().name);
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
            }
        }

        /// <summary>
        /// Clears the current scene's snapshot and asks every serializer to write it again; called
        /// right before the scene is left.
        /// </summary>
        public void SerializeScene()
        {
            currentSceneData.characterDataList.Clear();
            currentSceneData.worldItemsData.Clear();
            currentSceneData.itemContainersData.Clear();
            SerializationEvents.SerializeData();
            sceneLeft = true;
        }

        /// <summary>
        /// The scene this manager woke in is already counted, so its own first load is skipped.
        /// </summary>
        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (!sceneLeft && currentSceneData.sceneName == scene.name)
            {
                return;
            }
            EnterScene(scene.name);
        }

        public SceneData GetSceneData(string sceneName)
        {
            for (int i = 0; i < scenesData.Count; i++)
            {
                if (scenesData[i].sceneName == sceneName)
                {
                    return scenesData[i];
                }
            }
            SceneData sceneData = new SceneData();
            sceneData.sceneName = sceneName;
            scenesData.Add(sceneData);
            return sceneData;
        }

        void EnterScene(string sceneName)
        {
            sceneLeft = false;
            currentSceneData = GetSceneData(sceneName);
            currentSceneData.visited++;
            if (currentSceneData.visited > 1)
            {
                LoadScene();
            }
        }

        /// <summary>
        /// Characters and world items are made before the scene's Start calls, so SerializerWorldItem
        /// keeps them; container contents are put back one frame later, after the containers' own
        /// Start (default title, random loot) has run.
        /// </summary>
        void LoadScene()
        {
            for (int i = 0; i < currentSceneData.characterDataList.Count; i++)
            {
                CharacterGenerator.Create(currentSceneData.characterDataList[i]);
            }

            for (int i = 0; i < currentSceneData.worldItemsData.Count; i++)
            {
                DataWorldItem data = currentSceneData.worldItemsData[i];
                GameObject obj = Instantiate(ItemLibrary.GetItemByName(data.itemName).prefab, data.position, data.rotation);
                WorldItem worldItem = obj.GetComponent<WorldItem>();
                worldItem.itemName = data.itemName;
                worldItem.quantity = data.quantity;
                worldItem.itemAmmoName = data.ammoName;
                worldItem.ammoQuantity = data.ammoCount;
                worldItem.lastUsed = data.lastUsed;
                SerializerWorldItem serializer = obj.GetComponent<SerializerWorldItem>();
                if (serializer != null)
                {
                    serializer.loadedFromData = true;
                }
            }

            StartCoroutine(LoadItemContainers(currentSceneData));
        }

        IEnumerator LoadItemContainers(SceneData sceneData)
        {
            yield return null;
            SerializerWorldItemContainer[] serializers = FindObjectsOfType<SerializerWorldItemContainer>();
            for (int i = 0; i < serializers.Length; i++)
            {
                ItemContainer container = serializers[i].GetComponent<ItemContainer>();
                for (int j = 0; j < sceneData.itemContainersData.Count; j++)
                {
                    if (sceneData.itemContainersData[j].title == container.title)
                    {
                        container.inventory = sceneData.itemContainersData[j].inventory;
                    }
                }
            }
        }
    }
}
