/*
 * Wraps the root node of an expression tree made of ExtendedNode values.
 */
namespace Finite_Automata_Builder.RegEx
{
    public class ExtendedTree
    {
        public readonly ExtendedNode StartNode;

        public ExtendedTree(ExtendedNode startNode)
        {
            StartNode = startNode;
        }
    }
}
