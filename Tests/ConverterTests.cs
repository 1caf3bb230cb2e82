/*
 * Checks the converters on small expressions: state and transition counts from subset construction
 * and minimisation, and whether FAToRegEx keeps the language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Finite_Automata_Builder;
using Finite_Automata_Builder.Converter;
using Finite_Automata_Builder.Finite_Automata;
using Xunit;

namespace Tests
{
  public class ConverterTests
  {
    [Fact]
    public void NFAToDFAMakesSubsets()
    {
      var dfa = NFAToDFA.Convert(MainForm.BuildNFA("(a|b)*.a.b", false));

      // 8 transitions across 4 states means every DFA state has both an a move and a b move.
      Assert.Equal(new[] { 4, 8, 1 }, new[] { dfa.States.Count, dfa.Transitions.Count, dfa.FinalStates.Count });
      Assert.DoesNotContain(dfa.Transitions, transition => transition.TransitionText.Text == "ε");
    }

    [Fact]
    public void NFAToDFALeavesOutEmptySubsets()
    {
      var dfa = NFAToDFA.Convert(MainForm.BuildNFA("a.b", false));

      // A 3-state, 2-transition result shows that the dead subsets reached on the wrong letter got
      // no state.
      Assert.Equal(new[] { 3, 2 }, new[] { dfa.States.Count, dfa.Transitions.Count });
    }

    [Fact]
    public void DFAToMDFAKeepsEachTransitionOnce()
    {
      var mdfa = DFAToMDFA.Convert(NFAToDFA.Convert(MainForm.BuildNFA("(a|b*)*", false)));

      // (a|b*)* accepts every word, so a single state loops once on a and once on b.
      Assert.Equal(new[] { 1, 2 }, new[] { mdfa.States.Count, mdfa.Transitions.Count });
    }

    [Theory]
    [InlineData("(a|b)*.a.b")]
    [InlineData("(a*)*")]
    [InlineData("(a|b*)*")]
    public void FAToRegExKeepsTheLanguage(string expression)
    {
      var result = FAToRegEx.Convert(MainForm.BuildNFA(expression, false));

      Assert.DoesNotContain("**", result);
      Assert.DoesNotContain("(|", result);
      // The loop checks every word over {a, b} of length 0 to 3, 15 words in all. The original
      // drops its explicit concatenation dots and the result drops ε, so .NET Regex can compare
      // them.
      var words = new[] { "" };
      for (int length = 0; length < 4; length++)
      {
        foreach (var word in words)
          Assert.Equal(Regex.IsMatch(word, "^(" + expression.Replace(".", "") + ")$"),
                       Regex.IsMatch(word, "^(" + result.Replace("ε", "") + ")$"));
        words = words.SelectMany(word => new[] { word + "a", word + "b" }).ToArray();
      }
    }

    [Fact]
    public void FAToRegExOfNoFinalStateIsEmpty()
    {
      var nfa = MainForm.BuildNFA("a.b", false);

      // With no final states, the language is empty and so is the converted string.
      Assert.Equal("", FAToRegEx.Convert(new FiniteAutomaton(nfa.States, nfa.Transitions, nfa.InitialState, new List<State>())));
    }
  }
}
