/*
 * Holds one node of the converted expression tree: a string symbol and its child list, which the
 * builders leave null for leaves.
 */
using System.Collections.Generic;

namespace Finite_Automata_Builder.RegEx
{
    public class ExtendedNode
    {
        public readonly string Value;
        public readonly List<ExtendedNode> Children;

        public ExtendedNode(string value, List<ExtendedNode> children)
        {
            Value = value;
            Children = children;
        }
    }
}
