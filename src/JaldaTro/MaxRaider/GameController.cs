/*
 * Keeps one static instance, which listens for the quit and victory triggers and for deaths while
 * enabled. It turns each of these into a GamePlayEvents.GameOver call with the matching cause.
 * Start takes the hero from the keyboard mapper if none is set, then announces the start of the
 * run.
 */
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    /// <summary>
    /// Owns the hero and the player input. Raises GameStart at start, and game over when
    /// "GameOverEvent" or "VictoryEvent" is triggered or the hero dies.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController instance;
        public CharacterController heroCharacter;
        public KeyboardMapper playerController;

        void Awake()
        {
            // The first controller to wake becomes the instance. Any later one destroys its whole
            // GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else
                Destroy(gameObject);
        }

        void OnEnable()
        {
            GenericEvents.StartListening("GameOverEvent", OnGameOverEvent);
            GenericEvents.StartListening("VictoryEvent", OnVictoryEvent);
            DamageEvents.OnDeath += OnDeath;
        }

        void OnDisable()
        {
            // These unsubscribes mirror OnEnable, so a disabled controller no longer raises game
            // over.
            GenericEvents.StopListening("GameOverEvent", OnGameOverEvent);
            GenericEvents.StopListening("VictoryEvent", OnVictoryEvent);
            DamageEvents.OnDeath -= OnDeath;
        }

        void Start()
        {
            // A hero assigned in the inspector wins over the mapper's character. If both are null,
            // the hero stays null and no death ends the game.
            if (heroCharacter == null && playerController != null)
            {
                heroCharacter = playerController.character;
            }
            GamePlayEvents.GameStart();
        }

        void OnGameOverEvent()
        {
            GamePlayEvents.GameOver(GameOverCause.Quit);
        }

        void OnVictoryEvent()
        {
            GamePlayEvents.GameOver(GameOverCause.Victory);
        }

        void OnDeath(DamageController damageController, CharacterController killedBy)
        {
            // Deaths of other characters are ignored. The hero is matched by its DamageController
            // reference.
            if (heroCharacter != null && damageController == heroCharacter.damageController)
            {
                GamePlayEvents.GameOver(GameOverCause.Died);
            }
        }
    }
}
