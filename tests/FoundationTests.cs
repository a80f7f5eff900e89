/*
 * Checks three foundation pieces against the stepped engine loop. A GlobalManager whose first copy
 * outlives later scene loads and stays the single instance. Coroutine timers that count scaled
 * time and stop while the time scale is zero. Tools.TimeToString, which spells seconds out in
 * words. Engine tests call EngineLoop.Reset first so objects from earlier tests are gone.
 */
using System.Collections.Generic;
using JaldaTro;
using JaldaTro.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// An empty behaviour, there only to host the timer coroutines.
        /// </summary>
        class TimerHost : MonoBehaviour { }

        [Fact]
        public void GlobalManagerSurvivesSceneLoadAndSecondCopyDestroysItself()
        {
            EngineLoop.Reset();
            SceneManager.RegisterScene("first", () => new GameObject("global-first").AddComponent<GlobalManager>());
            SceneManager.RegisterScene("second", () => new GameObject("global-second").AddComponent<GlobalManager>());
            SceneManager.LoadScene("first");
            EngineLoop.Step(0.02f);
            SceneManager.LoadScene("second");
            EngineLoop.Step(0.02f);
            EngineLoop.Step(0.02f);

            var managers = Object.FindObjectsOfType<GlobalManager>();
            Assert.Single(managers);
            Assert.Equal("global-first", managers[0].name);
            Assert.Same(managers[0], GlobalManager.instance);
        }

        [Fact]
        public void TimerCallsBackAfterItsScaledTimeAndRepeats()
        {
            EngineLoop.Reset();
            var host = new GameObject("timer").AddComponent<TimerHost>();
            int once = 0, repeated = 0;
            host.StartCoroutine(Timer.Start(1f, () => once++));
            host.StartCoroutine(Timer.Start(0.5f, true, () => repeated++));

            // At 0.9 s the 0.5 s repeating timer has fired once and the 1 s timer not yet; by 1.2
            // s each has fired again, the repeating one at 1.0 s.
            EngineLoop.Run(0.9f);
            Assert.Equal(0, once);
            Assert.Equal(1, repeated);
            EngineLoop.Run(0.3f);
            Assert.Equal(1, once);
            Assert.Equal(2, repeated);

            Time.timeScale = 0f;
            EngineLoop.Run(2f);
            Assert.Equal(1, once);
            Assert.Equal(2, repeated);
        }

        [Theory]
        [InlineData(3725.9f, "1 hour 2 minutes 5 seconds")]
        [InlineData(60f, "1 minute 0 seconds")]
        [InlineData(7321f, "2 hours 2 minutes 1 second")]
        public void TimeToStringSpellsHoursMinutesSeconds(float time, string expected)
        {
            Assert.Equal(expected, Tools.TimeToString(time));
        }
    }
}
