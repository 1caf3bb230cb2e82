/*
 * Builds the LR action and goto table from the grammar's states. Columns are the terminals in
 * first-appearance order, then the end symbol, then the nonterminals without the start rule's
 * head; rows are states by their index in States. Reduce cells are filled first, then shift and
 * goto cells, and any cell filled twice throws, so grammar conflicts fail here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LR.Table
{
	public class Table
	{
		public readonly List<Character> Nonterminals = new List<Character>();
		public readonly List<Character> Terminals = new List<Character>();
		public readonly Cell[,] Set;

		public Table(Grammar grammar)
		{
			foreach (var rule in grammar.Rules.Where(rule => !Nonterminals.Contains(rule.Nonterminal)))
				Nonterminals.Add(rule.Nonterminal);
			// The start rule's head gets no goto column, because Parse treats reducing rule 0 as
			// acceptance rather than a goto.
			Nonterminals.Remove(Nonterminals[0]);

			foreach (var rule in grammar.Rules)
				foreach (var character in rule.Transformation.Where(character => character.Terminal && !Terminals.Contains(character))) Terminals.Add(character);
			Terminals.Add(PointerRule.EndSymbol);

			Set = new Cell[grammar.States.Count, Terminals.Count + Nonterminals.Count];

			for (var i = 0; i < grammar.States.Count; i++)
			{
				var state = grammar.States[i];

				for (var j = 0; j < state.RuleSet.Count; j++)
				{
					var pointerRule = state.RuleSet[j];
					if (pointerRule.Pointer != pointerRule.Transformation.Count) continue;

					var terminalIndex = Terminals.IndexOf(pointerRule.Lookahead);
					if (terminalIndex == -1) continue;
					if (Set[i, terminalIndex] != null) throw new Exception("Ячейка уже занята!");
					// Rule lookup by equality ignores the dot and the lookahead, so the item
					// yields its rule's index.
					var ruleIndex = grammar.Rules.IndexOf(pointerRule);
					Set[i, terminalIndex] = new Cell(ruleIndex, false);
				}
			}

			for (var i = 0; i < grammar.States.Count; i++)
			{
				var state = grammar.States[i];
				foreach (var transition in state.Transitions)
				{
					// The first item of a successor state has just passed the transition symbol,
					// so the symbol before its dot names the column.
					var preChr = transition.RuleSet[0].GetPreviousPointerCharacter();
					if (preChr.Terminal)
					{
						var terminalIndex = Terminals.IndexOf(preChr);
						if (Set[i, terminalIndex] != null) throw new Exception("Ячейка уже занята!");
						Set[i, terminalIndex] = new Cell(grammar.States.IndexOf(transition), true);
					}
					else
					{
						var nonterminalIndex = Nonterminals.IndexOf(preChr) + Terminals.Count;
						if (Set[i, nonterminalIndex] != null) throw new Exception("Ячейка уже занята!");
						Set[i, nonterminalIndex] = new Cell(grammar.States.IndexOf(transition), true);
					}
				}
			}
		}

		public Table(List<Character> nonterminals, List<Character> terminals, Cell[,] cellSet)
		{
			Nonterminals = nonterminals;
			Terminals = terminals;
			Set = cellSet;
		}
	}
}
