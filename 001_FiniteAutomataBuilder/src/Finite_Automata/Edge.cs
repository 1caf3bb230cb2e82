/*
 * Carries a transition's label text, such as a symbol or the free-transition string.
 */
namespace Finite_Automata_Builder.Finite_Automata {
    public class Edge {
        public readonly string Text;

        public Edge(string text) {
            Text = text;
        }
    }
}
