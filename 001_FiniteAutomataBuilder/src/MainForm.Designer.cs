using System.Drawing;
using System.Windows.Forms;

namespace Finite_Automata_Builder {
    partial class MainForm {
        private System.ComponentModel.IContainer components = null;

        private TextBox expressionTextBox;
        private CheckBox extendedCheckBox;
        private Button nfaButton;
        private Button dfaButton;
        private Button mdfaButton;
        private Button zoomInButton;
        private Button zoomOutButton;
        private Button regExButton;
        private TextBox regExTextBox;
        private Panel panel;
        private PictureBox pictureBox;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            expressionTextBox = new TextBox();
            extendedCheckBox = new CheckBox();
            nfaButton = new Button();
            dfaButton = new Button();
            mdfaButton = new Button();
            zoomInButton = new Button();
            zoomOutButton = new Button();
            regExButton = new Button();
            regExTextBox = new TextBox();
            panel = new Panel();
            pictureBox = new PictureBox();
            panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBox).BeginInit();
            SuspendLayout();

            expressionTextBox.Location = new Point(12, 12);
            expressionTextBox.Size = new Size(300, 20);

            extendedCheckBox.Location = new Point(324, 12);
            extendedCheckBox.Size = new Size(160, 20);
            extendedCheckBox.Text = "Multi-letter symbols";

            nfaButton.Location = new Point(12, 40);
            nfaButton.Size = new Size(90, 25);
            nfaButton.Text = "NFA";
            nfaButton.Click += nfaButton_Click;

            dfaButton.Location = new Point(108, 40);
            dfaButton.Size = new Size(90, 25);
            dfaButton.Text = "DFA";
            dfaButton.Click += dfaButton_Click;

            mdfaButton.Location = new Point(204, 40);
            mdfaButton.Size = new Size(90, 25);
            mdfaButton.Text = "Minimal DFA";
            mdfaButton.Click += mdfaButton_Click;

            zoomInButton.Location = new Point(300, 40);
            zoomInButton.Size = new Size(30, 25);
            zoomInButton.Text = "+";
            zoomInButton.Click += zoomInButton_Click;

            zoomOutButton.Location = new Point(336, 40);
            zoomOutButton.Size = new Size(30, 25);
            zoomOutButton.Text = "-";
            zoomOutButton.Click += zoomOutButton_Click;

            regExButton.Location = new Point(12, 71);
            regExButton.Size = new Size(90, 25);
            regExButton.Text = "To RegEx";
            regExButton.Click += regExButton_Click;

            regExTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            regExTextBox.Location = new Point(108, 73);
            regExTextBox.ReadOnly = true;
            regExTextBox.Size = new Size(564, 20);

            panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel.AutoScroll = true;
            panel.Controls.Add(pictureBox);
            panel.Location = new Point(12, 102);
            panel.Size = new Size(660, 447);

            pictureBox.Location = new Point(0, 0);
            pictureBox.Size = new Size(10, 10);

            ClientSize = new Size(684, 561);
            Controls.Add(expressionTextBox);
            Controls.Add(extendedCheckBox);
            Controls.Add(nfaButton);
            Controls.Add(dfaButton);
            Controls.Add(mdfaButton);
            Controls.Add(zoomInButton);
            Controls.Add(zoomOutButton);
            Controls.Add(regExButton);
            Controls.Add(regExTextBox);
            Controls.Add(panel);
            Text = "Finite Automata Builder";
            panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) pictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
