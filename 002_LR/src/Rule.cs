/*
 * A production is one nonterminal head and a body of symbols. Two rules are equal when their heads
 * match and their bodies hold equal symbols in order, which lets Table find an item's rule index
 * with IndexOf.
 */
using System.Collections.Generic;
using System.Linq;
using LR.Table;

namespace LR
{
	public class Rule
	{
		public readonly Nonterminal Nonterminal;
		public readonly List<Character> Transformation;

		public Rule(Nonterminal nonterminal, List<Character> transformation)
		{
			Nonterminal = nonterminal;
			Transformation = transformation;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Rule;
			return other != null && Equals(other);
		}

		private bool Equals(Rule other)
		{
			return Equals(Nonterminal, other.Nonterminal) && Transformation.SequenceEqual(other.Transformation);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((Nonterminal != null ? Nonterminal.GetHashCode() : 0) * 397) ^ (Transformation != null ? Transformation.GetHashCode() : 0);
			}
		}
	}
}
