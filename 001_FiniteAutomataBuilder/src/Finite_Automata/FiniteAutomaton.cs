/*
 * Represents an automaton as lists of states and transitions, plus its initial and final states.
 * The constructor keeps the passed lists rather than copying them. States are compared by
 * reference throughout.
 */
using System.Collections.Generic;
using System.Linq;

namespace Finite_Automata_Builder.Finite_Automata {
    public class FiniteAutomaton {
        public readonly List<State> States;
        public readonly List<Transition> Transitions;
        public readonly State InitialState;
        public readonly List<State> FinalStates;

        public FiniteAutomaton(List<State> states, List<Transition> transitions,
            State initialState, List<State> finalStates) {
            States = states;
            Transitions = transitions;
            InitialState = initialState;
            FinalStates = finalStates;
        }

        /// <summary>
        /// Returns the distinct direct successors of a state in the order first met, leaving out
        /// self-loops.
        /// </summary>
        public List<State> GetChildren(State state) {
            var children = new List<State>();
            foreach (var transition in Transitions.Where(transition => transition.Parent == state && transition.Child != state && !children.Contains(transition.Child))) {
                children.Add(transition.Child);
            }
            return children;
        }
    }
}
