/*
 * Tests LR parsing. Built tables must produce the right trees and reject bad words, an exported
 * table must load and parse the same, and a grammar with a conflict must throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LR;
using LR.Parser;
using Xunit;

namespace Tests
{
	public class LRTests
	{
		// Upper-case letters are nonterminals, as in RegEx's rules.
		private static List<Rule> Rules(params string[] rules) => rules
			.Select(rule => new Rule(new Nonterminal(rule[0]), rule.Substring(3).Select(c => new Character(c, !char.IsUpper(c))).ToList()))
			.ToList();

		/// <summary>
		/// Writes a node as its symbol, followed by its children in parentheses when it has any.
		/// </summary>
		private static string Show(Node node) => node.Children == null
			? node.Character.Chr.ToString()
			: node.Character.Chr + "(" + string.Concat(node.Children.Select(Show)) + ")";

		[Fact]
		public void BuiltTableParsesWordsIntoTrees()
		{
			var grammar = new Grammar(Rules("S->E", "E->E+a", "E->a"));

			// The left-recursive rule E->E+a nests the tree to the left.
			Assert.Equal("E(E(E(a)+a)+a)", Show(grammar.Parser.Parse("a+a+a").StartNode));
			// An incomplete word and a symbol the grammar does not know both give null rather than
			// a tree.
			Assert.Null(grammar.Parser.Parse("a+"));
			Assert.Null(grammar.Parser.Parse("a-a"));

			// B follows A, so A->a reduces on FIRST(B) = b alone and does not clash with S->aa.
			grammar = new Grammar(Rules("Z->S", "S->AB", "S->aa", "A->a", "B->b"));
			Assert.Equal("S(A(a)B(b))", Show(grammar.Parser.Parse("ab").StartNode));
			Assert.Equal("S(aa)", Show(grammar.Parser.Parse("aa").StartNode));
		}

		[Fact]
		public void ExportedTableLoadsAndParsesTheSame()
		{
			var rules = Rules("S->E", "E->(E)", "E->a");
			// The table goes through a real file, so the second Grammar is built from the loaded
			// table, not from the rules.
			var path = Path.GetTempFileName();
			new Grammar(rules).Parser.ExportTable(path);
			var grammar = new Grammar(rules, path);

			Assert.Equal("E((E((E(a)))))", Show(grammar.Parser.Parse("((a))").StartNode));
			Assert.Null(grammar.Parser.Parse("((a)"));
		}

		[Fact]
		public void ConflictThrows()
		{
			// E->E+E is ambiguous. Assert.Throws requires exactly Exception, not a subclass.
			Assert.Throws<Exception>(() => new Grammar(Rules("S->E", "E->E+E", "E->a")));
		}
	}
}
