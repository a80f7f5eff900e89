/*
 * Shows an end-of-run scoreboard. A game-over event arms a delay, after which Update fills the
 * container with one row per statistic, opens the "Scoreboard" menu panel and zeroes the run
 * counters. A game-start event clears the flags so the next game over opens it again. Values come
 * from Statistics.GetData by title, so each key used here must match a title in Statistics.data
 * exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    public class ScoreboardController : MonoBehaviour
    {
        public float waitToOpen = 2.5f;
        public GameObject scoreboardDataPrefab;
        public Transform scoreaboardUiContainer;
        /// <summary>
        /// Rows created by AddStat, kept so ResetScoreboard can destroy them before the board is
        /// filled again.
        /// </summary>
        private List<ScoreboardDataUi> scoreboardDataUi = new List<ScoreboardDataUi>();
        private float counter;
        private bool isOpen;
        private bool isGameOver;

        private void OnEnable()
        {
            MaxRaider.GamePlayEvents.OnGameOver += OnGameOver;
            MaxRaider.GamePlayEvents.OnGameStart += OnGameStart;
        }

        private void OnDisable()
        {
            MaxRaider.GamePlayEvents.OnGameOver -= OnGameOver;
            MaxRaider.GamePlayEvents.OnGameStart -= OnGameStart;
        }

        void Update()
        {
            if (isGameOver && !isOpen)
            {
                // Counted in scaled time, so the delay does not advance while Time.timeScale is
                // zero.
                counter += Time.deltaTime;
                if (counter > waitToOpen)
                {
                    AddStatistics();
                    MenuEvents.OpenPanel("Scoreboard", true);
                    // Setting isOpen keeps the rows from being rebuilt on later frames until
                    // OnGameStart clears it.
                    isOpen = true;
                }
            }
        }
        void OnGameOver(MaxRaider.GameOverCause cause)
        {
            isGameOver = true;
        }

        void OnGameStart()
        {
            isGameOver = false;
            isOpen = false;
            counter = 0;
        }

        /// <summary>
        /// Get statistics from the Statistics singleton
        /// And display them in the Scoreboard
        /// </summary>
        void AddStatistics()
        {
            ResetScoreboard();
            AddStat("Elapsed Time", Tools.TimeToString(Statistics.GetData("GameRunElapsedTime").GetTime()));

            int rounds = Statistics.GetData("Rounds").GetInteger();
            AddStat("Rounds", rounds.ToString());

            int enemiesKilled = Statistics.GetData("EnemiesKilled").GetInteger();
            AddStat("Enemies Killed", enemiesKilled.ToString());

            int allies = Statistics.GetData("InocentsKilled").GetInteger();
            AddStat("Allies Killed", allies.ToString());

            int firedShots = Statistics.GetData("ShotsFired").GetInteger();
            AddStat("Shots Fired", firedShots.ToString());

            int hitShots = Statistics.GetData("ShotsHit").GetInteger();
            int accuracy = 0;
            if (hitShots > 0)
            {
                // Integer percentage, truncated: 7 hits of 20 shots gives 700 / 20 = 35, and 2 of
                // 3 gives 66.
                accuracy = (100 * hitShots) / firedShots;
            }
            AddStat("Accuracy", accuracy.ToString() + "%");

            int damageTaken = Statistics.GetData("DamageTaken").GetInteger();
            AddStat("Damage Taken", damageTaken.ToString() + " HP");

            int healedHitpoints = Statistics.GetData("HealedHitpoints").GetInteger();
            AddStat("Healed Hitpoints", healedHitpoints.ToString() + " HP");

            // Runs after all rows are built, since the rows read these same counters; the
            // elapsed-time statistic is not reset here.
            ResetStatistics();
        }

        void AddStat(string title, string value)
        {
            GameObject scoreboardDataObject = Instantiate(scoreboardDataPrefab, scoreaboardUiContainer);
            ScoreboardDataUi scoreboardDataUi = scoreboardDataObject.GetComponent<ScoreboardDataUi>();
            // Only instances carrying ScoreboardDataUi are set up and tracked, so only those are
            // later removed by ResetScoreboard.
            if (scoreboardDataUi != null)
            {
                scoreboardDataUi.Setup(title, value);
                this.scoreboardDataUi.Add(scoreboardDataUi);
            }
        }

        void ResetScoreboard()
        {
            for (int i = 0; i < scoreboardDataUi.Count; i++)
            {
                Destroy(scoreboardDataUi[i].gameObject);
            }
            // Cleared after destroying so the list keeps no references to destroyed rows.
            scoreboardDataUi.Clear();
        }

        void ResetStatistics()
        {
            Statistics.GetData("EnemiesKilled").Reset();
            Statistics.GetData("InocentsKilled").Reset();
            Statistics.GetData("ShotsFired").Reset();
            Statistics.GetData("ShotsHit").Reset();
            Statistics.GetData("DamageTaken").Reset();
            Statistics.GetData("HealedHitpoints").Reset();
            Statistics.GetData("Rounds").Reset();
        }
    }
}
