/*
 * Collects the distinct transition labels of an automaton, leaving out the free-transition label,
 * to serve as its alphabet; also holds the symbols shared by the converters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Finite_Automata_Builder.Finite_Automata;

namespace Finite_Automata_Builder.Converter
{
  static class Converter
  {
    internal const char   FreeTransition         = 'ε';
    internal const String FreeTransitionString   = "ε";
    internal const string FreeTransitionDecoded = "_e";
    internal const char   EndMarker              = '#';

    internal static List<string> GetCharacterList(FiniteAutomaton automaton)
    {
      List<string> characterList = new List<string>();
      // The filter reads characterList while the loop below is still filling it, so deferred
      // evaluation skips labels already added: labels a, b, a give a, b.
      IEnumerable<string> transitionCharacters = automaton.Transitions
        .Select(transition => transition.TransitionText.Text)
        .Where(character => !characterList.Contains(character));

      foreach (var character in transitionCharacters)
      {
        characterList.Add(character);
      }

      characterList.Remove(FreeTransition.ToString(CultureInfo.InvariantCulture));

      return characterList;
    }
  }
}
