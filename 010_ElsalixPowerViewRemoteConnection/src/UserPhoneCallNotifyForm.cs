using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.RemoteConnection
{
    /// <summary>
    /// Asks the user to call the instrument's modem now, showing the number to dial; the server
    /// is waiting for the instrument to connect.
    /// </summary>
    public partial class UserPhoneCallNotifyForm : Form
    {
        public UserPhoneCallNotifyForm(string phoneNumber)
        {
            InitializeComponent();

            lblPhoneNumber.Text = phoneNumber;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
