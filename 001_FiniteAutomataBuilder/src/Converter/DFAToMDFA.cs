/*
 * Minimizes a deterministic automaton by partition refinement. Convert starts from two groups,
 * final and non-final states, and calls Divide repeatedly; Divide asks DivideGroup to split each
 * group by where its states go on every label, until a pass yields no new groups. Each group then
 * becomes one new state, and the old transitions, initial state and final states are mapped onto
 * those new states through GetGroup indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Finite_Automata_Builder.Finite_Automata;
using Finite_Automata_Builder;

namespace Finite_Automata_Builder.Converter
{
  static class DFAToMDFA
  {    
    public static FiniteAutomaton Convert(FiniteAutomaton dfa)
    {
      // The first group is the automaton's own final-state list object; the refinement reads
      // groups but builds new lists for the pieces, so that list is not changed.
      List<List<State>> pSet = new List<List<State>>();
      FormPSet(dfa, ref pSet);

      List<List<State>> divided = Divide(dfa, pSet);
      // Groups are only ever split, so an unchanged count means the last pass split nothing and
      // the partition is stable.
      while (pSet.Count != divided.Count)
      {
        pSet = divided;
        divided = Divide(dfa, pSet);
      }      

      List<State> mdfaStates        = FormMDFAStates(divided);
      List<Transition> mdfaTransitions = FormMDFATransitions(dfa, divided, mdfaStates);
      // New states share indexes with the groups, so the group holding the old initial state picks
      // the new initial state.
      State mdfaInitialState           = mdfaStates[GetGroup(divided, dfa.InitialState)];
      List<State> mdfaFinalStates      = GetFinalStateList(dfa, divided, mdfaStates);

      return new FiniteAutomaton(mdfaStates, mdfaTransitions, mdfaInitialState, mdfaFinalStates);
    }

    static void FormPSet(FiniteAutomaton dfa, ref List<List<State>> pSet)
    {
      pSet.Add(dfa.FinalStates);

      List<State> nonFinalStates = dfa.States.Where(state => !dfa.FinalStates.Contains(state)).ToList();
      pSet.Add(nonFinalStates);
    }

    static List<List<State>> Divide(FiniteAutomaton dfa, List<List<State>> set)
    {
      List<List<State>> dividedGroups = new List<List<State>>();

      foreach (var group in set)
      {
        // Starts as a one-element list holding the whole group; DivideGroup replaces it with the
        // pieces it splits into.
        List<List<State>> pseudoGroup = new List<List<State>>() { group };
        // Если формальные группы рассредоточены по нескольким псевдогруппам.
        if (DivideGroup(dfa, set, ref pseudoGroup))
        {
          dividedGroups.AddRange(pseudoGroup);
        }
        else
        {
          dividedGroups.Add(group);
        }
      }

      return dividedGroups;
    }

    // Делит группу, если возможно.
    // Возвращает true, если группа была разделена.
    // Возвращает false, если группа не нуждалась в разделении.
    static bool DivideGroup(FiniteAutomaton dfa, List<List<State>> set, ref List<List<State>> pseudoGroup)
    {
      bool isDivided = false;
      // Each label refines the pieces left by the previous label, so one call can split a group by
      // several labels in turn.
      List<string> characterList = Converter.GetCharacterList(dfa);

      foreach (var character in characterList)
      {
        List<List<State>> removedPseudoGroups = new List<List<State>>();
        List<List<State>> newPseudoGroups     = new List<List<State>>();

        foreach (var group in pseudoGroup)
        {
          List<List<State>> tmpPseudoGroup = new List<List<State>>();
          // Example: group {A,B,C} where on 'a' A and C go into group 0 and B into group 1 gives
          // [0,1,0], so indexList is [0,1] and the pieces become {A,C} and {B}.
          int[] groupIndex                 = new int[group.Count];
          // Создаём список индексов групп, в которые переходят состояния локальной группы по определённой букве.
          for (int i = 0; i < group.Count; i++)
          {
            State state           = group[i];
            Transition transition = GetTransition(dfa, state, character);
            if (transition != null)
            {
              State child    = transition.Child;
              groupIndex[i] = GetGroup(set, child);
            }
            else
            {
              // A missing edge gets set.Count, an index no real group has, so states lacking this
              // label are split from states that have it.
              groupIndex[i] = set.Count;
            }
          }

          // Пересчитываем индексы для функции GetIndexList().
          RecalculateIndex(ref groupIndex);

          // Формируем на основе списка индексов список индивидуальных индексов.
          List<int> indexList = GetIndexList(groupIndex);
          // Если индивидуальный индекс всего один в списке, значит все состояния локальной группы перешли в состояния одной группы.
          // Такая локальная группа не требует деления по этой букве.
          if (indexList.Count == 1)
            continue;
          isDivided = true;

          bool[] hasLocalGroup = new bool[indexList.Count];
          // Распределяем состояния по локальным группам в соответствии с индивидуальными индексами.
          for (int i = 0; i < group.Count; i++)
          {
            // indexList holds values in first-appearance order, so a new localIndex always equals
            // the number of pieces made so far and the Add below lands at that index.
            int localIndex = indexList.IndexOf(groupIndex[i]);
            if (!hasLocalGroup[localIndex])
            {
              tmpPseudoGroup.Add(new List<State>(){group[i]});
              hasLocalGroup[localIndex] = true;
            }
            else
            {
              tmpPseudoGroup[localIndex].Add(group[i]);
            }
          }

          // Removals and additions wait until the loop over pseudoGroup ends, because changing a
          // list inside its own foreach throws.
          removedPseudoGroups.Add(group);
          newPseudoGroups.AddRange(tmpPseudoGroup);
        }

        foreach (var removedGroup in removedPseudoGroups)
        {
          pseudoGroup.Remove(removedGroup);
        }
        pseudoGroup.AddRange(newPseudoGroups);
      }

      return isDivided;
    }

    static List<int> GetIndexList(int[] index)
    {
      List<int> indexList = new List<int>();
      // Deferred like the filter in GetCharacterList: values already added are skipped, giving the
      // distinct values in first-appearance order, e.g. [2,0,2] gives [2,0].
      IEnumerable<int> indexes = index.Where(i => !indexList.Contains(i));

      foreach (var i in indexes)
      {
        indexList.Add(i);
      }

      return indexList;
    }

    static void RecalculateIndex(ref int[] groupIndex)
    {
      // Replaces every -1 (a child GetGroup did not find) with the first entry that is not -1,
      // e.g. [-1,3,-1] becomes [3,3,3]; if all entries are -1 the array is left as is.
      int baseIndex = -1;
      foreach (var index in groupIndex.Where(index => index != -1))
      {
        baseIndex = index;
        break;
      }
      if (baseIndex == -1) return;

      for (int i = 0; i < groupIndex.Length; i++)
      {
        if (groupIndex[i] == -1)
        {
          groupIndex[i] = baseIndex;
        }
      }
    }

    static List<State> FormMDFAStates(List<List<State>> pseudoStateList)
    {
      List<State> stateList = pseudoStateList.Select(pseudoState => new State(0)).ToList();
      
      return stateList;
    }

    static List<Transition> FormMDFATransitions(FiniteAutomaton dfa, 
                                                List<List<State>> pseudoStateList, 
                                                List<State> stateList)
    {
      List<Transition> transitionList = new List<Transition>();

      foreach (var transition in dfa.Transitions)
      {
        int indexParent = GetGroup(pseudoStateList, transition.Parent);
        int indexChild  = GetGroup(pseudoStateList, transition.Child);
        // Equivalent states give the same edge between the same new states; it is kept once.
        if (transitionList.Any(old => old.Parent == stateList[indexParent] && old.Child == stateList[indexChild]
                                   && old.TransitionText.Text == transition.TransitionText.Text))
          continue;
        Transition newTransition = new Transition(stateList[indexParent], stateList[indexChild], transition.TransitionText);

        transitionList.Add(newTransition);
      }

      return transitionList;
    }

    static List<State> GetFinalStateList(FiniteAutomaton dfa,
                                         List<List<State>> pseudoStateList,
                                         List<State> stateList)
    {
      List<State> finalStateList = new List<State>();

      foreach (var state in dfa.FinalStates)
      {
        int localIndex = GetGroup(pseudoStateList, state);
        State finalState = stateList[localIndex];
        // Чтобы избежать дублирования.
        if (finalStateList.Contains(finalState)) 
          continue;

        finalStateList.Add(finalState);
      }

      return finalStateList;
    }

    /// <summary>
    /// Returns the index of the first group whose list holds the state under ==, or -1 when no
    /// group holds it.
    /// </summary>
    static int GetGroup(List<List<State>> set, State state)
    {
      for (int i = 0; i < set.Count; i++)
      {
        for (int j = 0; j < set[i].Count; j++)
        {
          if (set[i][j] == state)
            return i;
        }
      }
      return -1;
    }

    static Transition GetTransition(FiniteAutomaton automaton, State state, string character)
    {
      // Returns null when the state has no edge with this label, which DivideGroup treats as a
      // target of its own.
      return automaton.Transitions.FirstOrDefault(transition => transition.Parent == state
                                                             && transition.TransitionText.Text == character);
    }
  }
}
