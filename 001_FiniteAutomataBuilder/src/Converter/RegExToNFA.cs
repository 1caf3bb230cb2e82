/*
 * Builds a nondeterministic finite automaton from a parsed regular-expression tree by recursive
 * construction. Each tree node becomes its own automaton. Leaves become one labelled transition,
 * and the operators "|", "." and "*" join sub-automata with free transitions. Every automaton
 * built here has exactly one final state, and the combining methods depend on this by reading
 * FinalStates[0]. New states always get id 0 or 1, so ids repeat across sub-automata. States are
 * told apart only by reference, because State does not override equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Finite_Automata_Builder.Finite_Automata;

namespace Finite_Automata_Builder.Converter {
    internal static class RegExToNFA {
        /// <summary>
        /// The whole tree is converted by converting its start node, which pulls in every other
        /// node through recursion.
        /// </summary>
        public static FiniteAutomaton Convert(RegEx.ExtendedTree regex) => NodeToNFA(regex.StartNode);

        /// <summary>
        /// Converts children first and then combines them, so the result for a node is built
        /// bottom-up. "|" and "." read two children and "*" reads one; any other value is treated
        /// as a symbol.
        /// </summary>
        private static FiniteAutomaton NodeToNFA(RegEx.ExtendedNode node) {
            switch (node.Value) {
                case "|":
                    var first = NodeToNFA(node.Children[0]);
                    var second = NodeToNFA(node.Children[1]);
                    return MakeChoiceAutomaton(first, second);
                case ".":
                    first = NodeToNFA(node.Children[0]);
                    second = NodeToNFA(node.Children[1]);
                    return MakeConcatenationAutomaton(first, second);
                case "*":
                    var automaton = NodeToNFA(node.Children[0]);
                    return MakeCycleAutomaton(automaton);
                default:
                    // For a leaf with value "a" this gives two states, 0 -a-> 1, with state 1 as
                    // the only final state.
                    var state0 = new State(0);
                    var state1 = new State(1);
                    var edge = new Edge(node.Value);
                    var states = new List<State> { state0, state1 };
                    var transition = new Transition(state0, state1, edge);
                    var transitions = new List<Transition> { transition };
                    var finalStates = new List<State> { state1 };
                    return new FiniteAutomaton(states, transitions, state0, finalStates);
            }
        }

        /// <summary>
        /// Union: a new start state branches by free transitions into both sub-automata, and both
        /// of their final states feed a new end state. The result accepts what either operand
        /// accepts.
        /// </summary>
        private static FiniteAutomaton MakeChoiceAutomaton(FiniteAutomaton first, FiniteAutomaton second) {
            var state0 = new State(0);
            var state1 = new State(1);
            var epsilon = new Edge(Converter.FreeTransitionString);
            var states = new List<State> { state0, state1 };
            // The sub-automata's state and transition lists are copied into new lists, so their
            // objects are shared but their lists are not extended.
            states.AddRange(first.States);
            states.AddRange(second.States);
            var transition0 = new Transition(state0, first.InitialState, epsilon);
            var transition1 = new Transition(state0, second.InitialState, epsilon);
            var transition2 = new Transition(first.FinalStates[0], state1, epsilon);
            var transition3 = new Transition(second.FinalStates[0], state1, epsilon);
            var transitions = new List<Transition> { transition0, transition1, transition2, transition3 };
            transitions.AddRange(first.Transitions);
            transitions.AddRange(second.Transitions);
            var finalStates = new List<State> { state1 };
            return new FiniteAutomaton(states, transitions, state0, finalStates);
        }

        /// <summary>
        /// Concatenation without an extra free transition: second's initial state is merged into
        /// first's final state. Any move leaving second's start now leaves first's end instead.
        /// </summary>
        private static FiniteAutomaton MakeConcatenationAutomaton(FiniteAutomaton first, FiniteAutomaton second) {
            var initialState = first.InitialState;
            var finalState = second.FinalStates[0];
            var states = new List<State>();
            states.AddRange(first.States);
            states.AddRange(second.States);
            var transitions = new List<Transition>();
            transitions.AddRange(first.Transitions);
            transitions.AddRange(second.Transitions);
            // This iterates second.Transitions while removing from the separate combined list, so
            // the enumeration is not disturbed.
            foreach (var transition in second.Transitions.Where(transition => transition.Parent == second.InitialState)) {
                transitions.Add(new Transition(first.FinalStates[0], transition.Child, transition.TransitionText));
                transitions.Remove(transition);
            }
            // The merged-away start state is dropped. First's final state stays in the list but is
            // no longer final, because only second's final state is listed.
            states.Remove(second.InitialState);
            var finalStates = new List<State> { finalState };
            return new FiniteAutomaton(states, transitions, initialState, finalStates);
        }

        /// <summary>
        /// Kleene star: new start and end states wrap the inner automaton with four free
        /// transitions.
        /// </summary>
        private static FiniteAutomaton MakeCycleAutomaton(FiniteAutomaton automaton) {
            var state0 = new State(0);
            var state1 = new State(1);
            var epsilon = new Edge(Converter.FreeTransitionString);
            var states = new List<State> { state0, state1 };
            states.AddRange(automaton.States);
            var transition0 = new Transition(state0, automaton.InitialState, epsilon);
            var transition1 = new Transition(automaton.FinalStates[0], state1, epsilon);
            // Goes straight from start to end, so the empty string is accepted.
            var transition2 = new Transition(state0, state1, epsilon);
            // Loops from the inner final state back to the inner start, which allows any number of
            // repeats.
            var transition3 = new Transition(automaton.FinalStates[0], automaton.InitialState, epsilon);
            var transitions = new List<Transition> { transition0, transition1, transition2, transition3 };
            transitions.AddRange(automaton.Transitions);
            var finalStates = new List<State> { state1 };
            return new FiniteAutomaton(states, transitions, state0, finalStates);
        }
    }
}
