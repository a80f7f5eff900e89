/*
 * Fungus command that passes a scene name and a link number to the game manager's scene
 * transition. It does not call Continue, so the block never moves past this command. It also keeps
 * an old plain string field under its former serialized name and moves that value into the new
 * scene name when the command is enabled.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Flow", "Load Scene", "Loads a new Unity scene and displays an optional loading image. This is useful for splitting a large game across multiple scene files to reduce peak memory usage. Previously loaded assets will be released before loading the scene to free up memory.The scene to be loaded must be added to the scene list in Build Settings.")]
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    public class LoadScene : Command
    {
        [Tooltip("Name of the scene to load. The scene must also be added to the build settings.")]
        [SerializeField]
        protected StringData _sceneName = new StringData("");

        [Tooltip("Link number in the scene to load.")]
        [SerializeField]
        protected IntegerData _sceneLink = new IntegerData(0);

        /// <summary>
        /// FormerlySerializedAs lets data saved under the old field name sceneName load into this
        /// field, so older assets keep their scene name until OnEnable moves it.
        /// </summary>
        [HideInInspector]
        [FormerlySerializedAs("sceneName")]
        public string sceneNameOLD = "";

        public override void OnEnter()
        {
            // A fixed 0.5 goes in as the third argument, and no Continue follows the call.
            GameManager.instance.TransitionScene(_sceneName.Value, _sceneLink.Value, 0.5f);
        }

        public override string GetSummary()
        {
            // An empty name reports an error; otherwise the summary is just the scene name.
            if (_sceneName.Value.Length == 0)
            {
                return "Error: No scene name selected";
            }

            return _sceneName.Value;
        }

        public override Color GetButtonColor()
        {
            return new Color32(235, 191, 217, 255);
        }

        /// <summary>
        /// The scene name and the link number can each hold a variable reference.
        /// </summary>
        public override bool HasReference(Variable variable)
        {
            return _sceneName.stringRef == variable || _sceneLink.integerRef == variable || base.HasReference(variable);
        }

        protected virtual void OnEnable()
        {
            // Moves a non-empty old name into the new field once, then empties the old field so
            // later enables leave the new value alone. For example, an old value of "Town" becomes
            // _sceneName "Town" and the old field becomes "".
            if (sceneNameOLD != "")
            {
                _sceneName.Value = sceneNameOLD;
                sceneNameOLD = "";
            }
        }
    }
}
