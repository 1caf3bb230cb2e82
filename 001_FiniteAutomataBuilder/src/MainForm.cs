/*
 * Runs the form's buttons. Each automaton button parses the expression into an NFA, may convert it
 * to a DFA or a minimal DFA, and then swaps the drawing attached to the picture box's Paint event.
 * Zoom rescales the current drawing. "To RegEx" converts whichever automaton was shown last.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Finite_Automata_Builder.Converter;
using Finite_Automata_Builder.Drawer;
using Finite_Automata_Builder.Exceptions;
using Finite_Automata_Builder.Finite_Automata;

namespace Finite_Automata_Builder {
    /// <summary>
    /// Builds an automaton from the expression, lays it out with Graphviz and draws it.
    /// </summary>
    public partial class MainForm : Form {
        /// <summary>
        /// Null until the first successful build. Read by regExButton_Click.
        /// </summary>
        private FiniteAutomaton _automaton;
        /// <summary>
        /// Kept so the old drawing can be detached from Paint before a new one is attached.
        /// </summary>
        private Drawing _drawing;

        public MainForm() {
            InitializeComponent();
        }

        internal static FiniteAutomaton BuildNFA(string expression, bool isExtended) {
            // Both parsers return null for a malformed expression.
            var tree = isExtended ? RegEx.RegEx.ParseExtended(expression) : RegEx.RegEx.Parse(expression);
            if (tree == null)
                throw new RegExParseException(expression);
            // The tree transform has to match the parser that built the tree: plain with plain,
            // extended with extended.
            return RegExToNFA.Convert(isExtended ? RegEx.RegEx.TransformExtendedTree(tree) : RegEx.RegEx.TransformTree(tree));
        }

        /// <summary>
        /// Writes the automaton as a .dot file to the temp folder and reads back the layout that
        /// `dot -Tplain` makes of it.
        /// </summary>
        internal static Drawing MakeDrawing(FiniteAutomaton automaton) {
            // These file names are fixed, so every call overwrites the previous files in the temp
            // folder.
            var dotPath = Path.Combine(Path.GetTempPath(), "automaton.dot");
            var layoutPath = Path.Combine(Path.GetTempPath(), "automaton.plain");
            File.WriteAllText(dotPath, FAToDot.ConvertToString(automaton));
            // Both paths are quoted because the temp path may contain spaces.
            var startInfo = new ProcessStartInfo("dot", "-Tplain -o \"" + layoutPath + "\" \"" + dotPath + "\"") {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            // The wait ensures dot has finished writing the layout file before Drawing reads it.
            using (var process = Process.Start(startInfo))
                process.WaitForExit();
            return new Drawing(layoutPath);
        }

        private void ShowAutomaton(Func<FiniteAutomaton, FiniteAutomaton> convert) {
            // Only parse errors are caught. On a bad expression the message is shown and the
            // current automaton and drawing stay as they were.
            try {
                _automaton = convert(BuildNFA(expressionTextBox.Text, extendedCheckBox.Checked));
            } catch (RegExParseException exception) {
                MessageBox.Show(exception.Message, Text);
                return;
            }
            // Without this unsubscribe, old drawings would keep painting over the new one.
            if (_drawing != null)
                pictureBox.Paint -= _drawing.Draw;
            _drawing = MakeDrawing(_automaton);
            pictureBox.Paint += _drawing.Draw;
            pictureBox.Invalidate();
            // Any regex still shown belonged to the previous automaton.
            regExTextBox.Clear();
        }

        /// <summary>
        /// Does nothing until something has been drawn. Zooming out uses the reciprocal rate, so
        /// one step in followed by one step out returns to the same scale.
        /// </summary>
        private void Zoom(double rate) {
            if (_drawing == null)
                return;
            _drawing.Multiplier *= rate;
            pictureBox.Invalidate();
        }

        private void nfaButton_Click(object sender, EventArgs e) => ShowAutomaton(nfa => nfa);

        private void dfaButton_Click(object sender, EventArgs e) => ShowAutomaton(NFAToDFA.Convert);

        private void mdfaButton_Click(object sender, EventArgs e) => ShowAutomaton(nfa => DFAToMDFA.Convert(NFAToDFA.Convert(nfa)));

        private void zoomInButton_Click(object sender, EventArgs e) => Zoom(Drawing.MultiplierRate);

        private void zoomOutButton_Click(object sender, EventArgs e) => Zoom(1 / Drawing.MultiplierRate);

        private void regExButton_Click(object sender, EventArgs e) {
            if (_automaton != null)
                regExTextBox.Text = FAToRegEx.Convert(_automaton);
        }
    }
}
