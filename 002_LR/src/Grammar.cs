/*
 * Builds the canonical LR(1) automaton, starting from the closure of an item for Rules[0].
 * Transition walks outward depth-first, making one state per distinct item set and appending each
 * to States in discovery order, so index 0 is the start state. Closure writes into the shared
 * _closureRules scratch list, which State copies, so the list can be cleared for the next
 * successor. The Parser is created last because its table reads the finished States.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LR.Parser;

namespace LR
{
	public class Grammar
	{
		public readonly List<Rule> Rules;
		public readonly List<State> States = new List<State>();
		public readonly Parser.Parser Parser;

		private readonly List<PointerRule> _closureRules = new List<PointerRule>();

		public Grammar(List<Rule> rules)
		{
			Rules = rules;
			BuildTree();
			Parser = new Parser.Parser(this);
		}

		/// <summary>
		/// This skips state building and loads the table from a file, so States stays empty.
		/// </summary>
		public Grammar(List<Rule> rules, string tableFilePath)
		{
			Rules = rules;
			Parser = new Parser.Parser(this, tableFilePath);
		}

		private void BuildTree()
		{
			var startPointerRule = new PointerRule(Rules[0]);
			Closure(startPointerRule);
			var startState = new State(_closureRules);
			Transition(startState);
		}

		private void Closure(PointerRule startRule)
		{
			_closureRules.Add(startRule);
			if (startRule.Pointer == startRule.Transformation.Count) return;

			var symbol = startRule.GetPointerCharacter();
			if (symbol.Terminal) return;

			foreach (var rule in Rules)
				if (rule.Nonterminal.Equals(symbol))
				{
					// The nonterminal is the last body symbol, so its items inherit this item's
					// lookahead.
					if (startRule.Pointer == startRule.Transformation.Count - 1)
					{
						var newRule = new PointerRule(rule, startRule.Lookahead);

						if (!_closureRules.Contains(newRule)) Closure(newRule);
						continue;
					}

					// When a nonterminal follows, each terminal that First finds for it becomes
					// the lookahead of a separate item.
					if (!startRule.GetNextPointerCharacter().Terminal)
					{
						var newFirstList = First(startRule.GetNextPointerCharacter());

						foreach (var newFirstCharacter in newFirstList)
						{
							var newRule = new PointerRule(rule, newFirstCharacter);

							if (!_closureRules.Contains(newRule)) Closure(newRule);
						}
					}
					else
					{
						var newRule = new PointerRule(rule, startRule.GetNextPointerCharacter());

						if (!_closureRules.Contains(newRule)) Closure(newRule);
					}
				}
		}

		private void Transition(State state)
		{
			States.Add(state);

			var transitions = new List<Character>();
			foreach (var rule in state.RuleSet)
			{
				if (rule.Pointer >= rule.Transformation.Count) continue;
				if (!transitions.Contains(rule.GetPointerCharacter()))
					transitions.Add(rule.GetPointerCharacter());
			}

			foreach (var chr in transitions)
			{
				_closureRules.Clear();

				foreach (var rule in state.RuleSet)
				{
					if (rule.Pointer >= rule.Transformation.Count) continue;
					if (rule.GetPointerCharacter().Equals(chr))
					{
						var pointerRule = new PointerRule(rule, true);
						Closure(pointerRule);
					}
				}

				var newState = new State(_closureRules);
				state.AddTransition(newState);

				// An equal state is not revisited. The transition still points at the new copy,
				// and Table maps that copy to the stored state's index by equality.
				if (!States.Contains(newState)) Transition(newState);
			}
		}

		/// <summary>
		/// Returns each distinct terminal that starts a word of the nonterminal, through the
		/// nonterminals that start its rule bodies. Rule bodies are never empty.
		/// </summary>
		private List<Character> First(Character nonterminal)
		{
			var list = new List<Character>();
			var nonterminals = new List<Character> { nonterminal };
			for (var i = 0; i < nonterminals.Count; i++)
				foreach (var first in Rules.Where(rule => rule.Nonterminal.Equals(nonterminals[i])).Select(rule => rule.Transformation[0]))
				{
					var firstList = first.Terminal ? list : nonterminals;
					if (!firstList.Contains(first)) firstList.Add(first);
				}
			return list;
		}
	}
}
