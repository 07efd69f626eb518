/*
 * A dialog that collects one line of text and enables OK only while a validation predicate accepts
 * it; by default the text must not be blank.
 */
using System;
using System.Windows.Forms;

namespace SessionManager
{
    public partial class InputBox : Form
    {
        public string InputValue => textBox.Text;

        readonly System.Predicate<string> _validation;

        public InputBox(string title) : this(title, delegate (string value)
        {
            return !String.IsNullOrWhiteSpace(value);
        })
        {
        }

        public InputBox(string title, System.Predicate<string> validation)
        {
            _validation = validation;
            InitializeComponent();
            // Runs the check once the controls exist, so OK starts disabled for empty text.
            textBox_TextChanged(this, EventArgs.Empty);
            this.Text = title;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            okayBtn.Enabled = _validation(textBox.Text);
        }
    }
}
