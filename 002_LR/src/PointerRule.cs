/*
 * An LR(1) item is a rule with a dot position and one lookahead terminal. Items compare by rule,
 * dot and lookahead, which lets Grammar skip duplicate items and detect equal states.
 */
namespace LR
{
	public class PointerRule : Rule
	{
		public readonly uint Pointer;
		public readonly Character Lookahead;
		public static readonly Character EndSymbol = new Character('$', true);

		public PointerRule(Rule rule, Character lookahead = null) : base(rule.Nonterminal, rule.Transformation)
		{
			// Without a lookahead, the end symbol is used, as it is for the start item.
			Lookahead = lookahead ?? EndSymbol;
			Pointer = 0;
		}

		public PointerRule(PointerRule pointerRule, bool increasePointer) : base(pointerRule.Nonterminal, pointerRule.Transformation)
		{
			// Passing true moves the dot past one symbol, and passing false copies the item
			// unchanged.
			Pointer = increasePointer ? pointerRule.Pointer + 1 : pointerRule.Pointer;
			Lookahead = pointerRule.Lookahead;
		}

		/// <summary>
		/// This needs a Pointer of at least 1. Table calls it only on successor items, whose dot
		/// has already moved.
		/// </summary>
		public Character GetPreviousPointerCharacter()
		{
			return Transformation[(int)Pointer - 1];
		}

		public Character GetPointerCharacter()
		{
			return Transformation[(int)Pointer];
		}

		public Character GetNextPointerCharacter()
		{
			return Transformation[(int)Pointer + 1];
		}

		public override bool Equals(object obj)
		{
			var other = obj as PointerRule;
			return other != null && Equals(other);
		}

		private bool Equals(PointerRule other)
		{
			return base.Equals(other) && Pointer == other.Pointer && Equals(Lookahead, other.Lookahead);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				hashCode = (hashCode * 397) ^ (int)Pointer;
				hashCode = (hashCode * 397) ^ (Lookahead != null ? Lookahead.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
