/*
 * A grammar symbol is a character plus a flag that tells terminals from nonterminals. Symbols
 * compare by value, so list Contains and IndexOf calls find equal symbols.
 */
namespace LR
{
	public class Character
	{
		public readonly char Chr;
		public readonly bool Terminal;

		public Character(char chr, bool terminal)
		{
			Chr = chr;
			Terminal = terminal;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Character;
			return other != null && Equals(other);
		}

		private bool Equals(Character other)
		{
			return Chr == other.Chr && Terminal.Equals(other.Terminal);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (Chr.GetHashCode() * 397) ^ Terminal.GetHashCode();
			}
		}
	}
}
