/*
 * Renders an automaton as Graphviz DOT text: a digraph of circle nodes with one labeled edge line
 * per transition and a doublecircle line for each final state that appears in a transition.
 * ConvertToString joins the lines with no separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Finite_Automata_Builder.Finite_Automata;
using Finite_Automata_Builder.Exceptions;

namespace Finite_Automata_Builder.Converter
{
  static class FAToDot
  {
    public static string ConvertToString(FiniteAutomaton fa)
    {
      string[] sourceArray = ConvertToArray(fa);
      string convertedText = sourceArray.Aggregate("",
                                                  (current, str) => current + str);

      return convertedText;
    }

    static string[] ConvertToArray(FiniteAutomaton fa)
    {
      List<string> convertedList = new List<string>()
      {
        "digraph G",
        "{",
        "node [shape = circle]"
      };

      // States are numbered from 1 in order of first appearance in the transitions; a state with
      // no transitions gets no line, even if it is final.
      List<State> indexedStateList = new List<State>(); 
      foreach (var transition in fa.Transitions)
      {
        if (!indexedStateList.Contains(transition.Parent))
        {
          indexedStateList.Add(transition.Parent);
        }
        if (!indexedStateList.Contains(transition.Child))
        {
          indexedStateList.Add(transition.Child);
        }

        int parentIndex = indexedStateList.IndexOf(transition.Parent);
        int childIndex  = indexedStateList.IndexOf(transition.Child);
        string transitionText        = transition.TransitionText.Text;
        // Free-transition edges get the label _e instead of the ε character.
        string decodedTransitionText = transitionText == Converter.FreeTransition.ToString()
                                     ? Converter.FreeTransitionDecoded
                                     : transitionText;

        convertedList.Add(String.Format("{0} -> {1} [label = {2}];", parentIndex + 1, childIndex + 1, decodedTransitionText));
      }

      foreach (var state in indexedStateList)
      {
        if (fa.FinalStates.Contains(state))
        {
          int index = indexedStateList.IndexOf(state);
          convertedList.Add(String.Format("{0} [shape = doublecircle];", index + 1));
        }
      }

      convertedList.Add("}");

      return convertedList.ToArray();
    }
  }
}
