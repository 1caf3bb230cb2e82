/*
 * Runs the full build, layout and draw pipeline. MakeDrawing starts the dot program, so these
 * tests depend on it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Finite_Automata_Builder;
using Finite_Automata_Builder.Converter;
using Finite_Automata_Builder.Drawer;
using Finite_Automata_Builder.Exceptions;
using Xunit;

namespace Tests {
    public class MainFormTests {
        /// <summary>
        /// Paints once onto a small bitmap, then returns the size Draw leaves on the picture box.
        /// </summary>
        private static Size DrawnSize(Drawing drawing) {
            var pictureBox = new PictureBox();
            using (var bitmap = new Bitmap(10, 10))
            using (var graphics = Graphics.FromImage(bitmap))
                drawing.Draw(pictureBox, new PaintEventArgs(graphics, Rectangle.Empty));
            return pictureBox.Size;
        }

        [Fact]
        public void EachAutomatonIsLaidOutAndDrawn() {
            var nfa = MainForm.BuildNFA("(a|b)*.a.b", false);
            var automata = new[] { nfa, NFAToDFA.Convert(nfa), DFAToMDFA.Convert(NFAToDFA.Convert(nfa)) };

            // The DFA has 4 states and minimising it removes one, leaving 3.
            Assert.Equal(new[] { 10, 4, 3 }, automata.Select(automaton => automaton.States.Count));
            foreach (var automaton in automata) {
                var drawing = MainForm.MakeDrawing(automaton);
                var size = DrawnSize(drawing);
                // A larger multiplier must make the drawn picture wider.
                drawing.Multiplier *= Drawing.MultiplierRate;
                Assert.True(DrawnSize(drawing).Width > size.Width);
            }
        }

        [Fact]
        public void MultiLetterSymbolsAreOneEdge() {
            // In extended mode, "ab" and "cd" each become a single edge label.
            var nfa = MainForm.BuildNFA("ab|cd*", true);

            Assert.Equal(new[] { "ab", "cd" }, nfa.Transitions.Select(t => t.TransitionText.Text).Where(text => text != "ε"));
        }

        [Fact]
        public void BadExpressionThrows() {
            // Plain mode needs explicit "." for concatenation, so "ab" fails to parse.
            Assert.Throws<RegExParseException>(() => MainForm.BuildNFA("ab", false));
        }
    }
}
