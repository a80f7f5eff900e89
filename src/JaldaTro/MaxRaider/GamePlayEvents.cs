/*
 * Static notifications for the run's lifecycle. Each method raises its event only when something
 * is subscribed, so a call with no listeners does nothing.
 */
using System;

namespace JaldaTro.MaxRaider
{
    /// <summary>
    /// Sent with OnGameOver so listeners can tell a death, a quit and a victory apart.
    /// </summary>
    public enum GameOverCause { Died, Quit, Victory }

    /// <summary>
    /// Run start, game over, pause and resume.
    /// </summary>
    public class GamePlayEvents
    {
        public static event Action<GameOverCause> OnGameOver;
        public static event Action OnGamePaused;
        public static event Action OnGameUnpaused;
        public static event Action OnGameStart;

        public static void GameOver(GameOverCause cause)
        {
            if (OnGameOver != null)
                OnGameOver(cause);
        }

        public static void GamePaused()
        {
            if (OnGamePaused != null)
                OnGamePaused();
        }

        public static void GameUnpaused()
        {
            if (OnGameUnpaused != null)
                OnGameUnpaused();
        }

        public static void GameStart()
        {
            if (OnGameStart != null)
                OnGameStart();
        }
    }
}
