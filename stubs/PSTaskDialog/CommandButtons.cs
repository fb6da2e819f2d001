// Stand-in for the PSTaskDialog library (task dialogs): the command buttons that a task dialog offers.
using System;
using System.Collections.Generic;

namespace PSTaskDialog
{
    public interface ICommandButtonInfo
    {
        string Title { get; }
        string Description { get; }
    }

    public class CommandButtonInfo : ICommandButtonInfo
    {
        public CommandButtonInfo(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
    }

    /// <summary>
    /// Turns command buttons into the text form that the dialogs take: one entry a button, entries
    /// split by '|', and in each entry the title then the description after a new line.
    /// </summary>
    public static class VistaOptionsInputAdapter
    {
        public static string GetCommandButtons(IEnumerable<ICommandButtonInfo> buttons)
        {
            var entries = new List<string>();
            foreach (ICommandButtonInfo button in buttons)
            {
                entries.Add(string.IsNullOrEmpty(button.Description) ? button.Title : button.Title + "\n" + button.Description);
            }
            return string.Join("|", entries);
        }

        internal static string[] SplitCommandButtons(string commandButtons)
        {
            return string.IsNullOrEmpty(commandButtons) ? new string[0] : commandButtons.Split('|');
        }
    }

    public enum eTaskDialogButtons
    {
        None,
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        Cancel,
        Close
    }

    public enum eSysIcons
    {
        Information,
        Question,
        Warning,
        Error
    }
}
