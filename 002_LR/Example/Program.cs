using System;
using System.IO;
using System.Linq;
using LR;
using LR.Parser;

namespace Example
{
	/// <summary>
	/// Builds the LR(1) table of sums and products over a, writes it, loads a grammar with it and
	/// parses each word given on the command line.
	/// </summary>
	internal static class Program
	{
		// Rule 0 is the start rule; upper-case letters are nonterminals.
		private static readonly string[] GrammarRules = { "S->E", "E->E+T", "E->T", "T->T*F", "T->F", "F->(E)", "F->a" };

		private static void Main(string[] args)
		{
			var rules = GrammarRules
				.Select(rule => new Rule(new Nonterminal(rule[0]), rule.Substring(3).Select(c => new Character(c, !char.IsUpper(c))).ToList()))
				.ToList();
			var tablePath = Path.Combine(Path.GetTempPath(), "example.table");
			new Grammar(rules).Parser.ExportTable(tablePath);

			var grammar = new Grammar(rules, tablePath);
			foreach (var word in args)
			{
				var tree = grammar.Parser.Parse(word);
				Console.WriteLine(word + ": " + (tree == null ? "rejected" : Show(tree.StartNode)));
			}
		}

		private static string Show(Node node) => node.Children == null
			? node.Character.Chr.ToString()
			: node.Character.Chr + "(" + string.Concat(node.Children.Select(Show)) + ")";
	}
}
