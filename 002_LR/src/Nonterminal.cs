/*
 * A symbol whose terminal flag is fixed to false.
 */
namespace LR
{
	public class Nonterminal : Character
	{
		public Nonterminal(char chr) : base(chr, false)
		{
		}
	}
}
