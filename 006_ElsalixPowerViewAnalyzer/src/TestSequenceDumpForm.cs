/*
 * A memory dump form that differs from its base only in choosing the test-sequence download mode.
 */
using System.Windows.Forms;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
	internal class TestSequenceDumpForm : MemoryDumpForm
	{
        protected override InstrumentInterfaceForm.InternalDownloadMode DownloadMode
        {
            get { return InstrumentInterfaceForm.InternalDownloadMode.TestSequence; }
        }

		public TestSequenceDumpForm() : base() { }
	}
}
