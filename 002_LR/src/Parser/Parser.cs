/*
 * Runs a table-driven LR parse and saves or loads the table as text. The table is either built
 * from a Grammar or read from a file, and Parse uses it with the grammar's rule list to run shift
 * and reduce steps over a state stack. Each reduce builds a Node from subtrees popped off _nodes,
 * and the node on top when rule 0's reduce is reached is returned as the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LR.Table;

namespace LR.Parser
{
	public class Node
	{
		public readonly Character Character;
		public readonly List<Node> Children;

		public Node(Character character, List<Node> children)
		{
			Character = character;
			Children = children;
		}
	}

	public class Parser
	{
		private readonly Grammar _parsingGrammar;
		private readonly Stack<Node> _nodes = new Stack<Node>();

		public readonly Table.Table ParsingTable;

		public Parser(Grammar grammar)
		{
			_parsingGrammar = grammar;

			ParsingTable = new Table.Table(_parsingGrammar);
		}

		public Parser(Grammar grammar, string filePath)
		{
			_parsingGrammar = grammar;

			List<Character> nonterminals;
			List<Character> terminals;
			Cell[,] table;
			ImportTable(filePath, out nonterminals, out terminals, out table);
			ParsingTable = new Table.Table(nonterminals, terminals, table);
		}

		/// <summary>
		/// The file has a Nonterminals line, then one symbol per line, a Terminals line, its
		/// symbols, a Set line, and finally one cell per line, row by row, with null for an empty
		/// cell.
		/// </summary>
		private void ImportTable(string filePath, out List<Character> nonterminals, out List<Character> terminals, out Cell[,] cellSet)
		{
			nonterminals = new List<Character>();
			terminals = new List<Character>();

			var fsread = File.OpenRead(filePath);
			var sread = new StreamReader(fsread);

			var line = "";
			while (line != @"Nonterminals") line = sread.ReadLine();
			while (line != @"Terminals")
			{
				line = sread.ReadLine();
				if (line != null && line != @"Terminals") nonterminals.Add(new Character(line[0], false));
			}

			while (line != @"Set")
			{
				line = sread.ReadLine();
				if (line != null && line != @"Set") terminals.Add(new Character(line[0], true));
			}

			// The row count is not stored, so the cell lines are counted. For example, 40 cell
			// lines over 8 columns give 5 rows.
			var count = 0;
			while (!sread.EndOfStream)
			{
				line = sread.ReadLine();
				count++;
			}

			var rowCount = count / (nonterminals.Count + terminals.Count);
			cellSet = new Cell[rowCount, nonterminals.Count + terminals.Count];

			fsread.Close();
			fsread = File.OpenRead(filePath);
			sread = new StreamReader(fsread);

			while (line != @"Set") line = sread.ReadLine();
			for (var i = 0; i < cellSet.GetLength(0); i++)
				for (var j = 0; j < cellSet.GetLength(1); j++)
				{
					line = sread.ReadLine();
					if (line == null || line == "null") continue;
					var literal = line[0];
					// Goto cells are written with S as well, so they load as shift cells that hold
					// a state number.
					var isShift = literal == 'S';

					var number = int.Parse(line.Substring(1, line.Length - 1));
					cellSet[i, j] = new Cell(number, isShift);
				}
			sread.Close();
		}

		public void ExportTable(string filePath)
		{
			var fswrite = File.Create(filePath);
			var swrite = new StreamWriter(fswrite);

			swrite.WriteLine(@"Nonterminals");
			foreach (var character in ParsingTable.Nonterminals)
				swrite.WriteLine(character.Chr);

			swrite.WriteLine(@"Terminals");
			foreach (var character in ParsingTable.Terminals)
				swrite.WriteLine(character.Chr);

			swrite.WriteLine(@"Set");
			var set = ParsingTable.Set;
			var maxX = set.GetUpperBound(0);
			var maxY = set.GetUpperBound(1);
			// Rows are written in order, each from left to right, which matches the order in which
			// ImportTable fills cells.
			for (var x = set.GetLowerBound(0); x <= maxX; x++)
			{
				for (var y = set.GetLowerBound(1); y <= maxY; y++)
				{
					var cell = set[x, y];
					if (cell != null)
						swrite.WriteLine(cell.Literal + cell.Number.ToString());
					else swrite.WriteLine("null");
				}
			}
			swrite.Close();
		}

		public Tree Parse(string s)
		{
			var charIndex = 0;
			var stateStack = new Stack<int>(new[] { 0 });
			while (true)
			{
				var state = stateStack.Peek();
				int terminalIndex;
				// Past the end of the input, the parser uses the last terminal column, which holds
				// the end symbol that Table appends.
				if (charIndex < s.Length)
				{
					var charac = new Character(s[charIndex], true);
					terminalIndex = ParsingTable.Terminals.IndexOf(charac);
				}
				else terminalIndex = ParsingTable.Terminals.Count - 1;

				// A character with no column, or an empty cell, ends the parse with null.
				if (terminalIndex == -1) { return null; }

				var cell = ParsingTable.Set[state, terminalIndex];
				if (cell == null) { return null; }

				if (cell.Literal == 'R')
				{
					var ruleIndex = cell.Number;

					// Reducing the start rule means the input is accepted.
					if (ruleIndex == 0) { break; }

					var reduceRule = _parsingGrammar.Rules[ruleIndex];

					// One state is popped for each body symbol. For example, reducing E -> T+E
					// pops three, which uncovers the state that was on top before T was read. Goto
					// columns follow all terminal columns.
					for (var i = 0; i < reduceRule.Transformation.Count; i++)
						stateStack.Pop();

					var uncoveredState = stateStack.Peek();
					var nonterminal = reduceRule.Nonterminal;

					var nonterminalIndex = ParsingTable.Terminals.Count +
						ParsingTable.Nonterminals.IndexOf(nonterminal);
					var gotoCell = ParsingTable.Set[uncoveredState, nonterminalIndex];
					stateStack.Push(gotoCell.Number);

					_nodes.Push(BuildNode(reduceRule));
				}
				else
				{
					charIndex++;

					stateStack.Push(cell.Number);
				}
			}
			return new Tree(_nodes.Peek());
		}

		private Node BuildNode(Rule rule)
		{
			var children = new List<Node>();

			// The body is walked right to left because the rightmost nonterminal's subtree is on
			// top of _nodes, and Reverse then restores body order. Terminals become leaves with
			// null Children.
			for (var i = rule.Transformation.Count - 1; i >= 0; i--)
			{
				if (rule.Transformation[i].Terminal)
					children.Add(new Node(rule.Transformation[i], null));
				else
					children.Add(_nodes.Pop());
			}
			children.Reverse();

			return new Node(rule.Nonterminal, children);
		}
	}

	public class Tree
	{
		public readonly Node StartNode;
		public Tree(Node startNode)
		{
			StartNode = startNode;
		}
	}
}
