/*
 * Lists the given instruments as rows, each tagged with its KnownInstrument, and selects the row
 * equal to the given one. The selection keeps the OK button's enabled state current, a
 * double-click on a selected row accepts the form, and SelectedInstrument reads the choice back
 * from the selected row's tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.RemoteConnection;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Lets the user pick one of the known instruments; the given one is selected when the form
    /// opens. OK is offered only while an instrument is selected.
    /// </summary>
    public class InstrumentSelectionForm : Form
    {
        private readonly ListView _instrumentsList;
        private readonly Button _okButton;

        public InstrumentSelectionForm(IEnumerable<KnownInstrument> instruments, KnownInstrument selected)
        {
            Font = SystemFonts.MessageBoxFont;
            Text = "Select instrument";
            Icon = Properties.VendorImages.ApplicationIcon;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ClientSize = new Size(560, 280);

            _instrumentsList = new ListView();
            _instrumentsList.View = System.Windows.Forms.View.Details;
            _instrumentsList.FullRowSelect = true;
            _instrumentsList.MultiSelect = false;
            // Keeps the preselected row highlighted while the list does not have the focus.
            _instrumentsList.HideSelection = false;
            _instrumentsList.Location = new Point(12, 12);
            _instrumentsList.Size = new Size(536, 216);
            _instrumentsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _instrumentsList.Columns.Add("Serial number", 100);
            _instrumentsList.Columns.Add("Phone number", 110);
            _instrumentsList.Columns.Add("Last seen", 130);
            _instrumentsList.Columns.Add("Firmware", 80);
            _instrumentsList.Columns.Add("Description", 110);
            foreach (KnownInstrument instrument in instruments)
            {
                // The cells follow the column order added above; "g" gives the general short date
                // and time.
                ListViewItem item = new ListViewItem(new[]
                {
                    instrument.SerialNumber, instrument.PhoneNumber, instrument.LastSeen.ToString("g"),
                    instrument.FirmwareVersion, instrument.Description
                });
                item.Tag = instrument;
                // With MultiSelect off, at most one row stays selected, and SelectedInstrument
                // needs exactly one.
                item.Selected = instrument.Equals(selected);
                _instrumentsList.Items.Add(item);
            }
            // Both handlers are attached after the rows are filled, so the preselection above does
            // not run them before _okButton is assigned.
            _instrumentsList.SelectedIndexChanged += delegate { _okButton.Enabled = SelectedInstrument != null; };
            // Setting DialogResult closes the form as OK, so a double-click on empty space does
            // nothing.
            _instrumentsList.DoubleClick += delegate { if (SelectedInstrument != null) DialogResult = DialogResult.OK; };

            _okButton = new Button();
            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(362, 242);
            _okButton.Size = new Size(90, 26);
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Starts from the preselection: OK is disabled when no row equals the given
            // instrument.
            _okButton.Enabled = SelectedInstrument != null;

            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(458, 242);
            cancelButton.Size = new Size(90, 26);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            // Enter presses OK and Escape presses Cancel.
            AcceptButton = _okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { _instrumentsList, _okButton, cancelButton });
        }

        /// <summary>
        /// Null when no instrument is selected.
        /// </summary>
        public KnownInstrument SelectedInstrument
        {
            get
            {
                // Anything other than exactly one selected row gives null rather than a guess.
                return _instrumentsList.SelectedItems.Count == 1 ? (KnownInstrument)_instrumentsList.SelectedItems[0].Tag : null;
            }
        }
    }
}
