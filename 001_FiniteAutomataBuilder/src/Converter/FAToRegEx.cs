/*
 * Turns an automaton into a regular expression by state elimination. Convert adds a new initial
 * state with an ε edge to the old one and a new final state reached by ε from each final state,
 * then removes every original state with RemoveState, which folds the state's loops and replaces
 * each incoming and outgoing edge pair with one edge whose label concatenates them. The labels
 * left, with ε stripped, are joined by '|'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Finite_Automata_Builder.Finite_Automata;
using Finite_Automata_Builder.Exceptions;

namespace Finite_Automata_Builder.Converter
{
  static class FAToRegEx
  {
    public static string Convert(FiniteAutomaton fa)
    {
      // Works on a copy, so adding and removing edges here leaves the automaton's transition list
      // as it was.
      List<Transition> dividedTransitionList = fa.Transitions.ToList();

      State newInitialState   = new State(0);
      State newFinalState     = new State(0);
      Transition newInitialTransition = new Transition(newInitialState, fa.InitialState, new Edge(Converter.FreeTransitionString));

      List<Transition> beforeFinalTransitions = fa.FinalStates
        .Select(finalState => new Transition(finalState, newFinalState, new Edge(Converter.FreeTransitionString)))
        .ToList();

      dividedTransitionList.Add(newInitialTransition);
      dividedTransitionList.AddRange(beforeFinalTransitions);

      // States are removed in the order of fa.States; a different order can give a different
      // expression.
      foreach (var state in fa.States)
      {
        RemoveState(ref dividedTransitionList, state);
      }

      string regEx = ConcatenateTransitions(RemoveFreeTransitions(dividedTransitionList));
      return regEx;
    }

    // Исключает состояние из переходов.
    static void RemoveState(ref List<Transition> transitionList, State state)
    {
      List<Transition> parentTransitions = new List<Transition>();
      List<Transition> childTransitions  = new List<Transition>();
      // GetSelfTransition takes the state's loops out of the list first, so the scan below only
      // sees edges to and from other states.
      Transition selfTransition          = GetSelfTransition(ref transitionList, state);

      foreach (var transition in transitionList.ToList())
      {
        if (transition.Child == state && transition.Parent != state)
        {
          parentTransitions.Add(transition);
        }
        if (transition.Parent == state && transition.Child != state)
        {
          childTransitions.Add(transition);
        }
      }

      List<Transition> newTransitionList = new List<Transition>();
      // Исключаем состояние.
      foreach (var parentTransition in parentTransitions)
      {
        foreach (var childTransition in childTransitions)
        {
          string parentText      = parentTransition.TransitionText.Text;
          string selfTextAppend  = selfTransition != null ? RemoveFreeTransitions(selfTransition) : "";
          string childText       = childTransition.TransitionText.Text;

          // Example: parent 'a', loop 'b|c', child 'd' gives 'a(b|c)*d'; a one-character loop 'b'
          // gives 'ab*d' without brackets; ε parts stay until the final strip, so 'ε' then 'a'
          // gives 'εa'.
          string newText         = parentText + ((selfTextAppend == "") ? "" : (selfTextAppend.Length == 1)
                                                  ? selfTextAppend + '*'
                                                  : '(' + selfTextAppend + ")*") + childText;
          Transition newTransition = new Transition(parentTransition.Parent,
                                                    childTransition.Child,
                                                    new Edge(newText));

          newTransitionList.Add(newTransition);
        }
      }
      // The combined edges are added and the old in and out edges removed, so no edge touches the
      // eliminated state afterwards; parallel edges between two states stay separate until the
      // final join.
      transitionList.AddRange(newTransitionList);

      // Убираем исключённые переходы.
      foreach (var parentTransition in parentTransitions)
      {
        transitionList.Remove(parentTransition);
      }
      foreach (var childTransition in childTransitions)
      {
        transitionList.Remove(childTransition);
      }
    }

    // Конкатенирует символы переходов.
    static string ConcatenateTransitions(List<string> transitionList)
    {
      // Each remaining label gets a trailing '|', e.g. [ab, c] becomes 'ab|c|'.
      string result = transitionList.Aggregate("", (current, transition) => current + 
                                                                           transition
                                                                           + '|');
      // Drops the trailing '|'; with no final state reached no edge is left, and the result is empty.
      return result == "" ? result : result.Substring(0, result.Length - 1);
    }

    // Удаляет пустые переходы.
    static string RemoveFreeTransitions(Transition transition)
    {
      string transitionString = transition.TransitionText.Text;
      // Example: 'εaε' becomes 'a', while 'εε' becomes nothing and is restored below to a single
      // ε.
      List<char> transitionChars = transitionString.ToCharArray().ToList();
      while (transitionChars.Contains(Converter.FreeTransition))
      {
        transitionChars.Remove(Converter.FreeTransition);
      }

      if (transitionChars.Count == 0)
      {
        // Если исходная строка представляли собой одни пустые переходы,
        // То восстанавливаем одну пустую строку.
        transitionChars.Add(Converter.FreeTransition);
      }

      string sanatizedText = new string(transitionChars.ToArray());
      return sanatizedText;
    }

    // Удаляет пустые переходы.
    static List<string> RemoveFreeTransitions(List<Transition> transitionList)
    {
      List<string> sanatizedList = transitionList.Select(RemoveFreeTransitions).ToList();

      return sanatizedList;
    }

    // Возвращает переход из одного состояния в него же.
    static Transition GetSelfTransition(ref List<Transition> transitionList, State state)
    {
      string text = "";
      // Every loop on the state is taken out of the list, whether kept or not; kept labels are
      // joined with '|', e.g. 'a' and 'b' give 'a|b', and null means no loop with a non-free label
      // remains.
      var localList = transitionList.Where(transition => transition.Parent == state && 
                                                         transition.Child  == state).ToList();
      foreach (var transition in localList)
      {
        // A loop of free transitions only adds nothing to the language, so it is dropped.
        if (RemoveFreeTransitions(transition) != Converter.FreeTransitionString)
          text += transition.TransitionText.Text + '|';
        transitionList.Remove(transition);
      }

      if (text == "")
        return null;

      text = text.Substring(0, text.Length - 1);
      return new Transition(state, state, new Edge(text));
    }
  }
}
