// Stand-in for the PSTaskDialog library (task dialogs): a plain modal dialog with the given texts
// and buttons.
using System.Drawing;
using System.Windows.Forms;

namespace PSTaskDialog
{
    public static class TaskDialogManager
    {
        /// <summary>
        /// Shows the command buttons and returns the index of the one pressed, or -1 when the dialog
        /// was cancelled or closed.
        /// </summary>
        public static int ShowCommandBox(string title, string mainInstruction, string content, string commandButtons, bool showCancelButton, Icon customIcon)
        {
            using (TaskDialogForm form = new TaskDialogForm(title, mainInstruction, content, "", commandButtons,
                showCancelButton ? eTaskDialogButtons.Cancel : eTaskDialogButtons.None, eSysIcons.Question, customIcon))
            {
                form.ShowDialog();
                return form.CommandButtonResult;
            }
        }

        /// <summary>Makes the dialog without showing it; the caller shows it.</summary>
        public static Form CreateEmulatedTaskDialogForm(string title, string mainInstruction, string content, string expandedInfo,
            string footer, string verificationText, string radioButtons, string commandButtons, eTaskDialogButtons buttons,
            eSysIcons mainIcon, eSysIcons footerIcon, Icon customIcon)
        {
            string text = string.IsNullOrEmpty(expandedInfo) ? content : content + "\n\n" + expandedInfo;
            return new TaskDialogForm(title, mainInstruction, text, footer, commandButtons, buttons, mainIcon, customIcon);
        }
    }
}
