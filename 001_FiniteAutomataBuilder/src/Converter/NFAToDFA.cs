/*
 * Converts an NFA into a DFA. Each ε-closure of NFA states that is reached becomes one DFA state,
 * and dfaStates stays index-aligned with subsets, so DFA state i stands for subsets[i]. GetClosure
 * is called once for the initial state and again after every move on a character, always with the
 * original NFA's transitions.
 */
using System.Collections.Generic;
using System.Linq;
using Finite_Automata_Builder.Finite_Automata;

namespace Finite_Automata_Builder.Converter
{
  static class NFAToDFA
  {
    /// <summary>
    /// Subset construction: each new state stands for an ε-closure of old states, in the order
    /// they are found. An empty subset gets no state, so its transition is left out.
    /// </summary>
    public static FiniteAutomaton Convert(FiniteAutomaton nfa)
    {
      List<string> characterList  = Converter.GetCharacterList(nfa);
      // Subset 0 is the closure of the initial state and pairs with State(0) below, so the DFA's
      // initial state is always state 0.
      List<List<State>> subsets   = new List<List<State>>() { GetClosure(nfa, new List<State>() { nfa.InitialState }) };
      List<State> dfaStates       = new List<State>() { new State(0) };
      List<Transition> dfaTransitions = new List<Transition>();

      // subsets grows inside this loop, so it works as a queue: every subset found later is also
      // visited, and each is visited exactly once.
      for (int i = 0; i < subsets.Count; i++)
      {
        foreach (var character in characterList)
        {
          List<State> children = nfa.Transitions
            .Where(transition => subsets[i].Contains(transition.Parent) && transition.TransitionText.Text == character)
            .Select(transition => transition.Child)
            .ToList();
          if (children.Count == 0)
            continue;

          List<State> subset = GetClosure(nfa, children);
          // Two subsets match when they have the same count and no extra member. This works as a
          // set test only because GetClosure never repeats a state.
          int index = subsets.FindIndex(other => other.Count == subset.Count && !other.Except(subset).Any());
          if (index == -1)
          {
            index = subsets.Count;
            subsets.Add(subset);
            dfaStates.Add(new State(index));
          }
          dfaTransitions.Add(new Transition(dfaStates[i], dfaStates[index], new Edge(character)));
        }
      }

      // The index i in this Where lines up with subsets[i]. A DFA state is final when its subset
      // holds any NFA final state.
      List<State> dfaFinalStates = dfaStates.Where((state, i) => subsets[i].Any(nfa.FinalStates.Contains)).ToList();

      return new FiniteAutomaton(dfaStates, dfaTransitions, dfaStates[0], dfaFinalStates);
    }

    // Adds every state reached by free transitions, without repeats.
    static List<State> GetClosure(FiniteAutomaton nfa, List<State> states)
    {
      List<State> closure = states.Distinct().ToList();
      // The loop reads closure.Count on every pass, so states added here are expanded too. That
      // gives the transitive closure over chains of free transitions.
      for (int i = 0; i < closure.Count; i++)
      {
        // The Contains check avoids duplicates and stops ε-cycles from looping forever.
        foreach (var transition in nfa.Transitions.Where(transition => transition.Parent == closure[i]
                                                                    && transition.TransitionText.Text == Converter.FreeTransitionString
                                                                    && !closure.Contains(transition.Child)))
        {
          closure.Add(transition.Child);
        }
      }

      return closure;
    }
  }
}
