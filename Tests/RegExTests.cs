/*
 * Checks the operator trees the plain and extended parsers produce, and which malformed inputs
 * give null.
 */
using System.Linq;
using Finite_Automata_Builder.RegEx;
using Xunit;

namespace Tests
{
    public class RegExTests
    {
        /// <summary>
        /// Prints the tree in prefix form, with children separated by commas.
        /// </summary>
        private static string Show(ExtendedNode node) => node.Children == null
            ? node.Value
            : node.Value + "(" + string.Join(",", node.Children.Select(Show)) + ")";

        [Fact]
        public void ParseGivesTheOperatorTree()
        {
            Assert.Equal(".(*(|(a,b)),c)", Show(RegEx.TransformTree(RegEx.Parse("(a|b)*.c")).StartNode));
        }

        [Fact]
        public void ParseExtendedJoinsLettersIntoSymbols()
        {
            Assert.Equal(".(ab,|(cd,*(e)))", Show(RegEx.TransformExtendedTree(RegEx.ParseExtended("ab.(cd|e*)")).StartNode));
            // A letter directly before a parenthesis is read as concatenation.
            Assert.Equal(".(a,|(b,c))", Show(RegEx.TransformExtendedTree(RegEx.ParseExtended("a(b|c)")).StartNode));
        }

        [Theory]
        [InlineData("")]
        [InlineData("A")]
        [InlineData("a|")]
        [InlineData("ab")]
        public void MalformedExpressionGivesNull(string expression)
        {
            // Empty input, an upper-case letter, a dangling "|" and an unmarked concatenation all
            // give null.
            Assert.Null(RegEx.Parse(expression));
        }
    }
}
