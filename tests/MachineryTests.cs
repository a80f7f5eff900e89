/*
 * Tests the engine-free machinery the game is built on: GenericEvents dispatch by string key,
 * ActionController running IAction instances once a frame until they finish, and CommandInvoker
 * running queued commands on its next Update. The probe types write each call into a shared list,
 * so the order of Start, Update, End and Execute can be asserted.
 */
using System.Collections.Generic;
using JaldaTro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MachineryTests
    {
        /// <summary>
        /// Logs each lifecycle call and reports done once updatesUntilDone updates have run, 2 by
        /// default.
        /// </summary>
        class ProbeAction : IAction
        {
            public List<string> log;
            public int updatesUntilDone = 2;
            public void Start() { log.Add("Start"); }
            public void Update() { log.Add("Update"); updatesUntilDone--; }
            public void End() { log.Add("End"); }
            public bool IsDone() { return updatesUntilDone <= 0; }
        }

        /// <summary>
        /// A separate type, so the controller keeps it beside a ProbeAction instead of replacing
        /// it.
        /// </summary>
        class OtherAction : ProbeAction { }

        class LogCommand : ICommand
        {
            public List<string> log;
            public string text;
            public void Execute() { log.Add(text); }
        }

        [Fact]
        public void GenericEventsReachListenersOnceAndAllowRemovalInsideAHandler()
        {
            int plain = 0, payload = 0;
            System.Action once = null;
            once = () => { plain++; GenericEvents.StopListening("machinery-test", once); };
            System.Action<float, float> shake = (a, b) => payload += (int)(a + b);
            // The same handler is added twice; since it removes itself when called, the test
            // expects one call in all.
            GenericEvents.StartListening("machinery-test", once);
            GenericEvents.StartListening("machinery-test", once);
            GenericEvents.StartListening("machinery-test", shake);

            // shake gets 1 + 2 = 3 on each of the first two triggers, 6 in all, and nothing after
            // it is removed.
            GenericEvents.Trigger("machinery-test", 1f, 2f);
            GenericEvents.Trigger("machinery-test", 1f, 2f);
            GenericEvents.StopListening("machinery-test", shake);
            GenericEvents.Trigger("machinery-test", 1f, 2f);

            Assert.Equal(1, plain);
            Assert.Equal(6, payload);
        }

        [Fact]
        public void ActionControllerRunsActionsUntilDoneAndReplacesOneOfTheSameType()
        {
            EngineLoop.Reset();
            var controller = new GameObject("character").AddComponent<ActionController>();
            var first = new List<string>();
            var second = new List<string>();
            var other = new List<string>();
            controller.AddAction(new ProbeAction { log = first });
            EngineLoop.Step(0.02f);
            controller.AddAction(new ProbeAction { log = second });
            controller.AddAction(new OtherAction { log = other, updatesUntilDone = 100 });
            // HasAction matches by type, so a fresh ProbeAction with no log finds the queued one.
            Assert.True(controller.HasAction(new ProbeAction()));

            EngineLoop.Run(0.2f);
            Assert.Equal(new[] { "Start", "Update", "End" }, first);
            // The first probe had one Update, then was ended when a second action of its type was
            // added; the second ran both of its updates and ended on its own.
            Assert.Equal(new[] { "Start", "Update", "Update", "End" }, second);
            Assert.False(controller.HasAction(new ProbeAction()));
            Assert.True(controller.HasAction(new OtherAction()));

            // CancelAction takes the type's full name as a string.
            controller.CancelAction(typeof(OtherAction).ToString());
            Assert.False(controller.HasAction(new OtherAction()));
            Assert.Equal("End", other[other.Count - 1]);
        }

        [Fact]
        public void CommandInvokerRunsQueuedCommandsInOrderOnItsNextUpdate()
        {
            EngineLoop.Reset();
            new GameObject("invoker").AddComponent<CommandInvoker>();
            var log = new List<string>();
            CommandInvoker.AddCommand(new LogCommand { log = log, text = "turn" });
            CommandInvoker.AddCommand(new LogCommand { log = log, text = "shoot" });
            // Adding runs nothing; the two commands run in queue order on the next step.
            Assert.Empty(log);

            EngineLoop.Step(0.02f);
            Assert.Equal(new[] { "turn", "shoot" }, log);
        }
    }
}
