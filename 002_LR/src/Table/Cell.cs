/*
 * A table entry is S with a target state, or R with a rule index.
 */
namespace LR.Table
{
	public class Cell
	{
		public readonly char Literal;
		public readonly int Number;

		public Cell(int number, bool isShift)
		{
			Literal = isShift ? 'S' : 'R';
			Number = number;
		}
	}
}
