/*
 * Property change command whose display name shows the old and new text, built from the localized
 * "CommandNodeRename" format string after shortening both values. It uses the base mode that
 * writes the new value in Execute.
 */
using System;
using System.Text;

namespace Elsalix.PowerView.Presentation.Commands
{
    public class RenameCommand : PropertyChangeCommand
    {
        public RenameCommand(object instance, string propertyName, object newValue)
            : base(instance, propertyName, string.Empty, newValue)
        { }

        public override string Name
        {
            get
            {
                string oldVal = _oldValue as string;
                oldVal = Simplify(oldVal);
                string newVal = _newValue as string;
                newVal = Simplify(newVal);

                return string.Format(Localization.GetString("CommandNodeRename"), oldVal, newVal);
            }
        }
        /// <summary>
        /// Strips line breaks, then cuts text longer than 20 characters to its first 14 plus "...",
        /// so a 25-character name becomes 17 characters. Null, empty or non-string values give an
        /// empty string.
        /// </summary>
        private string Simplify(string oldVal)
        {
            if (string.IsNullOrEmpty(oldVal)) return string.Empty;
            oldVal = oldVal.Replace(Environment.NewLine, "");
            if (oldVal.Length > 20)
            {
                oldVal = oldVal.Substring(0, 14) + "...";
            }
            return oldVal;
        }
    }
}
