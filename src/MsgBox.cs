/*
 * Shows the add-in's message boxes, all under one caption, with an error, information or question
 * icon; only ShowQuestion returns the choice, DialogResult.Yes or DialogResult.No.
 */
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    class MsgBox
    {
        private const string CAPTION = "会计精灵";

        public static void ShowError(string Message)
        {
            MessageBox.Show(Message, CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfo(string Message)
        {
            MessageBox.Show(Message, CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestion(string Message)
        {
            return MessageBox.Show(Message, CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
