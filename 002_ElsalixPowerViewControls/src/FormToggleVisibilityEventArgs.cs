/*
 * Extends FormClosingEventArgs with a form's name and its new visibility, so one argument object
 * can describe a visibility toggle together with a close reason and a cancel flag.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    public class FormToggleVisibilityEventArgs : FormClosingEventArgs
    {
        private readonly string _formName;
        private readonly bool _isNowVisible;

        public string FormName
        {
            get { return _formName; }
        }

        public bool Visible
        {
            get { return _isNowVisible; }
        }

        /// <summary>
        /// The close reason and Cancel value are copied at construction, so setting Cancel on this
        /// object later does not change the original args.
        /// </summary>
        public FormToggleVisibilityEventArgs(Control form, bool isVisible, FormClosingEventArgs args)
            : this(form, isVisible, args.CloseReason, args.Cancel)
        {
        }

        /// <summary>
        /// Only the control's Name is kept; the control itself is not stored.
        /// </summary>
        public FormToggleVisibilityEventArgs(Control form, bool isVisible, CloseReason closeReason, bool cancel)
            : this(form.Name, isVisible, closeReason, cancel)
        {
        }

        public FormToggleVisibilityEventArgs(string formName, bool isVisible, CloseReason closeReason, bool cancel)
            : base(closeReason, cancel)
        {
            this._formName = formName;
            this._isNowVisible = isVisible;
        }
    }

}
