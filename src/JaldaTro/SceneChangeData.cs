namespace JaldaTro
{
    /// <summary>
    /// Where a scene change goes: the scene, and the link (spawn point) to start at there.
    /// </summary>
    [System.Serializable]
    public class SceneChangeData
    {
        public string sceneName;
        public string sceneLink;
    }
}
