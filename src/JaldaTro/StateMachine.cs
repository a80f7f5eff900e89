using System.Collections.Generic;
using UnityEngine;


// The Machine we use our state machine, currentState being the current state and all we need
namespace JaldaTro {
	// A class responsible for handling state transitions.
    public class StateMachine
    {
        /// <summary>
        /// Must be set through Initialize before Update or ChangeState is called.
        /// </summary>
        public State currentState;

        // Which is our decesion tree, where we can go from state to state
        public List<State> states = new List<State>();

        public void Initialize(State startingState)
        {
            currentState = startingState;
            startingState.Enter();
        }

        /// <summary>
        /// The old state's Exit always runs before the new state's Enter.
        /// </summary>
        public void ChangeState(State newState)
        {
            currentState.Exit();

            currentState = newState;
            newState.Enter();
        }

        public void Update()
        {
            currentState.Update();
        }

        /// <summary>
        /// Matches by full type name, so a state is found only when it is in the JaldaTro namespace
        /// and added to states; it switches on the first match whose StateCheck passes.
        /// </summary>
        public bool CheckForStateChange(string stateName)
        {
            for(int i = 0; i < states.Count; i++)
            {
                if(states[i].GetType().ToString() == ("JaldaTro." + stateName))
                {
                    if(states[i].StateCheck())
                    {
                        ChangeState(states[i]);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
